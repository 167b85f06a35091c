/*
 * Sweeps the object from x -541 to 629 with its TweenPosition, pass after pass, each at a random
 * height and duration.
 */
using UnityEngine;
using System.Collections;

public class SmogScroll : MonoBehaviour {
	private TweenPosition twpObj;
	private float fPosY;
	
	//	-541 629
	private float	fFromPosX	= -541f;
	private float	fToPosX		= 629f;

	private bool firstFlg = true;
	
	void Awake () {
		twpObj = this.gameObject.GetComponent<TweenPosition>();
	}

	void Start () {
		change ();
	}

	private void change(){
		StartCoroutine ("waitForChange");
	}

	private IEnumerator waitForChange(){
		// Only the first pass waits, for a random 0 to 10 seconds.
		if (firstFlg) {
			yield return new WaitForSeconds(Random.Range (0f, 10f));
			firstFlg		= false;
		}

		//	-416 447
		fPosY = Random.Range (-416f, 447f);

		//	アニメーション制御
		twpObj.from					= new Vector3	(fFromPosX,	fPosY,	0f);
		twpObj.to					= new Vector3	(fToPosX,	fPosY,	0f);
		twpObj.ResetToBeginning		();
		twpObj.PlayForward			();

		twpObj.duration				= Random.Range(8f,13f);
		// After the tween's time, change starts a fresh coroutine, so each pass rolls a new height
		// and duration.
		yield return new WaitForSeconds		(twpObj.duration);

		//	コルーチン再帰
		change ();
	}
}
