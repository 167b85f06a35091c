/*
 * Plays ending 1 as pages that Next advances. Start shows texts[0] on black, records the ending in
 * PPMng, shows the cancel button only when the ending is opened from the gallery, starts BGM7 and
 * a thunder flash that keeps Next off for 3 s. nextText picks image, text and sounds for presses 1
 * to 9; press 9 turns Next into a close or reset button.
 */
using UnityEngine;
using System.Collections;

public class StoryED1 : StoryED {

	public GameObject goWhite;
	public GameObject goED1Last;

	TweenAlpha twaWhite;

	public GameObject goScreamSound;
	public GameObject goCancelBtn;

	/// <summary>
	/// Index 0 is shown by Start and indexes 1 to 7 by presses 2 to 8; press 1 shows no text.
	/// </summary>
	string[] texts = {
		"このままではダメだ…！\nこのままでは…",
		"私はうなり声をあげて\n異端審問官に襲い掛かった",
		"ノドを 頭を 手を 足を 耳を 心臓を\nえぐり薙ぎ払い踏み倒し砕く",
		"銃声が聞こえた",
		"腹が熱い\n目の前が赤くなってゆく",
		"その視界の端で\n涙を流す赤ずきんの顔を見た",
		"私は…「あの人」との「約束」を…",
		"守りたかっただけなのに…"
	};

	protected override void Start() {
		base.Start ();
		// Must be set before thunder() so the flash coroutine can play it.
		twaWhite = goWhite.GetComponent<TweenAlpha>();

		thunder();

		goImg.SetActive(false);

		// ED1 End
		goED1Last.SetActive(false);
		// 叫び
		goScreamSound.SetActive(false);

		uilText.text = texts[0];
		uisImg.spriteName = "common_black";

		gcPP.setCompEnd01();
		gcPP.setPPEndingState("StoryED1Now");

		if (gcGm.bEDinGallery) {
			goCancelBtn.SetActive(true);
		} else {
			goCancelBtn.SetActive(false);
		}

		gcGm.setBgm("BGM7");
	}

	// Nextボタン押下
	public void nextText() {
		gcGm.setOneShot("button");
		BtnScaling(twsNext);

		iTapNo++;

		switch(iTapNo) {
			case 1:
				goImg.SetActive(true);
				fadeInImageChange("ED08");
				// The text fades out while hidden; press 2 reactivates goText before fading
				// texts[1] in.
				fadeInTextChange(string.Empty);

				// 文字
				goText.SetActive(false);
				break;
			case 2:
				// 狼の画像に
				// 狼の声
				gcGm.setOneShot("wolf");
				fadeInImageChange("ED09");
				goText.SetActive(true);
				fadeInTextChange(texts[1]);
				break;
			case 3:
				// 叫び
				gcGm.setOneShot("wolf2");
				goScreamSound.SetActive(true);
				fadeInTextChange(texts[2]);
				// BGM 止める
				gcGm.setBgm(string.Empty);
				break;
			case 4:
				// 銃声
				gcGm.setOneShot("gun");
				fadeInImageChange("common_black");
				fadeInTextChange(texts[3]);
				break;
			case 5:
				fadeInTextChange(texts[4]);
				break;
			case 6:
				// BGM 再開
				gcGm.setBgm("BGM7_");
				fadeInImageChange("ED10");
				fadeInTextChange(texts[5]);
				break;
			case 7:
				fadeInImageChange("common_black");
				fadeInTextChange(texts[6]);
				break;
			case 8:
				fadeInImageChange("ED11");
				fadeInTextChange(texts[7]);
				break;
			// Last page: shows goED1Last and switches the Next button's sprite and BtnMng target.
			case 9:
				// End
				goED1Last.SetActive(true);
				goText.SetActive(false);

				if (gcGm.bEDinGallery) {
					uisNext.spriteName = "button_Close_Large";
					goNext.GetComponent<BtnMng>().strFuncName = "closeThisObj";
				} else {
					uisNext.spriteName = "button_reset";
					goNext.GetComponent<BtnMng>().strFuncName = "gameReset";
				}

				break;
			// Presses after 9 still play the click sound and scale Next above but change nothing
			// else.
			default:
				break;
		}
	}

	void thunder() {
		bcNext.enabled = false;
		StartCoroutine("waitForThunder");
	}
	
	/// <summary>
	/// Four white flashes at 1.0, 2.0, 2.3 and 2.7 s; Next is re-enabled at 3.0 s.
	/// </summary>
	IEnumerator waitForThunder() {
		
		yield return new WaitForSeconds(1.0f);
		goWhite.SetActive(true);
		twaWhite.ResetToBeginning();
		twaWhite.Play();
		
		yield return new WaitForSeconds(1.0f);
		twaWhite.ResetToBeginning();
		twaWhite.Play();
		
		yield return new WaitForSeconds(0.3f);
		twaWhite.ResetToBeginning();
		twaWhite.Play();
		
		yield return new WaitForSeconds(0.4f);
		twaWhite.ResetToBeginning();
		twaWhite.Play();
		yield return new WaitForSeconds(0.3f);
		bcNext.enabled = true;

	}

}
