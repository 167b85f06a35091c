/*
 * Base for story popups: Awake runs getObj, which caches the Next button's sprite and BtnMng, the
 * TextBox/Text label, and the GameMng on the object tagged Manager. Subclasses advance iTapNo
 * through their text and end by calling changeCloseBtn or changeCloseEDBtn, which point Next at
 * the manager's closeStoryItemPopUp.
 */
using UnityEngine;

public class Story : MonoBehaviour {
	protected GameObject	goNext;
	protected UISprite		uisNext;
	protected GameObject	goText;
	protected UILabel		uilText;
	protected BtnMng		bm;
	protected int			iTapNo;
	protected GameObject	goClose;
	protected GameMng		gcGm;

	void Awake () {
		getObj ();
	}

	protected void getObj () {
		// An object named StoryEDStart(Clone) leaves goClose unset, and both close-button methods
		// read goClose.
		if (this.gameObject.name != "StoryEDStart(Clone)") {
			goClose		= this.gameObject.transform.FindChild ("Close").gameObject;
		}
		goNext		= this.gameObject.transform.FindChild ("Next").gameObject;
		uisNext		= goNext.GetComponent<UISprite> ();
		goText		= this.gameObject.transform.FindChild ("TextBox/Text").gameObject;
		uilText		= goText.GetComponent<UILabel> ();
		bm			= goNext.GetComponent<BtnMng> ();
		gcGm		= GameObject.FindWithTag ("Manager").GetComponent<GameMng> ();
	}

	protected void changeCloseBtn () {
		uisNext.spriteName							= "Button_No";
		bm.BtnTarget								= MyLibrary.MyDataType.EnumBtnTarget.Manager;
		bm.strFuncName								= "closeStoryItemPopUp";

		// The Close button's argument count decides Next's: two arguments give {"Story",
		// "GalleryStoryClose"}, and any other count gives just {"Story"}.
		if (goClose.GetComponent<BtnMng>().strArrArg.Length == 2) {
			bm.strArrArg 							= new string[]{"Story", "GalleryStoryClose"};
		} else {
			bm.strArrArg							= new string[]{"Story"};
		}
	}

	protected void changeCloseEDBtn () {
		uisNext.spriteName							= "Button_No";
		bm.BtnTarget								= MyLibrary.MyDataType.EnumBtnTarget.Manager;
		bm.strFuncName								= "closeStoryItemPopUp";
		
		if (goClose.GetComponent<BtnMng>().strArrArg.Length == 2) {
			bm.strArrArg 							= new string[]{"EDStory", "GalleryEDStoryClose"};
		} else {
			bm.strArrArg							= new string[]{"EDStory"};
		}
	}
}
