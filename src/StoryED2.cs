/*
 * Plays the second ending as a tap-driven slideshow. Start caches the white flash's TweenAlpha and
 * the rain AudioSource, shows ED12 with the first line, calls gcPP.setCompEnd02 and
 * setPPEndingState("StoryED2Now"), shows the cancel button only when gcGm.bEDinGallery is set, and
 * plays BGM8. Each nextText call bumps iTapNo, and its case picks the image, the line and the
 * sounds. Steps 1 to 22 tell the story and step 23 shows the last screen.
 */
using UnityEngine;
using System.Collections;

public class StoryED2 : StoryED {
	public	GameObject		goWhite;
	public	GameObject		goED2Last;
	private TweenAlpha		twaWhite;

	public	GameObject		goWalkSE;
	public	GameObject		goBreathSE;

	public	GameObject		goRain;
	private AudioSource		asRain;
	public	ParticleSystem	psRainParticle;

	public	GameObject		goCancelBtn;

	/// <summary>
	/// 21 lines; firstScene shows texts[0] and nextText the rest, but not by iTapNo: taps 8 and 10
	/// show no text, so tap 9 shows texts[8], and from tap 11 the index is iTapNo minus 2, so tap
	/// 22 shows texts[20].
	/// </summary>
	private string[]		texts = new string[] {
		"私はただじっとしていた",
		"私が反抗しないとわかると\n異端審問官は何もしてこなかった",
		"そのまま赤ずきんをつれて歩き出す",
		"森を出た町のはずれ",
		"目の前に「鉄の処女」がある",
		"赤ずきんは異端審問官に促され\nゆっくりと入っていった",
		"扉が閉まれば\n中の者は串刺しになってしまう",
		"扉が閉まる直前",
		"彼女は私に向かって笑いかけた",
		"一晩このままにすると言い",
		"異端審問官はいなくなった",
		"私は鉄の処女をこじあける\n何度もやっていることだ\n手順は知っていた",
		"そこに何があるのかも…",
		"鉄の処女をこじあけ\n中から赤ん坊を抱き上げる",
		"そして私は走りだした",
		"私は運命から逃れるために\nただひたすら走った",
		"この子を殺させはしない\n「あの人との約束」を守るためならば\nどんな事だって…",
		"そう\nたとえ何回も何十回も何百回\n繰り返そうと…私は成し遂げてみせる",
		"昼も夜もわからないくらいに走り続けて",
		"森の奥深くに小さな小屋を見つけた",
		"ここで静かに暮らそう…\nこの子が誰にも見つからないように…"
	};

	protected override void Start () {
		base.Start ();
		twaWhite	= goWhite.GetComponent<TweenAlpha>();
		asRain		= goRain.GetComponent<AudioSource>();

		firstScene ();

		gcPP.setCompEnd02 ();
		gcPP.setPPEndingState ("StoryED2Now");

		goWalkSE.SetActive(false);
		goBreathSE.SetActive(false);

		if (gcGm.bEDinGallery) {
			goCancelBtn.SetActive(true);
		}else{
			goCancelBtn.SetActive(false);
		}
		gcGm.setBgm("BGM8");
	}

	private void firstScene () {	
		goImg.SetActive(true);
		uisImg.spriteName = "ED12";

		goText.SetActive(true);
		uilText.text	= texts[0];

		goED2Last.SetActive (false);
	}

	/// <summary>
	/// iTween fades this object's volume to 0 over 2 seconds at pitch 1, and the matching wait
	/// deactivates it only once it is silent.
	/// </summary>
	private IEnumerator waitForWalkSE () {
		iTween.AudioTo (goWalkSE, 0f, 1f, 2f);
		yield return new WaitForSeconds (2f);
		goWalkSE.SetActive(false);
	}

	private IEnumerator waitForBreathSE () {
		iTween.AudioTo (goBreathSE, 0f, 1f, 2f);
		yield return new WaitForSeconds (2f);
		goBreathSE.SetActive(false);
	}

	/// <summary>
	/// UP starts the rain at volume 0 and fades it to 1 over 3 seconds; DOWN starts from 1, fades
	/// to 0 over 5 seconds, then deactivates it. Any other value does nothing.
	/// </summary>
	private IEnumerator waitForRainSE (string vol) {
		if (vol == "UP") {
			asRain.volume = 0f;
			goRain.SetActive (true);
			iTween.AudioTo (goRain, 1f, 1f, 3f);
			yield return new WaitForSeconds (3f);
		} else if (vol == "DOWN") {
			asRain.volume = 1f;
			iTween.AudioTo (goRain, 0f, 1f, 5f);
			yield return new WaitForSeconds (5f);
			goRain.SetActive (false);
		}
	}

	public void nextText () {
		gcGm.setOneShot("button");
		BtnScaling (twsNext);
		iTapNo++;
		// Taps past 23 match no case, so they only play the button sound and scale the button.
		switch (iTapNo) {
		case 1:
			fadeInTextChange(texts[1]);
			break;
		case 2:
			goWalkSE.SetActive(true);
			fadeInTextChange(texts[2]);
			break;
		case 3:
			fadeInImageChange("common_black");
			fadeInTextChange(texts[3]);
			break;
		case 4:
			StartCoroutine("waitForWalkSE");
			gcGm.setOneShot("moya");
			fadeInImageChange("ED14");
			fadeInTextChange(texts[4]);
			break;
		case 5:
			fadeInTextChange(texts[5]);
			break;
		case 6:
			fadeInTextChange(texts[6]);
			break;
		case 7:
			fadeInImageChange("ED15");
			fadeInTextChange(texts[7]);
			break;
		case 8:
			fadeInImageChange("ED16");
			fadeInTextChange(string.Empty);
			break;
		case 9:
			fadeInImageChange("ED17");
			fadeInTextChange(texts[8]);
			break;
		case 10:
			gcGm.setOneShot("door");
			fadeInImageChange("ED18");
			fadeInTextChange(string.Empty);
			shakeImage();
			break;
		// Tap 11 fires the thunder flash, which locks Next for about 3 seconds, and switches from
		// BGM8 to BGM1.
		case 11:
			thunder();
			gcGm.setBgm("BGM1");
			fadeInImageChange("ED12");
			fadeInTextChange(texts[9]);
			break;
		case 12:
			gcGm.setOneShot("walk");
			fadeInImageChange("ED13");
			fadeInTextChange(texts[10]);
			break;
		case 13:
			gcGm.setOneShot("door_2");
			fadeInImageChange("common_black");
			fadeInTextChange(texts[11]);
			break;
		case 14:
			fadeInTextChange(texts[12]);
			break;
		case 15:
			fadeInImageChange("2");
			fadeInTextChange(texts[13]);
			break;
		case 16:
			gcGm.setOneShot("baby");
			fadeInImageChange("common_black");
			fadeInTextChange(texts[14]);
			break;
		case 17:
			gcGm.setOneShot("bell");
			goBreathSE.SetActive(true);
			fadeInImageChange("3");
			fadeInTextChange(texts[15]);
			break;
		case 18:
			psRainParticle.Play();
			StartCoroutine(waitForRainSE("UP"));
			fadeInTextChange(texts[16]);
			break;
		case 19:
			gcGm.setOneShot("thunder");
			StartCoroutine("waitForBreathSE");
			fadeInTextChange(texts[17]);
			break;
		case 20:
			fadeInImageChange("common_black");
			fadeInTextChange(texts[18]);
			break;
		// Rain ends here on two clocks: the particles fade over 0.6 seconds and the sound over 5
		// seconds, each then deactivated.
		case 21:
			StartCoroutine("waitForRainColorFadeOut");
			StartCoroutine(waitForRainSE("DOWN"));
			thunder();
			fadeInImageChange("4");
			fadeInTextChange(texts[19]);
			break;
		case 22:
			gcGm.setOneShot("baby");
			fadeInImageChange("5");
			fadeInTextChange(texts[20]);
			break;
		// In the gallery Next is renamed to call closeThisObj; otherwise it calls gameReset, both
		// through BtnMng's strFuncName.
		case 23:
			goED2Last.SetActive(true);
			goText.SetActive(false);
			if (gcGm.bEDinGallery) {
				uisNext.spriteName = "button_Close_Large";
				goNext.GetComponent<BtnMng>().strFuncName = "closeThisObj";
			}else{
				uisNext.spriteName = "button_reset";
				goNext.GetComponent<BtnMng>().strFuncName = "gameReset";
			}
			break;
		}
	}

	/// <summary>
	/// Turns off Next's collider, sets bNextBlocked and recolors the button before the flash, so
	/// taps are refused until waitForThunder restores all three.
	/// </summary>
	private void thunder () {
		goWhite.GetComponent<AudioSource>().Play ();
		bcNext.enabled = false;
		bNextBlocked = true;
		colorChange (uisNext, false);
		StartCoroutine ("waitForThunder");
	}

	/// <summary>
	/// The white overlay appears after 1 second and its alpha tween restarts four times, at gaps of
	/// 1.0, 0.3 and 0.4 seconds. After a final 0.3 seconds Next comes back, 3.0 seconds after
	/// thunder was called.
	/// </summary>
	private IEnumerator waitForThunder () {
		yield return new WaitForSeconds (1.0f);
		goWhite.SetActive(true);
		twaWhite.ResetToBeginning ();	twaWhite.Play();

		yield return new WaitForSeconds (1.0f);
		twaWhite.ResetToBeginning ();	twaWhite.Play();

		yield return new WaitForSeconds (0.3f);
		twaWhite.ResetToBeginning ();	twaWhite.Play();
		
		yield return new WaitForSeconds (0.4f);
		twaWhite.ResetToBeginning ();	twaWhite.Play();

		yield return new WaitForSeconds (0.3f);
		bNextBlocked = false;
		bcNext.enabled = true;
		colorChange (uisNext, true);
	}

	/// <summary>
	/// Steps rain alpha from 60 down to 5 in six 0.1 second steps, then hides the rain particles
	/// after 0.6 seconds.
	/// </summary>
	private IEnumerator waitForRainColorFadeOut () {
		// startColor only reaches particles emitted after it is set, so drops already falling keep
		// their alpha until the object is deactivated.
		psRainParticle.startColor = new Color32(255, 255, 255, 60);
		yield return new WaitForSeconds (0.1f);
		psRainParticle.startColor = new Color32(255, 255, 255, 50);
		yield return new WaitForSeconds (0.1f);
		psRainParticle.startColor = new Color32(255, 255, 255, 40);
		yield return new WaitForSeconds (0.1f);
		psRainParticle.startColor = new Color32(255, 255, 255, 30);
		yield return new WaitForSeconds (0.1f);
		psRainParticle.startColor = new Color32(255, 255, 255, 20);
		yield return new WaitForSeconds (0.1f);
		psRainParticle.startColor = new Color32(255, 255, 255, 5);
		yield return new WaitForSeconds (0.1f);
		psRainParticle.gameObject.SetActive(false);

	}
}
