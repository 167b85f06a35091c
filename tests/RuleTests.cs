/*
 * Checks the rules the scenes depend on, working against the manager objects that Scenes.manager
 * sets up and against PlayerPrefs. Taps go through Scenes.tap. Saved state is read back both
 * through PlayerPrefs and through a second PPMng, so each rule must hold in what is stored, not
 * only in one instance.
 */
using MyLibrary_CSVLoad;
using UnityEngine;
using Xunit;

// The stand-in engine's scene is static: tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// The rules the scenes rest on: BtnMng's two targets, the CSV loader and PPMng's saved data.
/// </summary>
public class RuleTests {
	[Fact]
	public void BtnMngSendsUpwardsFromTheButtonOrToTheManagerWithItsArguments () {
		Scenes.manager ();
		StoryLv01_01 story = Scenes.story (true);

		Scenes.tap (story.transform.FindChild ("Next").gameObject);
		Assert.Equal ("text01", story.transform.FindChild ("TextBox/Text").GetComponent<UILabel> ().text);

		// Close must destroy the story, which is why it compares equal to null under Unity's
		// object equality. It must also clear bGalleryOn and leave a Gallery clone as the first
		// child of goPanel2.
		Scenes.tap (story.transform.FindChild ("Close").gameObject);
		Assert.True (story == null);
		Assert.False (Scenes.gcGm.bGalleryOn);
		Assert.Equal ("Gallery(Clone)", Scenes.gcGm.goPanel2.transform.GetChild (0).gameObject.name);
	}

	[Fact]
	public void CSVIsReadIntoRowsAndColumnsWithMarksAsLineBreaks () {
		string[,] strArrCSV = MyCSVLoad._LoadCSV ("CSV/Text");

		// Each row holds exactly two cells: the key in column 0 and the text in column 1. Lv01_02
		// is the first row and End is the last.
		Assert.Equal (2, strArrCSV.GetLength (1));
		Assert.Equal ("Lv01_02", strArrCSV[0, 0]);
		Assert.Equal ("End", strArrCSV[strArrCSV.GetLength (0) - 1, 0]);
		// Passing '@' as the mark makes each '@' in the cell come back as '\n'.
		Assert.Equal ("森の奥の小屋で\n赤ずきんが目を覚ました", MyCSVLoad._TextReplacement (strArrCSV[0, 1], '@'));
	}

	[Fact]
	public void StoryBallsAreKeptPerLevelAndLapAndLoadedAgain () {
		Scenes.manager ();

		Scenes.gcPP.setPPGetStoryBall (11, 2);

		Assert.True (Scenes.gcPP.getPPGetStoryBall (11, 2));
		// Level 11 with lap 3, and level 2 with lap 2, both stay false, so the flag is keyed by
		// the pair and not by either number alone.
		Assert.False (Scenes.gcPP.getPPGetStoryBall (11, 3));
		Assert.False (Scenes.gcPP.getPPGetStoryBall (2, 2));
		// A freshly added PPMng still sees the flag, so setPPGetStoryBall has to persist it
		// through PlayerPrefs.
		PPMng gcPPLoaded = new GameObject ("Loaded").AddComponent<PPMng> ();
		Assert.True (gcPPLoaded.getPPGetStoryBall (11, 2));
	}

	[Fact]
	public void ResetBringsBackANewGameButKeepsEndingsAndStoryBalls () {
		Scenes.manager ();
		PPMng gcPP = Scenes.gcPP;
		gcPP.setPPAddMoney ();
		gcPP.setCompEnd02 ();
		gcPP.setPPGetStoryBall (1, 1);
		PlayerPrefs.SetInt ("NowLv", 5);

		// Money reads 1 after one add that follows the reset, so the reset zeroed it; iNowlv drops
		// from the saved 5 to 1, while CompEnd02 and ball (1,1) survive.
		gcPP.resetPPGameData ();
		gcPP.setPPAddMoney ();

		Assert.Equal (1, PlayerPrefs.GetInt ("Money"));
		Assert.Equal (1, gcPP.iNowlv);
		Assert.Equal (1, PlayerPrefs.GetInt ("CompEnd02"));
		Assert.True (gcPP.getPPGetStoryBall (1, 1));
	}
}
