/*
 * Plays the third ending the same tap-driven way. Start caches the flash's TweenAlpha, plays the
 * wolf sound over ED08 with no text, calls gcPP.setCompEnd03 and setPPEndingState("StoryED3Now"),
 * shows the cancel button only in the gallery, and plays BGM5. nextText steps 1 to 11 tell the
 * story, and step 12 shows the final screen, pointing Next at closeThisObj in the gallery or
 * gameReset otherwise.
 */
using UnityEngine;
using System.Collections;

public class StoryED3 : StoryED {
	public	GameObject		goWhite;
	public	GameObject		goED3Last;
	private TweenAlpha		twaWhite;

	public	GameObject		goCancelBtn;

	/// <summary>
	/// Ten lines: taps 1 to 3 show texts[iTapNo - 1], tap 4 shows none, and taps 5 to 11 show
	/// texts[iTapNo - 2], so tap 11 ends on texts[9].
	/// </summary>
	private string[]		texts = new string[] {
		"私は指輪をくわえて走りだした",
		"あの人の…赤ずきんの元へ",
		"赤ずきんが指輪を手にした瞬間",
		"赤ずきんは…本当の自分を取り戻した",
		"周りにいた異端審問官は\n跡形もなく消え去った",
		"「狼さん、私をずっと\n守ってくれてありがとう」",
		"「思い出を全部集めてくれて\nありがとう」",
		"「ずっと一緒にいるって\n小さな私の約束を\n守ってくれてありがとう」",
		"「これからも\nずっと一緒だよ」",
		"こうして赤ずきんと狼は\n森の奥でいつまでも\n幸せに暮らしました"
	};
	
	protected override void Start () {
		base.Start ();
		twaWhite	= goWhite.GetComponent<TweenAlpha>();

		firstScene ();

		gcPP.setCompEnd03 ();
		gcPP.setPPEndingState ("StoryED3Now");

		if (gcGm.bEDinGallery) {
			goCancelBtn.SetActive(true);
		}else{
			goCancelBtn.SetActive(false);
		}
		gcGm.setBgm("BGM5");
	}
	
	private void firstScene () {		
		gcGm.setOneShot("wolf");
		goImg.SetActive(true);
		uisImg.spriteName = "ED08";
		
		goText.SetActive(true);
		uilText.text	= string.Empty;
		
		goED3Last.SetActive (false);
	}
	
	public void nextText () {
		gcGm.setOneShot("button");
		BtnScaling (twsNext);
		iTapNo++;
		switch (iTapNo) {
		case 1:
			gcGm.setOneShot("wolf2");
			fadeInImageChange("ED19");
			fadeInTextChange(texts[0]);
			break;
		case 2:
			fadeInTextChange(texts[1]);
			break;
		case 3:
			fadeInImageChange("ED20");
			fadeInTextChange(texts[2]);
			break;
		case 4:
			// Tap 4 changes the BGM and fires the thunder flash, so Next stays locked for about 3
			// seconds before tap 5 can switch to BGM9.
			gcGm.setBgm(string.Empty);
			thunder();
			fadeInImageChange("common_black");
			fadeInTextChange(string.Empty);
			break;
		case 5:
			gcGm.setBgm("BGM9");
			fadeInImageChange("ED21");
			fadeInTextChange(texts[3]);
			break;
		case 6:
			fadeInTextChange(texts[4]);
			break;
		case 7:
			fadeInImageChange("ED22");
			fadeInTextChange(texts[5]);
			break;
		case 8:
			fadeInImageChange("ED23");
			fadeInTextChange(texts[6]);
			break;
		case 9:
			fadeInImageChange("ED24");
			fadeInTextChange(texts[7]);
			break;
		case 10:
			fadeInImageChange("ED25");
			fadeInTextChange(texts[8]);
			break;
		case 11:
			fadeInImageChange("3");
			fadeInTextChange(texts[9]);
			break;
		case 12:
			goED3Last.SetActive(true);
			goText.SetActive(false);
			uisNext.spriteName = "button_reset";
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
	/// Same lock as the second ending: the collider is off, bNextBlocked is set and the button is
	/// recolored until waitForThunder ends.
	/// </summary>
	private void thunder () {
		goWhite.GetComponent<AudioSource>().Play ();
		bcNext.enabled = false;
		bNextBlocked = true;
		colorChange (uisNext, false);
		StartCoroutine ("waitForThunder");
	}
	
	/// <summary>
	/// Four alpha restarts over 3.0 seconds in all (1.0 + 1.0 + 0.3 + 0.4 + 0.3) before Next
	/// unlocks.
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
}
