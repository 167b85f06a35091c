/*
 * Runs the shared steps of an ending story screen whose pages are advanced by a Next button. Awake
 * caches the "Next", "Text" and "Img" children and the GameMng and PPMng on the object tagged
 * "Manager", so subclass Start methods can use these fields. On each Next press a subclass calls
 * BtnScaling, which dims and disables Next for 0.8 s, and the fade helpers, which fade out over 1
 * s, swap the sprite or text, then fade in over 0.8 s. bNextBlocked is shared by the shake and
 * press coroutines so that the end of a press cannot re-enable Next early.
 */
using UnityEngine;
using System.Collections;

public class StoryED : MonoBehaviour {
	
	protected GameObject goNext;
	protected UISprite uisNext;
	protected TweenScale twsNext;
	protected BoxCollider bcNext;
	protected GameObject goText;
	protected TweenAlpha twaText;
	protected UILabel uilText;
	protected GameObject goImg;
	protected UISprite uisImg;
	protected TweenAlpha twaImg;

	protected BtnMng bm;
	/// <summary>
	/// Counts Next presses; subclasses increment it before switching, so the first press is 1.
	/// </summary>
	protected int iTapNo;
	// Set while thunder or a shake keeps Next off past the 0.8 s press.
	protected bool bNextBlocked;

	protected GameMng gcGm;
	protected PPMng gcPP;

	void Awake() {
		getObj();
	}
	
	protected virtual void Start () {
		AdsManager.instance.ctrlShowBanner(1, false);
		AdsManager.instance.ctrlShowIcon(1, false);
	}

	protected void getObj() {
		goNext = gameObject.transform.FindChild("Next").gameObject;
		uisNext = goNext.GetComponent<UISprite>();
		twsNext = goNext.GetComponent<TweenScale>();
		bcNext = goNext.GetComponent<BoxCollider>();
		
		goText = gameObject.transform.FindChild("Text").gameObject;
		twaText = goText.GetComponent<TweenAlpha>();
		uilText = goText.GetComponent<UILabel>();
		
		goImg = gameObject.transform.FindChild("Img").gameObject;
		uisImg = goImg.GetComponent<UISprite>();
		twaImg = goImg.GetComponent<TweenAlpha>();

		bm = goNext.GetComponent<BtnMng>();
		gcGm = GameObject.FindWithTag("Manager").GetComponent<GameMng>();
		gcPP = GameObject.FindWithTag("Manager").GetComponent<PPMng>();
	}

	protected void BtnScaling(TweenScale twsObj) {
		bcNext.enabled = false;
		colorChange(uisNext, false);
		StartCoroutine(waitForBtnScaling(twsObj));
	}
	
	/// <summary>
	/// Restarts the scale tween from its start, then after 0.8 s resets it and restores the bright
	/// colour.
	/// </summary>
	IEnumerator waitForBtnScaling(TweenScale twsObj) {
		twsObj.ResetToBeginning();
		twsObj.enabled = true;
		
		yield return new WaitForSeconds(0.8f);
		
		twsObj.enabled = false;
		twsObj.ResetToBeginning();
		colorChange(uisNext, true);
		// Example: a shake started with a press blocks Next until 1.0 s, so at 0.8 s this leaves
		// the collider off and waitForShakeImage turns it on.
		bcNext.enabled = !bNextBlocked;
	}

	protected void fadeInImageChange(string spriteName) {
		StartCoroutine(waitForfadeInImageChange(spriteName));
	}
	
	/// <summary>
	/// One full change takes 1.8 s; the sprite is swapped only while the image is fully faded out.
	/// </summary>
	protected IEnumerator waitForfadeInImageChange(string spriteName) {
		// 暗くする
		twaImg.from = 1.0f;
		twaImg.to = 0.0f;
		twaImg.duration = 1.0f;
		twaImg.ResetToBeginning();
		twaImg.enabled = true;
		
		// 1秒待つ
		yield return new WaitForSeconds(1.0f);
		
		// 画像切り替え
		uisImg.spriteName = spriteName;

		// フェードイン
		twaImg.from = 0.0f;
		twaImg.to = 1.0f;
		twaImg.duration = 0.8f;
		twaImg.enabled = true;
		twaImg.ResetToBeginning();
	}

	protected void fadeInTextChange(string changeText) {
		StartCoroutine(waitForfadeInTextChange(changeText));
	}
	
	protected IEnumerator waitForfadeInTextChange(string changeText) {
		// 暗くする
		twaText.from = 1.0f;
		twaText.to = 0.0f;
		twaText.duration = 1.0f;
		twaText.ResetToBeginning();
		twaText.enabled = true;
		
		// 1秒待つ
		yield return new WaitForSeconds(1.0f);
		
		// 文言切り替え
		uilText.text = changeText;
		
		// フェードイン
		twaText.from = 0.0f;
		twaText.to = 1.0f;
		twaText.duration = 0.8f;
		twaText.ResetToBeginning();
		twaText.enabled = true;
	}

	protected void shakeImage() {
		bcNext.enabled = false;
		bNextBlocked = true;
		StartCoroutine("waitForShakeImage");
	}

	IEnumerator waitForShakeImage() {
		yield return new WaitForSeconds(1.0f);
		// Runs after the 1 s wait, once a fade-out started at the same time has finished.
		iTween.ShakePosition(goImg, iTween.Hash("x", -0.02f));
		bNextBlocked = false;
		bcNext.enabled = true;
	}

	/// <summary>
	/// True gives full white; false dims the sprite to grey 70 while Next is unusable.
	/// </summary>
	protected void colorChange(UISprite uiSprite, bool type) {
		if (type) {
			// 明るくする
			uiSprite.color = new Color32(255,255,255,255);
		} else {
			// 暗くする
			uiSprite.color = new Color32(70,70,70,255);
		}
	}

	/// <summary>
	/// Named by a subclass through BtnMng.strFuncName instead of being called directly.
	/// </summary>
	protected void closeThisObj() {
		gcGm.setBgm("BGM4");
		gcGm.closeStoryItemPopUp(new string[]{"EDStory"});
	}
	
	protected void gameReset() {
		gcGm.resetGameData();
	}

}
