/*
 * Adds a tap-driven pre-ending scene on top of StoryED. Start runs the base Start, fills a 14-line
 * text table, caches components, hides props, marks the ending as in progress, and records a held
 * story ball once. Each nextText call raises the inherited iTapNo and runs one step: image, text,
 * sound and effect changes. Step 15 fades out and then shows the ending choice buttons. Thunder
 * steps keep the next button off until their flash coroutine ends, and the third ending button
 * appears only when all 33 level and lap story-ball flags are set.
 */
using UnityEngine;
using System.Collections;

public class StoryPreED : StoryED {
	/// <summary>
	/// Looked up on the "Manager" object in Start and used by allComp and testSet.
	/// </summary>
	private	PPMng	gcPPMng;		//ゲームデータキャッシュ用
	public	GameObject	goChoiceBtn;//選択肢ボタン
	private	GameObject	goED1;
	private	GameObject	goED2;
	private	GameObject	goED3;

	public GameObject goSmogs;		//煙管理
	public	GameObject	goHand;		//隠れた手
	private	TweenAlpha	twaHand;
	private	TweenScale	twsHand;

	public	GameObject goWhite;		//白フィルターの管理
	private	TweenAlpha	twaWhite;

	public	GameObject goWalkSound;	//足音

	private	string[]	texts;		//エンディングゲーム後テキストデータ

	protected override void Start () {
		// Called before this method uses the inherited uisImg, uilText, gcPP and gcGm.
		base.Start ();
		//テキスト初期化
		texts = new string[14];
		texts[0] = "赤ずきんは、ある日私に言った\n「外に出てみたい」";
		texts[1] = "こうなる事を、私はわかっていた\nわかっていて先延ばしにしていたのだ";
		texts[2] = "赤ずきんは成長した\nもう誤魔化す事はできないのだろう";
		texts[3] = "私は赤ずきんを外へ出した";
		texts[4] = "赤ずきんは珍しいのか…\nそれとも…懐かしいのか\n熱心にあたりを見回していた";
		texts[5] = "静かな森を赤ずきんと一緒に歩く\nゆっくり…ゆっくりと…";
		texts[6] = "じわりじわりと周りに気配を感じる\n赤ずきんもそれを感じ取っているようだ";
		texts[7] = "やがて私達は囲まれた";
		texts[8] = "「魔女だ！魔女がいたぞ！」";
		texts[9] = "「捕らえよ！\n魔女を1人たりとも\n生かしておくわけにはいかん！」";
		texts[10] = "「殺せ！」";
		texts[11] = "後ろから手がのびて\n赤ずきんが捕らえられた";
		texts[12] = "赤ずきんは必死に目で訴えている";
		texts[13] = "私は…";

		gcPPMng = GameObject.FindWithTag("Manager").GetComponent<PPMng>();

		// ED1 to ED3 must be direct children of goChoiceBtn. Only ED3 is switched later.
		goED1 = goChoiceBtn.transform.FindChild("ED1").gameObject;
		goED2 = goChoiceBtn.transform.FindChild("ED2").gameObject;
		goED3 = goChoiceBtn.transform.FindChild("ED3").gameObject;

		twaHand = goHand.GetComponent<TweenAlpha>();
		twsHand = goHand.GetComponent<TweenScale>();

		twaWhite = goWhite.GetComponent<TweenAlpha>();

		uisImg.spriteName = "ED01";					//スプライト初期化
		uilText.text = texts[0];					//テキスト初期化
		goSmogs.SetActive(false);					//すもぐ消して初期化
		goChoiceBtn.SetActive(false);				//選択肢のボタン非表示
		goHand.SetActive(false);					//隠れた手非表示
		goWalkSound.SetActive(false);				//足音を消しておく

		gcPP.setNowEND(true);						//エンディング中
		gcGm.setBgm("bgm5");						//BGM変更

		// A held story ball is written once for the current level and lap if not already set. The
		// prefab is then destroyed, and the reference is cleared so the next Start skips it.
		// UnloadUnusedAssets runs after the reference is gone.
		if (gcGm.goStoryBall) {						//ストーリーボールのプレハブを持ち続けてるなら
			if (!gcPP.getPPGetStoryBall(gcPP.iNowlv, gcPP.getGameLaps())) {		//getしていないボールなら
				gcPP.setPPGetStoryBall(gcPP.iNowlv, gcPP.getGameLaps());		//GetしたのでtrueにしてCSVに出力
				gcPP.setPPScreenStoryBallNow(false);//今取ったボールという事を取った瞬間にboolを返す
			}
			Destroy( gcGm.goStoryBall );			//ストーリー用ボールのプレハブを削除
			gcGm.goStoryBall = null;
			Resources.UnloadUnusedAssets();			//不要なアセットをメモリから解放
		}
	}

	/// <summary>
	/// Started at tap 3. The walking sound turns on 1 second after the door sound, and
	/// waitForWalkSE fades it out at tap 7.
	/// </summary>
	IEnumerator doorSEandWalkSE(){
		gcGm.setOneShot("DoorOpen");
		yield return new WaitForSeconds (1f);
		goWalkSound.SetActive (true);
	}

	public	void nextText(){
		gcGm.setOneShot("button");
		// iTapNo rises before the switch, so the first tap runs case 1. Example: the third tap
		// sets iTapNo to 3, then plays the door and walk sounds, sets image ED03 and shows
		// texts[3]. Taps past 15 reach default and do nothing.
		BtnScaling(twsNext);
		iTapNo++;
		switch( iTapNo ){
			case 1: fadeInImageChange("ED02"); fadeInTextChange(texts[1]);
			break;
			case 2: fadeInTextChange(texts[2]);
			break;
			case 3: StartCoroutine("doorSEandWalkSE"); fadeInImageChange("ED03"); fadeInTextChange(texts[3]); 
			break;
			case 4: fadeInTextChange(texts[4]);
			break;
			case 5: fadeInTextChange(texts[5]);
			break;
			case 6: gcGm.setOneShot("moya"); goSmogs.SetActive(true);  fadeInTextChange(texts[6]); 
			break;
			// Started by name, so a rename of waitForWalkSE must change this string too.
			case 7: StartCoroutine("waitForWalkSE"); fadeInImageChange("ED04"); fadeInTextChange(texts[7]); 
			break;
			// thunder keeps the next button off for the 3.0 seconds that waitForThunder runs (1 +
			// 1 + 0.3 + 0.4 + 0.3).
			case 8: gcGm.setBgm("bgm6"); thunder(); goSmogs.SetActive(false);  fadeInImageChange("ED05"); fadeInTextChange(texts[8]);
			break;
			case 9: fadeInTextChange(texts[9]);
			break;
			// After 1 second the text turns red and its TweenScale starts. Tap 12 reverses this
			// through waitForReturnTexColor.
			case 10: fadeInTextChange(texts[10]); StartCoroutine("waitForChangeTexColor");
			break;
			// Only the hidden hand appears, and the text and image stay as they were.
			case 11: goHand.SetActive(true);
			break;
			case 12: thunder(); goWhite.GetComponent<AudioSource>().Play(); StartCoroutine("waitForReturnTexColor"); fadeInImageChange("ED06"); fadeInTextChange(texts[11]);
			break;
			case 13: fadeInImageChange("ED07"); fadeInTextChange(texts[12]);
			break;
			case 14: fadeInTextChange(texts[13]);
			break;
			case 15: gcGm.startFadeInOut(); StartCoroutine("waitForBtnScreen");
			break;
			default: break;
		}
	}

	IEnumerator waitForBtnScreen(){
		goText.SetActive(false);							//テキスト削除
		goNext.SetActive(false);							//NEXTボタン削除
		// This 1.2-second wait comes after the startFadeInOut from tap 15, before the buttons
		// appear.
		yield return new WaitForSeconds(1.2f);

		// Darkens the background image to RGB 100 at full alpha.
		uisImg.color = new Color32(100,100,100,255);		//暗くしておく
		changeEDBtn();										//ED条件で選択肢のボタンを変更する
		goChoiceBtn.SetActive(true);
	}

	public	void handAnimEnd(){
		// Sets the hand's TweenAlpha to run from 1 to 0 over 3 seconds and restarts it from the
		// beginning.
		twaHand.from = 1f;
		twaHand.to = 0f;
		twaHand.duration = 3f;
		twaHand.ResetToBeginning();
		twaHand.enabled = true;
	}

	//雷演出
	void thunder(){
		// Both the collider and the bNextBlocked flag are set here, and waitForThunder restores
		// both at its end.
		bcNext.enabled = false;
		bNextBlocked = true;
		StartCoroutine("waitForThunder");
	}

	IEnumerator waitForWalkSE(){
		// Fades the footsteps to volume 0 at pitch 1 over 3 seconds, then turns the object off.
		iTween.AudioTo(goWalkSound,0f,1f,3f);
		yield return new WaitForSeconds(3f);
		goWalkSound.SetActive(false);
	}

	IEnumerator waitForThunder(){
		yield return new WaitForSeconds(1f);
		goWhite.SetActive (true);
		twaWhite.ResetToBeginning();
		twaWhite.Play();
		yield return new WaitForSeconds(1f);
		twaWhite.ResetToBeginning();
		twaWhite.Play();
		yield return new WaitForSeconds(0.3f);
		twaWhite.ResetToBeginning();
		twaWhite.Play();
		yield return new WaitForSeconds(0.4f);
		twaWhite.ResetToBeginning();
		twaWhite.Play();
		yield return new WaitForSeconds(0.3f);
		bNextBlocked = false;
		bcNext.enabled = true;
	}

	IEnumerator waitForChangeTexColor(){
		yield return new WaitForSeconds(1f);
		uilText.color = new Color32(255,0,0,255);
		goText.GetComponent<TweenScale>().enabled = true;
	}

	IEnumerator waitForReturnTexColor(){
		yield return new WaitForSeconds(1f);
		uilText.color = new Color32(255,255,255,255);
		// Restores white text and resets the scale after the red, scaled text from
		// waitForChangeTexColor.
		goText.transform.localScale = new Vector3(1f,1f,0f);
	}

	//エンディング条件でボタンを変更する
	void changeEDBtn(){
		// Set both ways, so ED3's state follows the latest allComp result.
		if (this.allComp ()) {
			goED3.SetActive (true);
		}else{
			goED3.SetActive (false);
		}
	}

	//全クリ
	private	bool	allComp(){//エンディングの流れに関わるのでクリアしたデータをこちらに持ってくる
		// Checks levels 1 to 11 with laps 1 to 3, 33 flags in all. && stops at the first flag that
		// is not set.
		if (gcPPMng.getPPGetStoryBall (1, 1)
		    && gcPPMng.getPPGetStoryBall (1, 2)
		    && gcPPMng.getPPGetStoryBall (1, 3)
		    && gcPPMng.getPPGetStoryBall (2, 1)
		    && gcPPMng.getPPGetStoryBall (2, 2)
		    && gcPPMng.getPPGetStoryBall (2, 3)
		    && gcPPMng.getPPGetStoryBall (3, 1)
		    && gcPPMng.getPPGetStoryBall (3, 2)
		    && gcPPMng.getPPGetStoryBall (3, 3)
		    && gcPPMng.getPPGetStoryBall (4, 1)
		    && gcPPMng.getPPGetStoryBall (4, 2)
		    && gcPPMng.getPPGetStoryBall (4, 3)
		    && gcPPMng.getPPGetStoryBall (5, 1)
		    && gcPPMng.getPPGetStoryBall (5, 2)
		    && gcPPMng.getPPGetStoryBall (5, 3)
		    && gcPPMng.getPPGetStoryBall (6, 1)
		    && gcPPMng.getPPGetStoryBall (6, 2)
		    && gcPPMng.getPPGetStoryBall (6, 3)
		    && gcPPMng.getPPGetStoryBall (7, 1)
		    && gcPPMng.getPPGetStoryBall (7, 2)
		    && gcPPMng.getPPGetStoryBall (7, 3)
		    && gcPPMng.getPPGetStoryBall (8, 1)
		    && gcPPMng.getPPGetStoryBall (8, 2)
		    && gcPPMng.getPPGetStoryBall (8, 3)
		    && gcPPMng.getPPGetStoryBall (9, 1)
		    && gcPPMng.getPPGetStoryBall (9, 2)
		    && gcPPMng.getPPGetStoryBall (9, 3)
		    && gcPPMng.getPPGetStoryBall (10, 1)
		    && gcPPMng.getPPGetStoryBall (10, 2)
		    && gcPPMng.getPPGetStoryBall (10, 3)
		    && gcPPMng.getPPGetStoryBall (11, 1)
		    && gcPPMng.getPPGetStoryBall (11, 2)
		    && gcPPMng.getPPGetStoryBall (11, 3)){
			return	true;
		}
		return	false;
	}

	//▼DEBUG 切り抜けテストストーリー入手用
	public 	void	testSet(){
		// Calls setPPGetStoryBall for the same 11 × 3 range that allComp checks.
		for (int i = 1; i <= 11; i++) {
			for(int j =1; j<=3; j++){
				gcPPMng.setPPGetStoryBall(i,j);
			}
		}
	}
}
