/*
 * Builds each scene through the Scenes helpers and drives it with taps and simulated time from
 * Engine.Advance. It then checks labels, sprites, PlayerPrefs, the BGM source and whatever lands
 * on the manager's goPanel2. Scenes.played returns the sound lines emitted during its action, one
 * per line, and the tests join them with '|' so both order and count are compared. Every test
 * first calls Scenes.manager. A closed scene is detected by its component comparing equal to null
 * under Unity's object equality.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a scene, each as the example builds it, then the branches the scenes rest on.
/// </summary>
public class SceneTests {
	/// <summary>
	/// Reads the UILabel text of the child found at strPath under c, which may be a nested path
	/// such as "TextBox/Text".
	/// </summary>
	private static string text (Component c, string strPath) {
		return c.transform.FindChild (strPath).GetComponent<UILabel> ().text;
	}

	private static void tapNext (Component c, int iTaps) {
		for (int i = 0; i < iTaps; i++) {
			Scenes.tapNext (c.transform.FindChild ("Next").gameObject);
		}
	}

	/// <summary>
	/// Returns the last child of goPanel2, which is the most recently added popup, or null when the
	/// panel is empty; tests use the null case to show that nothing was opened.
	/// </summary>
	private static GameObject popUpOnPanel () {
		Transform trPanel = Scenes.gcGm.goPanel2.transform;
		return trPanel.childCount > 0 ? trPanel.GetChild (trPanel.childCount - 1).gameObject : null;
	}

	[Fact]
	public void OpeningPlaysItsCaptionsAndSoundsThenHandsBackAndIsGone () {
		Scenes.manager ();
		StoryOp op = null;
		// At 1.2 s the first caption is up and the banner is hidden; the further 60 s lets the
		// whole opening run out inside the sound capture.
		string strSounds = Scenes.played (() => {
			op = Scenes.op ();
			Engine.Advance (1.2f);
			Assert.Equal ("ただ…\n平和に暮らしたかっただけなのに", text (op, "Text"));
			Assert.False (AdsManager.instance.bShowBanner);
			Engine.Advance (60f);
		});

		Assert.True (op == null);
		// The looping BGM1 starts first and the looping BGM4 comes last, after the five effects;
		// afterwards the opening is destroyed, the banner and icon are back, and the BGM source is
		// playing.
		Assert.Equal ("  sound: BGM1 (loop)|  sound: bell|  sound: door_2|  sound: thunder|  sound: thunder2|  sound: baby|  sound: BGM4 (loop)|", strSounds.Replace (Environment.NewLine, "|"));
		Assert.True (AdsManager.instance.bShowBanner && AdsManager.instance.bShowIcon);
		Assert.True (Scenes.gcGm.asBgm.isPlaying);
	}

	[Fact]
	public void CoinBouncesOffWallsAndIsCollectedOrVanishes () {
		Scenes.manager ();
		GameObject goWall = Scenes.make ("Wall", null);
		goWall.tag = "Wall";
		Money gcCoin = Scenes.coin ("Coin1");
		GameObject goCoin2 = Scenes.coin ("Coin2").gameObject;
		Rigidbody rb = gcCoin.GetComponent<Rigidbody> ();
		BoxCollider bc = gcCoin.GetComponent<BoxCollider> ();

		// A collision with an untagged floor plays nothing and leaves the x velocity at 0; only an
		// object tagged Wall plays coin_fall and sends the coin sideways at a speed between 0.3
		// and 0.5.
		Assert.Equal ("", Scenes.played (() => gcCoin.gameObject.SendMessage ("OnCollisionEnter", new Collision (Scenes.make ("Floor", null)))));
		Assert.Equal (0f, rb.velocity.x);
		Assert.Contains ("coin_fall", Scenes.played (() => gcCoin.gameObject.SendMessage ("OnCollisionEnter", new Collision (goWall))));
		Assert.InRange (Math.Abs (rb.velocity.x), 0.3f, 0.5f);

		// One tap plays coin twice and destroys the coin after disabling its collider. It also
		// adds 1 to Money, starts the Coin icon's TweenScale and puts an active CoinParticle clone
		// with an auto-destruct component on the panel.
		Assert.Equal ("  sound: coin|  sound: coin|", Scenes.played (() => Scenes.tap (gcCoin.gameObject)).Replace (Environment.NewLine, "|"));
		Assert.True (gcCoin == null);
		Assert.False (bc.enabled);
		Assert.Equal (1, PlayerPrefs.GetInt ("Money"));
		Assert.True (Scenes.gcGm.goIcons.transform.FindChild ("Coin").GetComponent<TweenScale> ().enabled);
		GameObject goParticle = popUpOnPanel ();
		Assert.Equal ("CoinParticle(Clone)", goParticle.name);
		Assert.True (goParticle.activeSelf && goParticle.GetComponent<CFX_AutoDestructShuriken> () != null);

		// The untouched second coin still exists at 12.3 s but is gone by 12.4 s, so its lifetime
		// falls between those two times.
		Engine.Advance (12.3f);
		Assert.True (goCoin2);
		Engine.Advance (0.1f);
		Assert.True (goCoin2 == null);
	}

	[Fact]
	public void SmokeCrossesAtARandomHeightAgainAndAgain () {
		Scenes.manager ();
		TweenPosition twp = Scenes.smog ().GetComponent<TweenPosition> ();

		// After 10 s the smoke tween runs from x -541 to x 629 at a single height between -416 and
		// 447, with a duration of 8 to 13 s. By 13 s later a new height has been picked.
		Engine.Advance (10f);
		Assert.True (twp.enabled);
		Assert.Equal (-541f, twp.from.x);
		Assert.Equal (629f, twp.to.x);
		Assert.Equal (twp.from.y, twp.to.y);
		Assert.InRange (twp.from.y, -416f, 447f);
		Assert.InRange (twp.duration, 8f, 13f);

		float fFirstY = twp.from.y;
		Engine.Advance (13f);
		Assert.NotEqual (fFirstY, twp.from.y);
	}

	[Fact]
	public void CardFallsFromAColumnWithItsPickedTimesAndIsClearedOnDestroy () {
		Scenes.manager ();
		Trump trump = Scenes.trump ();
		TweenPosition twp = trump.GetComponent<TweenPosition> ();

		// The card starts at an x from -320 to 319 and falls from y 650 to y -650 without changing
		// x. Its delay is a whole number from 0 to 9, its duration runs from 9 to 15 s, and its
		// sprite animation plays at 10 to 19 frames per second.
		Assert.InRange (trump.transform.localPosition.x, -320f, 319f);
		Assert.Equal (650f, twp.from.y);
		Assert.Equal (new Vector3 (twp.from.x, -650f, 0f), twp.to);
		Assert.InRange (twp.delay, 0f, 9f);
		Assert.Equal (Math.Floor (twp.delay), twp.delay);
		Assert.InRange (twp.duration, 9f, 15f);
		Assert.InRange (trump.GetComponent<UISpriteAnimation> ().framesPerSecond, 10, 19);
		Assert.True (twp.enabled);

		// Once the card is destroyed, setTrumpData throws NullReferenceException.
		UnityEngine.Object.Destroy (trump.gameObject);
		Assert.Throws<NullReferenceException> (() => trump.setTrumpData ());
	}

	[Fact]
	public void LevelStoryShowsFourPagesThenNextCloses () {
		Scenes.manager ();
		StoryLv01_01 story = Scenes.story (false);
		GameObject goNext = story.transform.FindChild ("Next").gameObject;

		// Four taps reach text04 and turn Next into Button_No. The fifth tap closes the story and,
		// since it was not opened from the gallery, leaves the panel empty.
		for (int i = 0; i < 4; i++) {
			Scenes.tap (goNext);
		}
		Assert.Equal ("text04", text (story, "TextBox/Text"));
		Assert.Equal ("Button_No", goNext.GetComponent<UISprite> ().spriteName);

		Scenes.tap (goNext);
		Assert.True (story == null);
		Assert.Null (popUpOnPanel ());
	}

	[Fact]
	public void StoryTextPagesThroughTextCsvAndTheEndRowCloses () {
		Scenes.manager ();
		TextChange tc = Scenes.text (false);
		// awakeSerif jumps to the row keyed Lv01_02. Each tap then shows the next row's text with
		// a book sound, and the tap after the third line plays cancel and closes the object.
		tc.awakeSerif ("Lv01_02");
		Assert.Equal ("森の奥の小屋で\n赤ずきんが目を覚ました", tc.uilObj.text);

		Assert.Contains ("book", Scenes.played (() => Scenes.tap (tc.gameObject)));
		Assert.Equal ("窓の外は雨が降っている", tc.uilObj.text);
		Scenes.tap (tc.gameObject);
		Assert.Equal ("「おはよう、狼さん」", tc.uilObj.text);

		Assert.Contains ("cancel", Scenes.played (() => Scenes.tap (tc.gameObject)));
		Assert.True (tc == null);
		Assert.Null (popUpOnPanel ());

		// A name shorter than "StoryLv" closes at the End row too.
		tc = Scenes.text (false);
		tc.gameObject.name = "Story";
		// Starting on the End row, a single tap is enough to close.
		tc.awakeSerif ("End");
		Scenes.tap (tc.gameObject);
		Assert.True (tc == null);
	}

	[Fact]
	public void LevelUpTextOpensHelpAtTheEndThenHelpStepPointsArrowOne () {
		Scenes.manager ();
		TextChange tc = Scenes.lvup ();
		// After the two LvUp02 lines, the next tap opens the Help popup and hides the text object.
		// With iHelpState set to 1, the same tap instead hides it, shows Arrow1 and turns on
		// goAllNoneActiveHalf.
		tc.awakeSerif ("LvUp02");
		Assert.Equal ("レベルが上がった！", tc.uilObj.text);
		Scenes.tap (tc.gameObject);
		Assert.Equal ("赤ずきんが\nコインを投げられるようになった", tc.uilObj.text);
		Scenes.tap (tc.gameObject);

		Scenes.tap (tc.gameObject);
		Assert.Equal ("Help(Clone)", popUpOnPanel ().name);
		Assert.False (tc.gameObject.activeSelf);

		Scenes.gcPP.iHelpState = 1;
		tc.gameObject.SetActive (true);
		Scenes.tap (tc.gameObject);
		Assert.False (tc.gameObject.activeSelf);
		Assert.True (Scenes.gcGm.goArrows.transform.FindChild ("Arrow1").gameObject.activeSelf);
		Assert.True (Scenes.gcGm.goAllNoneActiveHalf.activeSelf);
	}

	[Fact]
	public void PreEndingRecordsTheHeldBallAndEndsInTheChoice () {
		Scenes.manager ();
		StoryPreED ed = null;
		// Creating the pre-ending plays BGM5 and records ball (3,1). It also saves
		// ScreenStoryBallNow as 0 and NowEND as 1, and leaves no StoryBall object on the manager
		// or the panel.
		Assert.Contains ("BGM5", Scenes.played (() => ed = Scenes.preed ()));
		Assert.True (Scenes.gcPP.getPPGetStoryBall (3, 1));
		Assert.Equal (0, PlayerPrefs.GetInt ("ScreenStoryBallNow", -1));
		Assert.Equal (1, PlayerPrefs.GetInt ("NowEND"));
		Assert.True (Scenes.gcGm.goStoryBall == null && Scenes.gcGm.goPanel2.transform.FindChild ("StoryBall") == null);

		// Fourteen taps reach the last line. On the next press Scenes.tap returns false, the text
		// is hidden and the choice buttons appear with ED2 shown and ED3 hidden.
		tapNext (ed, 14);
		Assert.Equal ("私は…", text (ed, "Text"));
		tapNext (ed, 1);
		Assert.False (Scenes.tap (ed.transform.FindChild ("Next").gameObject));
		Assert.True (ed.goChoiceBtn.activeSelf);
		Assert.False (ed.transform.FindChild ("Text").gameObject.activeSelf);
		Assert.True (ed.goChoiceBtn.transform.FindChild ("ED2").gameObject.activeSelf);
		Assert.False (ed.goChoiceBtn.transform.FindChild ("ED3").gameObject.activeSelf);
	}

	/// <summary>
	/// Each row gives the ending number, the number of Next taps that reach its last page, and the
	/// BGM clip name expected there.
	/// </summary>
	[Theory]
	[InlineData (1, 9, "BGM7_")]
	[InlineData (2, 23, "BGM1")]
	[InlineData (3, 12, "BGM9")]
	public void EndingIsMarkedDoneAndItsLastTapResetsTheGame (int iNo, int iTaps, string strLastBgm) {
		Scenes.manager ();
		Scenes.gcPP.setPPAddMoney ();
		// The banner is switched on first so that the ending's hiding of it can be seen.
		AdsManager.instance.ctrlShowBanner (1, true);
		StoryED ed = Scenes.ending (iNo, false);
		Assert.False (AdsManager.instance.bShowBanner);
		Assert.Equal (1, PlayerPrefs.GetInt ("CompEnd0" + iNo));
		Assert.Equal ("StoryED" + iNo + "Now", PlayerPrefs.GetString ("EndingState"));
		Assert.False (ed.transform.FindChild ("Cancel").gameObject.activeSelf);

		tapNext (ed, iTaps);
		Assert.Equal ("button_reset", ed.transform.FindChild ("Next").GetComponent<UISprite> ().spriteName);
		Assert.True (ed.transform.FindChild ("ED" + iNo + "Last").gameObject.activeSelf);
		Assert.Equal (strLastBgm, Scenes.gcGm.asBgm.clip.name);

		// Tapping button_reset destroys the ending and resets Money to 0, but CompEnd0 of that
		// number stays 1.
		tapNext (ed, 1);
		Assert.True (ed == null);
		Assert.Equal (0, PlayerPrefs.GetInt ("Money"));
		Assert.Equal (1, PlayerPrefs.GetInt ("CompEnd0" + iNo));
	}

	[Fact]
	public void PopUpSocialIsDestroyedByItsCloseButton () {
		Scenes.manager ();
		PopUpSocial social = Scenes.social ();

		Scenes.tap (social.transform.FindChild ("Close").gameObject);

		Assert.True (social == null);
	}

	[Fact]
	public void TapsWhileNextIsDisabledAreIgnored () {
		Scenes.manager ();
		StoryED ed = Scenes.ending (1, false);
		GameObject goNext = ed.transform.FindChild ("Next").gameObject;

		// The opening thunder keeps Next off for 3 s.
		Engine.Advance (2.9f);
		Assert.False (Scenes.tap (goNext));
		Engine.Advance (0.1f);
		Assert.True (Scenes.tap (goNext));
		// Then each press keeps it off for 0.8 s.
		Engine.Advance (0.7f);
		Assert.False (Scenes.tap (goNext));
		// The text is empty and the image is ED08 at 2.9 s after the accepted press, long past the
		// 0.8 s lock.
		Engine.Advance (1.2f);
		Assert.Equal (string.Empty, text (ed, "Text"));
		Assert.Equal ("ED08", ed.transform.FindChild ("Img").GetComponent<UISprite> ().spriteName);
	}

	[Fact]
	public void GalleryClosesGoBackToTheGallery () {
		Scenes.manager ();
		// Opened from the gallery, the fifth tap does not leave the panel empty; it reopens the
		// Gallery popup.
		GameObject goNext = Scenes.story (true).transform.FindChild ("Next").gameObject;
		for (int i = 0; i < 5; i++) {
			Scenes.tap (goNext);
		}
		Assert.Equal ("Gallery(Clone)", popUpOnPanel ().name);

		Scenes.manager ();
		TextChange tc = Scenes.text (true);
		tc.awakeSerif ("Lv01_02");
		for (int i = 0; i < 3; i++) {
			Scenes.tap (tc.gameObject);
		}
		Assert.True (tc == null);
		Assert.False (Scenes.gcGm.bGalleryOn);
		Assert.Equal ("Gallery(Clone)", popUpOnPanel ().name);
	}

	[Fact]
	public void EndingFromTheGalleryClosesInsteadOfResetting () {
		Scenes.manager ();
		Scenes.gcPP.setPPAddMoney ();
		StoryED ed = Scenes.ending (3, true);
		Assert.True (ed.transform.FindChild ("Cancel").gameObject.activeSelf);

		tapNext (ed, 12);
		Assert.Equal ("button_Close_Large", ed.transform.FindChild ("Next").GetComponent<UISprite> ().spriteName);
		tapNext (ed, 1);

		Assert.True (ed == null);
		Assert.Equal ("BGM4", Scenes.gcGm.asBgm.clip.name);
		Assert.Equal (1, PlayerPrefs.GetInt ("Money"));
	}

	[Fact]
	public void UnknownTextKeyLeavesTheLabelAsItWas () {
		Scenes.manager ();
		TextChange tc = Scenes.text (false);
		tc.awakeSerif ("Lv01_02");

		// A key with no matching row changes nothing, so the label keeps the Lv01_02 text.
		tc.awakeSerif ("NoSuchKey");

		Assert.Equal ("森の奥の小屋で\n赤ずきんが目を覚ました", tc.uilObj.text);
	}

	[Fact]
	public void ThirdEndingIsOfferedOnlyWithAllThirtyThreeBalls () {
		// The outer loop sets either all 33 balls (11 levels by 3 laps) or every ball except
		// (11,3). ED3 must be offered only in the first case.
		foreach (bool bAllBalls in new bool[]{ false, true }) {
			Scenes.manager ();
			for (int i = 1; i <= 11; i++) {
				for (int j = 1; j <= 3; j++) {
					if (bAllBalls || i != 11 || j != 3) {
						Scenes.gcPP.setPPGetStoryBall (i, j);
					}
				}
			}
			StoryPreED ed = Scenes.preed ();
			tapNext (ed, 15);
			Assert.Equal (bAllBalls, ed.goChoiceBtn.transform.FindChild ("ED3").gameObject.activeSelf);
		}
	}

	[Fact]
	public void BallGotBeforeIsNotRecordedAgain () {
		Scenes.manager ();
		// Because ball (3,1) is already held, the pre-ending neither saves ScreenStoryBallNow,
		// which is why the read falls back to -1, nor creates a StoryBall.
		Scenes.gcPP.setPPGetStoryBall (3, 1);

		Scenes.preed ();

		Assert.Equal (-1, PlayerPrefs.GetInt ("ScreenStoryBallNow", -1));
		Assert.Null (Scenes.gcGm.goPanel2.transform.FindChild ("StoryBall"));
	}
}
