using MyLibrary.MyDataType;
using MyLibrary_CSVLoad;
using UnityEngine;
using Xunit;

// The stand-in engine's scene is static: tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// The rules the jobs rest on: BtnMng's two targets, the CSV loader and PPMng's saved data.
/// </summary>
public class RuleTests {
	private static GameMng manager () {
		Engine.Reset ();
		GameObject goManager = new GameObject ("Manager");
		goManager.tag = "Manager";
		goManager.SetActive (false);
		goManager.AddComponent<PPMng> ();
		GameMng gcGm = goManager.AddComponent<GameMng> ();
		gcGm.goPanel2 = new GameObject ("Panel2");
		gcGm.asSE = new GameObject ("SE").AddComponent<AudioSource> ();
		GameObject goGallery = new GameObject ("Gallery");
		goGallery.SetActive (false);
		Resources.Add ("Prefabs/Gallery", goGallery);
		goManager.SetActive (true);
		return gcGm;
	}

	private static BtnMng button (string strName, GameObject goParent, EnumBtnTarget target, string strFuncName, params string[] strArrArg) {
		GameObject goButton = new GameObject (strName);
		if (goParent != null) {
			goButton.transform.parent = goParent.transform;
		}
		BtnMng bm = goButton.AddComponent<BtnMng> ();
		bm.BtnTarget = target;
		bm.strFuncName = strFuncName;
		bm.strArrArg = strArrArg;
		return bm;
	}

	[Fact]
	public void ManagerTargetSendsTheArgumentsToTheManager () {
		GameMng gcGm = manager ();
		gcGm.bGalleryOn = true;
		GameObject goPopUp = new GameObject ("StoryLv01_01(Clone)");
		goPopUp.tag = "Story";
		BtnMng bm = button ("Close", goPopUp, EnumBtnTarget.Manager, "closeStoryItemPopUp", "Story", "GalleryStoryClose");

		bm.gameObject.SendMessage ("OnClick");

		Assert.True (goPopUp == null);
		Assert.False (gcGm.bGalleryOn);
		Assert.Equal ("Gallery(Clone)", gcGm.goPanel2.transform.GetChild (0).gameObject.name);
	}

	[Fact]
	public void SelfTargetReachesTheButtonsOwnScriptsAndThePopUpHoldingIt () {
		manager ();
		GameObject goPopUp = new GameObject ("StoryLv01_01");
		goPopUp.SetActive (false);
		button ("Close", goPopUp, EnumBtnTarget.Manager, "closeStoryItemPopUp", "Story");
		BtnMng bmNext = button ("Next", goPopUp, EnumBtnTarget.Self, "nextStory");
		bmNext.gameObject.AddComponent<UISprite> ();
		GameObject goTextBox = new GameObject ("TextBox");
		goTextBox.transform.parent = goPopUp.transform;
		GameObject goText = new GameObject ("Text");
		goText.transform.parent = goTextBox.transform;
		UILabel uilText = goText.AddComponent<UILabel> ();
		goPopUp.AddComponent<StoryLv01_01> ();
		goPopUp.SetActive (true);

		bmNext.gameObject.SendMessage ("OnClick");
		Assert.Equal ("text01", uilText.text);

		BtnMng bmSerif = button ("StoryLv01_02(Clone)", null, EnumBtnTarget.Self, "clickText");
		GameObject goSerif = bmSerif.gameObject;
		goSerif.SetActive (false);
		TextChange tc = goSerif.AddComponent<TextChange> ();
		tc.uilObj = uilText;
		goSerif.SetActive (true);
		Engine.Advance (0f);
		tc.awakeSerif ("Lv01_02");

		bmSerif.gameObject.SendMessage ("OnClick");
		Assert.Equal (GameMng.sText[1, 1], uilText.text);
	}

	[Fact]
	public void CSVIsReadIntoRowsAndColumnsWithMarksAsLineBreaks () {
		string[,] strArrCSV = MyCSVLoad._LoadCSV ("CSV/Text");

		Assert.Equal (2, strArrCSV.GetLength (1));
		Assert.Equal ("Lv01_02", strArrCSV[0, 0]);
		Assert.Equal ("End", strArrCSV[strArrCSV.GetLength (0) - 1, 0]);
		Assert.Equal ("森の奥の小屋で\n赤ずきんが目を覚ました", MyCSVLoad._TextReplacement (strArrCSV[0, 1], '@'));
	}

	[Fact]
	public void StoryBallsAreKeptPerLevelAndLapAndLoadedAgain () {
		PPMng gcPP = manager ().GetComponent<PPMng> ();

		gcPP.setPPGetStoryBall (11, 2);

		Assert.True (gcPP.getPPGetStoryBall (11, 2));
		Assert.False (gcPP.getPPGetStoryBall (11, 3));
		Assert.False (gcPP.getPPGetStoryBall (2, 2));
		PPMng gcPPLoaded = new GameObject ("Loaded").AddComponent<PPMng> ();
		Assert.True (gcPPLoaded.getPPGetStoryBall (11, 2));
	}

	[Fact]
	public void ResetBringsBackANewGameButKeepsEndingsAndStoryBalls () {
		PPMng gcPP = manager ().GetComponent<PPMng> ();
		gcPP.setPPAddMoney ();
		gcPP.setCompEnd02 ();
		gcPP.setPPGetStoryBall (1, 1);
		gcPP.iNowlv = 5;
		PlayerPrefs.SetInt ("NowLv", 5);

		gcPP.resetPPGameData ();
		gcPP.setPPAddMoney ();

		Assert.Equal (1, PlayerPrefs.GetInt ("Money"));
		Assert.Equal (1, gcPP.iNowlv);
		Assert.Equal (1, PlayerPrefs.GetInt ("CompEnd02"));
		Assert.True (gcPP.getPPGetStoryBall (1, 1));
	}
}
