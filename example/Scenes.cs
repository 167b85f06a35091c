// The host's part, for the example and the tests: builds the Manager and each scene's objects as
// the scene or prefab would hold them (children by name, components, public fields set before the
// object is activated), and taps buttons as NGUI would.
using System;
using MyLibrary.MyDataType;
using UnityEngine;

public static class Scenes {
	public static GameObject	goUIRoot;
	public static GameMng		gcGm;
	public static PPMng			gcPP;

	/// <summary>
	/// An object with the given components; its tweens wait to be played, as in the prefabs.
	/// </summary>
	public static GameObject make (string strName, GameObject goParent, params Type[] arrTypes) {
		GameObject go = new GameObject (strName);
		if (goParent != null) {
			go.transform.parent = goParent.transform;
		}
		foreach (Type type in arrTypes) {
			Component c = go.AddComponent (type);
			if (c is UITweener) {
				((UITweener)c).enabled = false;
			}
		}
		return go;
	}

	public static BtnMng button (string strName, GameObject goParent, EnumBtnTarget target, string strFuncName, params string[] strArrArg) {
		BtnMng bm		= make (strName, goParent, typeof (UISprite), typeof (TweenScale), typeof (BoxCollider)).AddComponent<BtnMng> ();
		bm.BtnTarget	= target;
		bm.strFuncName	= strFuncName;
		bm.strArrArg	= strArrArg;
		return bm;
	}

	/// <summary>
	/// Adds the script to the object while it is inactive, sets its fields, then activates it and
	/// runs the first frame's Starts.
	/// </summary>
	public static T attach<T> (GameObject go, Action<T> set) where T : Component {
		go.SetActive (false);
		T c = go.AddComponent<T> ();
		if (set != null) {
			set (c);
		}
		go.SetActive (true);
		Engine.Advance (0f);
		return c;
	}

	/// <summary>
	/// NGUI's OnClick, sent only while the button is active and its collider enabled.
	/// </summary>
	public static bool tap (GameObject goButton) {
		if (!goButton || !goButton.activeInHierarchy || !goButton.GetComponent<Collider> ().enabled) {
			return false;
		}
		goButton.SendMessage ("OnClick");
		return true;
	}

	/// <summary>
	/// What the stand-ins print (the sounds played) while the action runs.
	/// </summary>
	public static string played (Action act) {
		System.IO.TextWriter twOut = Console.Out;
		System.IO.StringWriter swSounds = new System.IO.StringWriter ();
		Console.SetOut (swSounds);
		try {
			act ();
		} finally {
			Console.SetOut (twOut);
		}
		return swSounds.ToString ();
	}

	/// <summary>
	/// Waits as a player would until Next takes the tap, then lets the page's fades run (1.2 s).
	/// </summary>
	public static void tapNext (GameObject goNext) {
		for (int i = 0; i < 100 && !tap (goNext); i++) {
			Engine.Advance (0.1f);
		}
		Engine.Advance (1.2f);
	}

	/// <summary>
	/// A new scene with the object tagged "Manager" and what its fields need.
	/// </summary>
	public static void manager () {
		Engine.Reset ();
		goUIRoot = new GameObject ("UI Root");
		GameObject goManager = new GameObject ("Manager");
		goManager.tag = "Manager";
		goManager.SetActive (false);
		gcPP	= goManager.AddComponent<PPMng> ();
		gcGm	= goManager.AddComponent<GameMng> ();
		gcGm.asBgm					= make ("BGM", goManager, typeof (AudioSource)).GetComponent<AudioSource> ();
		gcGm.asSE					= make ("SE", goManager, typeof (AudioSource)).GetComponent<AudioSource> ();
		gcGm.goIcons				= make ("Icons", goUIRoot);
		make ("Coin", gcGm.goIcons, typeof (UISprite), typeof (TweenScale));
		gcGm.goArrows				= make ("Arrows", goUIRoot);
		make ("Arrow1", gcGm.goArrows, typeof (UISprite)).SetActive (false);
		gcGm.goPanel2				= make ("Panel2", goUIRoot);
		gcGm.goAllNoneActiveHalf	= make ("AllNoneActiveHalf", goUIRoot, typeof (UISprite));
		gcGm.goAllNoneActiveHalf.SetActive (false);
		gcGm.goFadeInOut			= make ("FadeInOut", goUIRoot, typeof (UISprite), typeof (TweenAlpha));
		gcGm.goFadeInOut.SetActive (false);
		gcGm.goCoinParticle			= make ("CoinParticle", goUIRoot, typeof (ParticleSystem));
		gcGm.goCoinParticle.GetComponent<ParticleSystem> ().loop = true;
		gcGm.goCoinParticle.SetActive (false);
		foreach (string strPrefab in new string[]{ "Help", "Gallery" }) {
			GameObject goPrefab = make (strPrefab, null);
			goPrefab.SetActive (false);
			Resources.Add ("Prefabs/" + strPrefab, goPrefab);
		}
		goManager.SetActive (true);
	}

	private static GameObject popUp (string strName, string strTag) {
		GameObject goPopUp = make (strName, gcGm.goPanel2);
		goPopUp.tag = strTag;
		goPopUp.SetActive (false);
		return goPopUp;
	}

	public static StoryOp op () {
		GameObject goOp		= make ("StoryOp", gcGm.goPanel2);
		GameObject goImages	= make ("Images", goOp);
		foreach (string strImg in new string[]{ "Img1", "Img2", "Img3" }) {
			make (strImg, goImages, typeof (UISprite), typeof (TweenAlpha));
		}
		make ("WhiteEffect", goOp, typeof (UISprite), typeof (TweenAlpha));
		return attach<StoryOp> (goOp, op => {
			op.goImages			= goImages;
			op.goRain			= make ("Rain", goOp, typeof (AudioSource));
			op.goBreath			= make ("Breath", goOp, typeof (AudioSource));
			op.psRainParticle	= make ("RainParticle", goOp, typeof (ParticleSystem)).GetComponent<ParticleSystem> ();
			op.goText			= make ("Text", goOp, typeof (UILabel), typeof (TweenAlpha));
		});
	}

	/// <summary>
	/// A coin on Panel2; a tap on it collects it.
	/// </summary>
	public static Money coin (string strName) {
		GameObject goCoin = button (strName, gcGm.goPanel2, EnumBtnTarget.Self, "getMoney").gameObject;
		goCoin.AddComponent<AudioSource> ();
		goCoin.AddComponent<Rigidbody> ();
		return attach<Money> (goCoin, null);
	}

	public static SmogScroll smog () {
		return attach<SmogScroll> (make ("Smog", gcGm.goPanel2, typeof (UISprite), typeof (TweenPosition)), null);
	}

	public static Trump trump () {
		return attach<Trump> (make ("Trump", gcGm.goPanel2, typeof (UISprite), typeof (UISpriteAnimation), typeof (TweenPosition), typeof (TweenAlpha)), null);
	}

	/// <summary>
	/// The level story popup; opened from the gallery, its Close button has two arguments.
	/// </summary>
	public static StoryLv01_01 story (bool bGallery) {
		GameObject goStory = popUp ("StoryLv01_01(Clone)", "Story");
		button ("Close", goStory, EnumBtnTarget.Manager, "closeStoryItemPopUp", bGallery ? new string[]{ "Story", "GalleryStoryClose" } : new string[]{ "Story" });
		button ("Next", goStory, EnumBtnTarget.Self, "nextStory");
		make ("Text", make ("TextBox", goStory), typeof (UILabel));
		gcGm.bGalleryOn = bGallery;
		return attach<StoryLv01_01> (goStory, null);
	}

	/// <summary>
	/// A story text popup that pages on when tapped; opened from the gallery, its Close button
	/// has three arguments.
	/// </summary>
	public static TextChange text (bool bGallery) {
		GameObject goText = button ("StoryLv01_02(Clone)", gcGm.goPanel2, EnumBtnTarget.Self, "clickText").gameObject;
		goText.tag = "Story";
		button ("Close", goText, EnumBtnTarget.Manager, "closeStoryItemPopUp", bGallery ? new string[]{ "Story", "GalleryStoryClose", "Lv01" } : new string[]{ "Story" });
		gcGm.bGalleryOn = bGallery;
		return attach<TextChange> (goText, tc => tc.uilObj = make ("Text", goText, typeof (UILabel), typeof (TypewriterEffect)).GetComponent<UILabel> ());
	}

	public static TextChange lvup () {
		GameObject goLvUp = button ("LvUpText", gcGm.goPanel2, EnumBtnTarget.Self, "clickTextLvUp").gameObject;
		goLvUp.tag = "LvUpText";
		gcGm.goLvUpText = goLvUp;
		return attach<TextChange> (goLvUp, tc => tc.uilObj = make ("Text", goLvUp, typeof (UILabel)).GetComponent<UILabel> ());
	}

	// Next, Text and Img, which StoryED finds by name, and the white flash with its thunder.
	private static GameObject endingPopUp (string strName, out GameObject goWhite) {
		GameObject goED = popUp (strName, "EDStory");
		button ("Next", goED, EnumBtnTarget.Self, "nextText");
		make ("Text", goED, typeof (UILabel), typeof (TweenAlpha), typeof (TweenScale));
		make ("Img", goED, typeof (UISprite), typeof (TweenAlpha));
		goWhite = make ("White", goED, typeof (UISprite), typeof (TweenAlpha), typeof (AudioSource));
		goWhite.GetComponent<AudioSource> ().clip = Resources.Load ("Sounds/thunder") as AudioClip;
		goWhite.SetActive (false);
		return goED;
	}

	/// <summary>
	/// The pre-ending, holding the story ball of level 3.
	/// </summary>
	public static StoryPreED preed () {
		GameObject goWhite;
		GameObject goPreED	= endingPopUp ("StoryPreED(Clone)", out goWhite);
		gcGm.goStoryBall	= make ("StoryBall", gcGm.goPanel2, typeof (UISprite));
		gcPP.iNowlv			= 3;
		return attach<StoryPreED> (goPreED, ed => {
			ed.goChoiceBtn	= make ("ChoiceBtn", goPreED);
			for (int i = 1; i <= 3; i++) {
				make ("ED" + i, ed.goChoiceBtn, typeof (UISprite));
			}
			ed.goSmogs		= make ("Smogs", goPreED);
			ed.goHand		= make ("Hand", goPreED, typeof (UISprite), typeof (TweenAlpha), typeof (TweenScale));
			ed.goWhite		= goWhite;
			ed.goWalkSound	= make ("WalkSound", goPreED, typeof (AudioSource));
		});
	}

	/// <summary>
	/// Ending 1, 2 or 3; bEDinGallery as the gallery would set it.
	/// </summary>
	public static StoryED ending (int iNo, bool bGallery) {
		GameObject goWhite;
		GameObject goED		= endingPopUp ("StoryED" + iNo + "(Clone)", out goWhite);
		GameObject goLast	= make ("ED" + iNo + "Last", goED, typeof (UISprite));
		GameObject goCancel	= button ("Cancel", goED, EnumBtnTarget.Manager, "closeStoryItemPopUp", "EDStory", "GalleryEDStoryClose").gameObject;
		gcGm.bEDinGallery	= bGallery;
		switch (iNo) {
		case 1:
			return attach<StoryED1> (goED, ed => {
				ed.goWhite = goWhite; ed.goED1Last = goLast; ed.goCancelBtn = goCancel;
				ed.goScreamSound = make ("ScreamSound", goED, typeof (AudioSource));
			});
		case 2:
			return attach<StoryED2> (goED, ed => {
				ed.goWhite = goWhite; ed.goED2Last = goLast; ed.goCancelBtn = goCancel;
				ed.goWalkSE			= make ("WalkSE", goED, typeof (AudioSource));
				ed.goBreathSE		= make ("BreathSE", goED, typeof (AudioSource));
				ed.goRain			= make ("Rain", goED, typeof (AudioSource));
				ed.psRainParticle	= make ("RainParticle", goED, typeof (ParticleSystem)).GetComponent<ParticleSystem> ();
			});
		default:
			return attach<StoryED3> (goED, ed => {
				ed.goWhite = goWhite; ed.goED3Last = goLast; ed.goCancelBtn = goCancel;
			});
		}
	}

	public static PopUpSocial social () {
		GameObject goSocial = popUp ("PopUpSocial(Clone)", "Untagged");
		button ("Close", goSocial, EnumBtnTarget.Self, "closeThisObj");
		return attach<PopUpSocial> (goSocial, null);
	}
}
