/*
 * Moves one card sprite down the screen on random settings. Awake caches its sprite, sprite
 * animation and tween components, then calls setTrumpData. setTrumpData picks a random x, delay,
 * duration and frame rate and restarts a TweenPosition from y 650 to y -650 at that x. OnDestroy
 * zeroes the values and clears the cached references.
 */
using UnityEngine;
//変数宣言等
using MyLibrary.MyDataType;

public class Trump : MonoBehaviour
{
	//X位置のランダム用
	private float fXPos;

	//遅延時間代入用
	private float fDelayTime;

	//移動完了時間用
	private float fPlayTime;

	//モーションスピード用
	private int iFrameRate;

	//各オブジェクト用データタイプ代入変数
	private ObjTrumpType S_ObjTrump;

	// Use this for initialization
	void Awake()
	{
		S_ObjTrump.goObj = this.gameObject;
		S_ObjTrump.uisObj = S_ObjTrump.goObj.GetComponent<UISprite>();
		S_ObjTrump.uisaObj = S_ObjTrump.goObj.GetComponent<UISpriteAnimation>();
		S_ObjTrump.twpObj = S_ObjTrump.goObj.GetComponent<TweenPosition>();
		S_ObjTrump.twaObj = S_ObjTrump.goObj.GetComponent<TweenAlpha>();

		setTrumpData();
	}

	//ランダムデータセット
	public void setTrumpData()
	{
		//X位置をランダムに決定
		fXPos = Random.Range(-320, 320);
		//移動開始時間をランダムに決定
		fDelayTime = Random.Range(0,10);
		//移動完了時間をランダムに決定
		fPlayTime = Random.Range(9.0f,15.0f);
		//アニメーションスピードをランダムに決定
		iFrameRate = Random.Range(10,20);


		//位置を代入する処理
		this.transform.localPosition = new Vector3(fXPos,650,0);
		//その位置を現在位置としてセットする。
		S_ObjTrump.twpObj.from = this.transform.localPosition;

		//トランプの移動先のY位置座標をセット
		S_ObjTrump.twpObj.to = new Vector3(this.transform.localPosition.x,-650,0);
		//ディレイ時間セット
		S_ObjTrump.twpObj.delay = fDelayTime;
		//移動完了時間セット
		S_ObjTrump.twpObj.duration = fPlayTime;
		// Reset before Play so the card restarts from y 650 with the new values, even if an
		// earlier run finished.
		S_ObjTrump.twpObj.ResetToBeginning();
		S_ObjTrump.twpObj.Play();

		//アニメーションのスピードセット
		S_ObjTrump.uisaObj.framesPerSecond = iFrameRate;

	}

	//オブジェクトの解放処理
	public void initObjTrump()
	{
		S_ObjTrump.goObj = null;
		S_ObjTrump.uisObj = null;
		S_ObjTrump.uisaObj = null;
		S_ObjTrump.twpObj = null;
		S_ObjTrump.twaObj = null;

	}

	//スクリプトが削除された時の処理
	void OnDestroy()
	{
		fXPos = 0;
		fDelayTime = 0;
		fPlayTime = 0;
		iFrameRate = 0;
		initObjTrump();
	}
}
