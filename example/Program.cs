// The example host: plays one scene as Unity would, tapping and advancing the clock as a player
// and the engine would, and prints what the screen shows after each step.
//   dotnet run --project example -- SCENE [gallery]
using System;
using System.Text;
using UnityEngine;

public static class Program {
	/// <summary>
	/// The last screen built by step, compared with the next one so that repeated waiting steps
	/// print only when something changed; it starts null, so the first step always prints.
	/// </summary>
	private static string strLastScreen;

	public static int Main (string[] args) {
		// Only a second argument spelled exactly "gallery" opens stories and endings as if from
		// the gallery; any other second argument is ignored.
		bool bGallery = args.Length > 1 && args[1] == "gallery";
		// Every scene needs the Manager with its PPMng and GameMng, so it is built, with the clock
		// and saved data emptied, before the scene is chosen.
		Scenes.manager ();
		// No argument, or an unknown one, prints the usage and exits with 1.
		switch (args.Length > 0 ? args[0] : string.Empty) {
		case "op":		op ();				break;
		case "coin":	coin ();			break;
		case "smog":	smog ();			break;
		case "trump":	trump ();			break;
		case "story":	story (bGallery);	break;
		case "text":	text (bGallery);	break;
		case "lvup":	lvup ();			break;
		case "preed":	preed ();			break;
		case "ed1":		ending (1, bGallery);	break;
		case "ed2":		ending (2, bGallery);	break;
		case "ed3":		ending (3, bGallery);	break;
		case "social":	social ();			break;
		default:
			Console.WriteLine ("usage: dotnet run --project example -- op|coin|smog|trump|story|text|lvup|preed|ed1|ed2|ed3|social [gallery]");
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Runs the step, then prints its heading, the sounds it played and the screen; with
	/// bOnlyChanged a step that played and changed nothing prints nothing.
	/// </summary>
	private static void step (string strStep, Action act, bool bOnlyChanged = false) {
		// The action runs first, so the time in the heading is the clock after it; any line
		// printed meanwhile, such as a played sound or a SendMessage with no receiver, is captured
		// here instead of printed at once.
		string strSounds = Scenes.played (act);
		string strScreen = screen ();
		// With bOnlyChanged, a step prints only if its screen text differs from the previous
		// step's or something was printed; skipped steps still move the clock.
		if (!bOnlyChanged || strScreen != strLastScreen || strSounds != string.Empty) {
			Console.WriteLine ("== " + strStep + " (" + Engine.fTime.ToString ("0.0") + " s)");
			Console.Write (strSounds + strScreen);
		}
		// Kept even when nothing printed, so the next comparison is against the latest state
		// rather than the last printed one.
		strLastScreen = strScreen;
	}

	// Each active object under the UI root with what it shows, then the BGM, the ads and the saved data.
	private static string screen () {
		StringBuilder sb = new StringBuilder ();
		show (Scenes.goUIRoot.transform, "  ", sb);
		int iBalls = 0;
		// Levels 1 to 11 and laps 1 to 3 are the 1-based ranges getPPGetStoryBall takes, which
		// gives the 33 in the summary.
		for (int i = 1; i <= 11; i++) {
			for (int j = 1; j <= 3; j++) {
				iBalls += Scenes.gcPP.getPPGetStoryBall (i, j) ? 1 : 0;
			}
		}
		AudioSource asBgm = Scenes.gcGm.asBgm;
		// The default of -1 for ScreenStoryBallNow tells a key never set apart from one set to 0.
		// The three ending flags are joined as digits, so "101" means endings 1 and 3 are done.
		sb.AppendLine ("  BGM " + (asBgm.isPlaying ? asBgm.clip.name : "-") + " | ads " + (AdsManager.instance.bShowBanner ? "shown" : "hidden")
			+ " | money " + PlayerPrefs.GetInt ("Money") + " | endings done " + PlayerPrefs.GetInt ("CompEnd01") + PlayerPrefs.GetInt ("CompEnd02") + PlayerPrefs.GetInt ("CompEnd03")
			+ " | ending state '" + PlayerPrefs.GetString ("EndingState") + "' now " + PlayerPrefs.GetInt ("NowEND")
			+ " | story balls " + iBalls + "/33, ball-now flag " + PlayerPrefs.GetInt ("ScreenStoryBallNow", -1));
		return sb.ToString ();
	}

	private static void show (Transform tr, string strIndent, StringBuilder sb) {
		GameObject go = tr.gameObject;
		// An inactive object is left out together with all its children, since the recursion below
		// is never reached.
		if (!go.activeSelf) {
			return;
		}
		sb.Append (strIndent + go.name);
		UILabel uil = go.GetComponent<UILabel> ();
		if (uil) {
			sb.Append (": \"" + uil.text.Replace ("\n", " / ") + "\"");
		}
		UISprite uis = go.GetComponent<UISprite> ();
		if (uis && uis.spriteName != null) {
			sb.Append (" <" + uis.spriteName + ">");
		}
		UIWidget uiw = go.GetComponent<UIWidget> ();
		// A colour is printed only when its channels sum below 4. For channels in 0 to 1, that
		// means at least one is under the opaque white default; a half-transparent label (alpha
		// 0.5) sums to 3.5 and shows.
		if (uiw && uiw.color.r + uiw.color.g + uiw.color.b + uiw.color.a < 4f) {
			sb.Append (" " + uiw.color);
		}
		TweenAlpha twa = go.GetComponent<TweenAlpha> ();
		// Tweens are made disabled and are enabled by playing them, so only the tweens that have
		// been played appear.
		if (twa && twa.enabled) {
			sb.Append (" ~alpha " + twa.from + ">" + twa.to);
		}
		TweenPosition twp = go.GetComponent<TweenPosition> ();
		if (twp && twp.enabled) {
			sb.Append (" ~move " + twp.from + ">" + twp.to + " in " + twp.duration.ToString ("0.0") + " s after " + twp.delay.ToString ("0.0") + " s");
		}
		TweenScale tws = go.GetComponent<TweenScale> ();
		if (tws && tws.enabled) {
			sb.Append (" ~scale");
		}
		UISpriteAnimation uisa = go.GetComponent<UISpriteAnimation> ();
		if (uisa) {
			sb.Append (" " + uisa.framesPerSecond + " fps");
		}
		AudioSource aus = go.GetComponent<AudioSource> ();
		if (aus) {
			sb.Append (" volume " + aus.volume);
		}
		ParticleSystem ps = go.GetComponent<ParticleSystem> ();
		if (ps && ps.isPlaying) {
			sb.Append (" particles " + ps.startColor);
		}
		Rigidbody rb = go.GetComponent<Rigidbody> ();
		if (rb) {
			sb.Append (" velocity " + rb.velocity);
		}
		Collider col = go.GetComponent<Collider> ();
		// A collider appears only when it is disabled, the case in which Scenes.tap refuses the
		// tap.
		if (col && !col.enabled) {
			sb.Append (" [off]");
		}
		sb.AppendLine ();
		for (int i = 0; i < tr.childCount; i++) {
			show (tr.GetChild (i), strIndent + "  ", sb);
		}
	}

	private static void op () {
		GameObject goOp = null;
		step ("the opening starts", () => goOp = Scenes.op ().gameObject);
		// goOp turns false once its object is destroyed; 1000 steps of 0.1 s cap the wait at 100
		// s.
		for (int i = 0; i < 1000 && goOp; i++) {
			step ("the opening plays", () => Engine.Advance (0.1f), true);
		}
	}

	private static void coin () {
		GameObject goWall = Scenes.make ("Wall", Scenes.goUIRoot);
		goWall.tag = "Wall";
		GameObject goFloor = Scenes.make ("Floor", Scenes.goUIRoot);
		GameObject goCoin = null;
		step ("two coins fall", () => {
			goCoin = Scenes.coin ("Coin1").gameObject;
			Scenes.coin ("Coin2");
		});
		// No physics runs, so each collision is delivered by hand as a message carrying only the
		// object hit.
		step ("coin 1 hits the wall", () => goCoin.SendMessage ("OnCollisionEnter", new Collision (goWall)));
		step ("coin 1 hits the floor", () => goCoin.SendMessage ("OnCollisionEnter", new Collision (goFloor)));
		step ("tap coin 1", () => Scenes.tap (goCoin));
		// One Advance runs every coroutine and delayed Destroy that falls due within the 12.4 s,
		// in time order, and only the final screen is printed.
		step ("12.4 s after they fell", () => Engine.Advance (12.4f));
	}

	private static void smog () {
		step ("the smoke waits its first 0 to 10 s", () => Scenes.smog ());
		// 800 steps of 0.1 s watch 80 s, printing only the steps in which something changed.
		for (int i = 0; i < 800; i++) {
			step ("the smoke crosses again", () => Engine.Advance (0.1f), true);
		}
	}

	private static void trump () {
		GameObject goTrump = null;
		step ("a card is dealt", () => goTrump = Scenes.trump ().gameObject);
		step ("the card is destroyed", () => UnityEngine.Object.Destroy (goTrump));
	}

	private static void story (bool bGallery) {
		GameObject goStory = null;
		step ("the story opens", () => goStory = Scenes.story (bGallery).gameObject);
		// The loop ends early once the popup is destroyed, which is checked before Next is looked
		// up.
		for (int i = 1; goStory && i <= 6; i++) {
			step ("tap Next " + i, () => Scenes.tap (goStory.transform.FindChild ("Next").gameObject));
		}
	}

	private static void text (bool bGallery) {
		TextChange tc = Scenes.text (bGallery);
		GameObject goText = tc.gameObject;
		step ("awakeSerif(\"NoSuchKey\")", () => tc.awakeSerif ("NoSuchKey"));
		step ("awakeSerif(\"Lv01_02\")", () => tc.awakeSerif ("Lv01_02"));
		for (int i = 1; goText && i <= 10; i++) {
			step ("tap the text " + i, () => Scenes.tap (goText));
		}
	}

	private static void lvup () {
		TextChange tc = Scenes.lvup ();
		GameObject goLvUp = tc.gameObject;
		step ("awakeSerif(\"LvUp02\") with help state 0", () => tc.awakeSerif ("LvUp02"));
		// Taps go on until the object is deactivated, or for at most 10 taps.
		for (int i = 1; goLvUp.activeSelf && i <= 10; i++) {
			step ("tap the text " + i, () => Scenes.tap (goLvUp));
		}
		step ("help step 1/0: the level-up text is shown again", () => {
			// Set in the component only, not in PlayerPrefs. Reactivating runs no second Awake or
			// Start, since each component is woken and started once.
			Scenes.gcPP.iHelpState = 1;
			goLvUp.SetActive (true);
		});
		step ("tap the text", () => Scenes.tap (goLvUp));
	}

	private static void preed () {
		foreach (bool bAllBalls in new bool[]{ false, true }) {
			// Each pass builds the Manager again, which also empties PlayerPrefs, so the second
			// pass does not inherit the first pass's saved state.
			Scenes.manager ();
			StoryPreED ed = null;
			step (bAllBalls ? "the pre-ending again, testSet gets all 33 story balls" : "the pre-ending opens holding the story ball of level 3", () => {
				ed = Scenes.preed ();
				if (bAllBalls) {
					ed.testSet ();
				}
			});
			// Looked up only after the step, since ed is assigned inside its action.
			GameObject goNext = ed.transform.FindChild ("Next").gameObject;
			for (int i = 1; i <= 15; i++) {
				// tapNext retries in 0.1 s steps, up to 10 s, until Next takes the tap, then lets
				// 1.2 s pass.
				step ("tap Next " + i, () => Scenes.tapNext (goNext));
			}
			// A plain tap with no waiting and no time passing; it does nothing if Next is inactive
			// or its collider is off.
			step ("tap Next once more", () => Scenes.tap (goNext));
		}
	}

	private static void ending (int iNo, bool bGallery) {
		GameObject goED = null;
		step ("ending " + iNo + " opens" + (bGallery ? " from the gallery" : string.Empty), () => goED = Scenes.ending (iNo, bGallery).gameObject);
		// Looked up once; if the popup is destroyed, the loop below stops on goED.
		GameObject goNext = goED.transform.FindChild ("Next").gameObject;
		for (int i = 1; goED && i <= 30; i++) {
			step ("tap Next " + i, () => Scenes.tapNext (goNext));
		}
	}

	private static void social () {
		GameObject goSocial = null;
		step ("the popup opens", () => goSocial = Scenes.social ().gameObject);
		step ("tap Close", () => Scenes.tap (goSocial.transform.FindChild ("Close").gameObject));
	}
}
