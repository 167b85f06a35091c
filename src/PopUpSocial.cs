/*
 * closeThisObj destroys this object, then unloads unused resources.
 */
using UnityEngine;

public class PopUpSocial : MonoBehaviour {
	private GameMng gcGm;

	void Start () {
	}

	private void closeThisObj(){
		Destroy (this.gameObject);
		Resources.UnloadUnusedAssets();
	}
}
