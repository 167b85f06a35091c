using UnityEngine;
using MyLibrary.MyDataType;

/// <summary>
/// On each button; NGUI sends it OnClick. Sends strFuncName with strArrArg to the object tagged
/// "Manager", or upwards from the button to its own scripts and the popup that holds it.
/// </summary>
public class BtnMng : MonoBehaviour {
	public EnumBtnTarget	BtnTarget;
	public string			strFuncName;
	public string[]			strArrArg = new string[0];

	void OnClick () {
		if (BtnTarget == EnumBtnTarget.Manager) {
			GameObject.FindWithTag ("Manager").SendMessage (strFuncName, strArrArg);
		} else {
			this.gameObject.SendMessageUpwards (strFuncName, strArrArg);
		}
	}
}
