/*
 * Plays a fixed, timed opening story with no player input. Awake caches image, overlay, text and
 * audio components and fills an eight-line text table. Start hides everything and starts the main
 * sequence coroutine, which waits through screen fades, sprite swaps, text changes, white flashes
 * and sound cues. Helper coroutines for rain volume, breath fade and rain-particle alpha run
 * alongside it without being awaited. When it finishes it calls Gm.endOPStory and destroys its own
 * object.
 */
using UnityEngine;
using System.Collections;

public class StoryOp : MonoBehaviour {
	/// <summary>
	/// Parent of Img1 to Img3, which Awake finds under it by name. Turning it off hides every image
	/// at once, and imageActive turns it back on.
	/// </summary>
	public GameObject goImages;	//イメージ [0]画像

	private	GameObject goImage1;
	private	GameObject goImage2;
	private	GameObject goImage3;

	/// <summary>
	/// Found in Awake as the child "WhiteEffect" of this object, not set in the inspector.
	/// </summary>
	private	GameObject goWhite;		//イメージ	[5]白フィルター
	private	TweenAlpha twaWhite;

	public	GameObject goRain;		//雨SE
	private	AudioSource	asRain;

	public	GameObject	goBreath;	//吐息
	private	AudioSource	asBreath;

	public	ParticleSystem psRainParticle;	//パーティクル雨

	public	GameObject goText;		//イメージ	[6]テキスト
	private GameMng Gm;				//GameMngキャッシュ用

	private	UISprite		uisImage1;
	private	UISprite		uisImage2;
	private	UISprite		uisImage3;

	private	TweenAlpha		twaImage1;
	private	TweenAlpha		twaImage2;
	private	TweenAlpha		twaImage3;

	private	UILabel			uilText;

	private	string[]		changeText;				//テキスト文字列
	/// <summary>
	/// The sequence waits this long after each Gm.startFadeInOut before changing what is shown, and
	/// again after the change.
	/// </summary>
	private	float			fFadeHalfTime = 1.2f;	//フェードイン・アウトの半分の時間
	private	float			fTextScreenTime = 3f;	//テキスト表示時間

	void Awake () {
		// Needs an active object tagged "Manager" that carries GameMng. Without one, FindWithTag
		// returns null and this line throws.
		Gm = GameObject.FindWithTag("Manager").GetComponent<GameMng>();

		//イメージの取得と初期化
		goImage1 = goImages.transform.FindChild("Img1").gameObject;
		goImage2 = goImages.transform.FindChild("Img2").gameObject;
		goImage3 = goImages.transform.FindChild("Img3").gameObject;
		goWhite	= gameObject.transform.FindChild("WhiteEffect").gameObject;
		twaWhite = goWhite.GetComponent<TweenAlpha>();
		uisImage1 = goImage1.GetComponent<UISprite>();
		uisImage2 = goImage2.GetComponent<UISprite>();
		uisImage3 = goImage3.GetComponent<UISprite>();
		twaImage1 = goImage1.GetComponent<TweenAlpha>();
		twaImage2 = goImage2.GetComponent<TweenAlpha>();
		twaImage3 = goImage3.GetComponent<TweenAlpha>();

		asRain = goRain.GetComponent<AudioSource>();
		asBreath = goBreath.GetComponent<AudioSource>();

		uilText = goText.GetComponent<UILabel>();
		//テキスト初期化
		changeText = new string[8];
		changeText[0] = "ただ…\n平和に暮らしたかっただけなのに";
		changeText[1] = "この小さな命\n私は運命から逃れるために\nただひたすら走った";
		changeText[2] = "この子を殺させはしない";
		changeText[3] = "「あの人」との「約束」を\n守るためならば\nどんな事だってしてみせる";
		changeText[4] = "昼も夜もわからないくらいに\n走り続けて";
		changeText[5] = "森の奥深くに\n小さな小屋を見つけた";
		changeText[6] = "ここで静かに暮らそう…";
		changeText[7] = "この子が誰にも見つからないように…";
	}

	// Use this for initialization
	void Start () {
		Gm.setBgm("BGM1");										//BGM取得
		// Start runs after Awake has cached everything. The white overlay and all images are
		// hidden so the first fade shows only the text.
		goWhite.SetActive(false);								//白を消す
		goImages.SetActive(false);								//画像を全て消す

		goText.SetActive (true);								//白文字テキストを表示
		// Started by name, so renaming the coroutine means changing this string as well.
		StartCoroutine ("waitForTapNext");						//タップ次へを待つ

		// Stays off until waitForRainSE("UP") turns it on.
		goRain.SetActive(false);								//雨音を見えないようにしておく

		AdsManager.instance.ctrlShowBanner(1, false);	//バナー非表示
		AdsManager.instance.ctrlShowIcon(1, false);		//アイコン非表示

	}

	//雨音管理
	IEnumerator waitForRainSE(string vol){
		// vol is matched only against "UP" and "DOWN". Any other string ends the coroutine at once
		// without changing anything.
		if (vol == "UP") {
			// Volume is set to 0 before the object is enabled so the rain is not heard at full
			// volume before iTween raises it to 1 over 3 seconds.
			asRain.volume = 0f;
			goRain.SetActive(true);
			iTween.AudioTo(goRain,1f,1f,3f);
			yield return new WaitForSeconds(3f);
		} else if(vol == "DOWN"){
			asRain.volume = 1f;
			iTween.AudioTo(goRain,0f,1f,5f);
			// The object is turned off once the 5 second fade has run.
			yield return new WaitForSeconds(5f);
			goRain.SetActive(false);
		}
	}

	//呼吸管理
	IEnumerator waitForBreathSE(){
		// Fades the breath volume to 0 over 3 seconds at pitch 1, then turns the object off.
		iTween.AudioTo(goBreath,0f,1f,3f);
		yield return new WaitForSeconds(3f);
		goBreath.SetActive(false);
	}

	//雨パーティクルカラー管理
	IEnumerator waitForRainColorFadeOut(){
		// Steps alpha from 60 down to 5 in 0.1 second steps, about 0.6 seconds in all, then turns
		// off the rain particles.
		psRainParticle.startColor = new Color32(255,255,255,60);
		yield return new WaitForSeconds(0.1f);
		psRainParticle.startColor = new Color32(255,255,255,50);
		yield return new WaitForSeconds(0.1f);
		psRainParticle.startColor = new Color32(255,255,255,40);
		yield return new WaitForSeconds(0.1f);
		psRainParticle.startColor = new Color32(255,255,255,30);
		yield return new WaitForSeconds(0.1f);
		psRainParticle.startColor = new Color32(255,255,255,20);
		yield return new WaitForSeconds(0.1f);
		psRainParticle.startColor = new Color32(255,255,255,5);
		yield return new WaitForSeconds(0.1f);
		//最後に消して終了
		psRainParticle.gameObject.SetActive(false);
	}

	/// <summary>
	/// Every step is a timed wait, and no tap is read. Example: the first text segment takes 1.2 +
	/// 4 + 1.2 = 6.4 seconds before the forest images appear.
	/// </summary>
	IEnumerator waitForTapNext () {
		Gm.startFadeInOut();					//フェードイン開始
		yield return new WaitForSeconds(fFadeHalfTime);

		//最初のテキスト再生
		Gm.setOneShot("bell");
		textChange(changeText[0]);				//テキスト切り替え
		// The first line stays fTextScreenTime + 1 = 4 seconds, one second longer than the later
		// lines.
		yield return new WaitForSeconds(fTextScreenTime + 1f);
		Gm.startFadeInOut();					//フェードアウト開始
		yield return new WaitForSeconds(fFadeHalfTime);

		//森
		imageActive(goImage1);
		imageActive(goImage2);
		changeSprite (1, "1");					//スプライト切り替え
		changeSprite (2, "2");
		goText.SetActive (false);				//いったんテキスト消す
		yield return new WaitForSeconds(fFadeHalfTime);

		// Reset before enabling so the tween replays from its start. The wait uses the tween's own
		// duration, so changing that duration also changes the pacing.
		twaImage1.ResetToBeginning();
		Gm.setOneShot("door_2");
		twaImage1.enabled = true;					//ドアゆっくり押すアニメ再生
		yield return new WaitForSeconds(twaImage1.duration);

		//テキスト再生
		Gm.startFadeInOut();					//フェードイン開始
		yield return new WaitForSeconds(fFadeHalfTime);

		//再生中の画像を全て隠す(途中で消えないように)
		goImages.SetActive(false);
		textChange(changeText[1]);				//テキスト切り替え
		// fFadeHalfTime + fTextScreenTime = 4.2 seconds, covering the fade back in plus the
		// display time.
		yield return new WaitForSeconds(fFadeHalfTime + fTextScreenTime);
		Gm.startFadeInOut();					//フェードアウト開始
		yield return new WaitForSeconds(fFadeHalfTime);

		//雨粒のカーテンからフェードイン風
		psRainParticle.Play();					//雨粒パーティクル起動
		// Runs in parallel. The sequence does not wait for the 3-second volume rise.
		StartCoroutine( waitForRainSE("UP") );
		goBreath.SetActive(true);				//吐息SE起動
		// imageActive only turns objects on. Image 2 keeps its own active flag after goImages was
		// turned off, so it must be turned off here by hand.
		goImage2.SetActive (false);
		changeSprite (1, "3");					//スプライト切り替え
		imageActive(goImage1);
		goText.transform.localPosition = new Vector3(0f,-245f,0f);
		textChange(changeText[2]);				//テキスト切り替え
		yield return new WaitForSeconds(fTextScreenTime);

		//テキストをフェードアウト
		textFadeOut();
		yield return new WaitForSeconds(1.2f);
		//テキストを切り替える
		textChange(changeText[3]);
		//テキストをフェードイン
		textFadeIn();
		yield return new WaitForSeconds(1.2f);
		yield return new WaitForSeconds(fTextScreenTime);

		Gm.startFadeInOut();					//フェードイン開始
		yield return new WaitForSeconds(fFadeHalfTime);

		StartCoroutine(waitForBreathSE());		//吐息SE管理
		goImages.SetActive (false);				//画像を全て隠す
		goText.transform.localPosition = Vector3.zero;
		textChange(changeText[4]);				//テキスト切り替え
		yield return new WaitForSeconds(fTextScreenTime);

		//テキストをフェードアウト
		textFadeOut();
		yield return new WaitForSeconds(1.2f);

		//フラッシュ演出
		Gm.setOneShot("thunder");
		// Three flashes start at 0, 1.0 and 1.3 seconds, and the cut follows after 1.7 seconds in
		// all.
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

		//家の方を向くカットへ移行
		changeSprite (1, "4");					//スプライト切り替え
		imageActive(goImage1);
		yield return new WaitForSeconds(1f);
		twaWhite.ResetToBeginning();
		twaWhite.Play();
		yield return new WaitForSeconds(0.3f);
		twaWhite.ResetToBeginning();
		twaWhite.Play();
		yield return new WaitForSeconds(0.4f);


		goText.transform.localPosition = new Vector3(0f,-245f,0f);
		textChange(changeText[5]);				//テキスト切り替え
		textFadeIn();
		yield return new WaitForSeconds(1.2f + fTextScreenTime);

		//テキストをフェードアウト
		textFadeOut();
		yield return new WaitForSeconds(1.2f);

		//フラッシュ演出
		Gm.setOneShot("thunder2");
		// The 5-second rain fade and the 0.6-second particle fade both run in parallel with the
		// next text.
		StartCoroutine( waitForRainSE("DOWN") );
		textChange(changeText[6]);
		textFadeIn();
		StartCoroutine("waitForRainColorFadeOut");
		yield return new WaitForSeconds(1.2f + fTextScreenTime);
		Gm.startFadeInOut();					//フェードイン開始
		yield return new WaitForSeconds(fFadeHalfTime);

		changeSprite (1, "5");					//スプライト切り替え
		imageActive(goImage1);
		textChange(changeText[7]);
		Gm.setOneShot("baby");
		yield return new WaitForSeconds(fFadeHalfTime + fTextScreenTime);
		Gm.startFadeInOut();					//フェードイン開始
		yield return new WaitForSeconds(fFadeHalfTime);

		// About 10.8 seconds pass after the rain "DOWN" coroutine starts, so its 5-second fade has
		// finished before Destroy stops this object's coroutines.
		Gm.endOPStory();
		Destroy (gameObject);
	}

	//テキストフェードイン
	void textFadeIn(){
		// Opaque colour is set first. The tween is disabled, set to 0→1, reset and re-enabled so
		// it restarts from the beginning even if a previous fade is still running.
		uilText.color = new Color32(255,255,255,255);
		goText.GetComponent<TweenAlpha>().enabled = false;
		goText.GetComponent<TweenAlpha>().from = 0f;
		goText.GetComponent<TweenAlpha>().to = 1f;
		goText.GetComponent<TweenAlpha>().ResetToBeginning();
		goText.GetComponent<TweenAlpha>().enabled = true;
	}
	
	//テキストフェードアウト
	void textFadeOut(){
		// Mirror of textFadeIn, with the tween running from 1 to 0.
		uilText.color = new Color32(255,255,255,0);
		goText.GetComponent<TweenAlpha>().enabled = false;
		goText.GetComponent<TweenAlpha>().from = 1f;
		goText.GetComponent<TweenAlpha>().to = 0f;
		goText.GetComponent<TweenAlpha>().ResetToBeginning();
		goText.GetComponent<TweenAlpha>().enabled = true;
	}

	//画像をアクティブにする
	void imageActive(GameObject actImgObj){
		goImages.SetActive(true);
		actImgObj.SetActive(true);
	}
	
	/// <summary>
	/// The parameter hides the changeText field, so inside this method the name refers to the
	/// argument. The text object is turned on again because the sequence hides it between scenes.
	/// </summary>
	void textChange(string changeText){
		goText.SetActive(true);
		uilText.text = changeText;
	}

	/// <summary>
	/// objNo 1 to 3 selects an image, and any other value does nothing. The colour is reset to
	/// opaque white, which undoes any alpha a TweenAlpha left on the sprite.
	/// </summary>
	void changeSprite(int objNo, string spriteName){
		switch (objNo) {
		case 1:
			uisImage1.spriteName = spriteName;
			uisImage1.color = new Color32(255,255,255,255);
		break;
		case 2:
			uisImage2.spriteName = spriteName;
			uisImage2.color = new Color32(255,255,255,255);
			break;
		case 3:
			uisImage3.spriteName = spriteName;
			uisImage3.color = new Color32(255,255,255,255);
			break;
		}

	}
}
