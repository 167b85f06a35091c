using UnityEngine;
using System.Collections;
using MyLibrary_CSVLoad;

/// <summary>
/// The game's manager on the object tagged "Manager": the text tables, BGM and sounds, the fade,
/// the HUD icons, popups and the help arrows.
/// </summary>
public class GameMng : MonoBehaviour {
	// Column 0 is the key and column 1 the line; a row keyed "End" ends a run of lines.
	public	static	string[,]	sText;
	public	static	string[,]	sTextLvUp;

	public	bool		bEDinGallery;			//ギャラリーからエンディングを再生中
	public	bool		bGalleryOn;				//ギャラリーからストーリーを再生中
	public	GameObject	goStoryBall;			//持ち続けているストーリーボール
	public	GameObject	goCoinParticle;			//コイン取得エフェクト
	public	GameObject	goPanel2;				//ポップアップを置くパネル
	public	GameObject	goLvUpText;				//レベルアップテキスト
	public	GameObject	goAllNoneActiveHalf;	//半透明の全面カバー
	public	GameObject	goFadeInOut;			//フェード用の全面カバー
	public	GameObject	goIcons;				//HUDアイコン
	public	GameObject	goArrows;				//ヘルプ矢印
	public	AudioSource	asBgm;
	public	AudioSource	asSE;

	void Awake () {
		sText		= MyCSVLoad._LoadCSV ("CSV/Text");
		sTextLvUp	= MyCSVLoad._LoadCSV ("CSV/LvUpText");
	}

	/// <summary>
	/// An empty name stops the BGM; any other loops Sounds/name.
	/// </summary>
	public void setBgm (string strName) {
		if (strName == string.Empty) {
			asBgm.Stop ();
			return;
		}
		asBgm.clip	= Resources.Load ("Sounds/" + strName) as AudioClip;
		asBgm.loop	= true;
		asBgm.Play ();
	}

	public void setOneShot (string strName) {
		asSE.PlayOneShot (Resources.Load ("Sounds/" + strName) as AudioClip);
	}

	/// <summary>
	/// The collected coin is destroyed at once and its own sound with it, so the Manager plays it too.
	/// </summary>
	public void getCoinSound () {
		setOneShot ("coin");
	}

	public void changeIconScale (string strIconName) {
		TweenScale twsIcon = goIcons.transform.FindChild (strIconName).GetComponent<TweenScale> ();
		twsIcon.ResetToBeginning ();
		twsIcon.PlayForward ();
	}

	/// <summary>
	/// The cover darkens in 1.2 seconds and clears in the next 1.2 seconds.
	/// </summary>
	public void startFadeInOut () {
		StartCoroutine ("waitForFadeInOut");
	}

	IEnumerator waitForFadeInOut () {
		TweenAlpha twaFade = goFadeInOut.GetComponent<TweenAlpha> ();
		goFadeInOut.SetActive (true);
		twaFade.from		= 0f;
		twaFade.to			= 1f;
		twaFade.duration	= 1.2f;
		twaFade.ResetToBeginning ();
		twaFade.PlayForward ();
		yield return new WaitForSeconds (1.2f);

		twaFade.from		= 1f;
		twaFade.to			= 0f;
		twaFade.ResetToBeginning ();
		twaFade.PlayForward ();
		yield return new WaitForSeconds (1.2f);
		goFadeInOut.SetActive (false);
	}

	public void endOPStory () {
		AdsManager.instance.ctrlShowBanner (1, true);
		AdsManager.instance.ctrlShowIcon (1, true);
		setBgm ("BGM4");
	}

	/// <summary>
	/// Puts a copy of Prefabs/args[0] on goPanel2.
	/// </summary>
	public void openPopUp (string[] args) {
		GameObject goPopUp = (GameObject)Instantiate (Resources.Load ("Prefabs/" + args[0]));
		MyLibrary.MyMethod.setParent (ref goPopUp, ref goPanel2, Vector3.one, Vector3.zero, "UI");
		goPopUp.SetActive (true);
	}

	/// <summary>
	/// Destroys the popup tagged args[0]. A second argument (GalleryStoryClose or
	/// GalleryEDStoryClose) means it was opened from the gallery, which opens again with args[2].
	/// </summary>
	public void closeStoryItemPopUp (string[] args) {
		Destroy (GameObject.FindWithTag (args[0]));
		Resources.UnloadUnusedAssets ();

		if (args.Length >= 2) {
			bGalleryOn		= false;
			bEDinGallery	= false;
			if (args.Length >= 3) {
				openPopUp (new string[]{ "Gallery", args[2] });
			} else {
				openPopUp (new string[]{ "Gallery" });
			}
		}
	}

	/// <summary>
	/// After an ending: the play data goes back to a new game's and the ending closes.
	/// </summary>
	public void resetGameData () {
		gameObject.GetComponent<PPMng> ().resetPPGameData ();
		closeStoryItemPopUp (new string[]{ "EDStory" });
	}

	public void screenArrow (int iArrowNo) {
		goArrows.transform.FindChild ("Arrow" + iArrowNo).gameObject.SetActive (true);
	}
}
