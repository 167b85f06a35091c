using UnityEngine;

namespace MyLibrary.MyDataType {
	/// <summary>
	/// Where a BtnMng sends its message: to its own object and upwards, or to the Manager.
	/// </summary>
	public enum EnumBtnTarget {
		Self,
		Manager
	}

	/// <summary>
	/// The cached parts of one falling card.
	/// </summary>
	public struct ObjTrumpType {
		public GameObject			goObj;
		public UISprite				uisObj;
		public UISpriteAnimation	uisaObj;
		public TweenPosition		twpObj;
		public TweenAlpha			twaObj;
	}
}
