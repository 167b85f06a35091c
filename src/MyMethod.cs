using UnityEngine;

namespace MyLibrary {
	/// <summary>
	/// Shared helpers of the game's scripts.
	/// </summary>
	public class MyMethod {
		/// <summary>
		/// Puts the child under the parent with the given scale, local position and layer.
		/// </summary>
		public static void setParent (ref GameObject goChild, ref GameObject goParent, Vector3 v3Scale, Vector3 v3Position, string strLayerName) {
			goChild.transform.parent		= goParent.transform;
			goChild.transform.localScale	= v3Scale;
			goChild.transform.localPosition	= v3Position;
			goChild.layer					= LayerMask.NameToLayer (strLayerName);
		}
	}
}
