/*
 * Coin that, on Awake, caches GameMng and PPMng from the object tagged Manager and loads the
 * falling sound into its AudioSource. Start destroys it after 12.4 seconds unless picked up.
 * Hitting a Wall plays that sound and kicks it sideways, while getMoney spawns a particle, plays
 * the pickup sound, calls the manager and PPMng, and destroys it at once.
 */
using UnityEngine;

public class Money : MonoBehaviour {
	private GameObject goManager;
	private GameMng gcGame;
	private PPMng gcPP;

	void Awake () {
		goManager = GameObject.FindGameObjectWithTag ("Manager");
		gcGame = goManager.GetComponent<GameMng>();
		gcPP = goManager.GetComponent<PPMng>();
		this.gameObject.GetComponent<AudioSource>().clip = Resources.Load("Sounds/coin_fall") as AudioClip;
	}
	
	void Start () {
		Destroy(this.gameObject,12.4f);
		Resources.UnloadUnusedAssets();
	}

	private Vector3 dir;

	void OnCollisionEnter (Collision collision) {
		if (collision.gameObject.tag == "Wall") {
			this.gameObject.GetComponent<AudioSource>().PlayOneShot(this.gameObject.GetComponent<AudioSource>().clip);
			// Integer Random.Range excludes its maximum, so this gives 1 or 2: 2 pushes right, 1
			// pushes left, with an impulse from 0.3 to 0.5.
			if(Random.Range(1, 3) % 2 == 0){
				dir = Vector3.right;
			}else{
				dir = Vector3.left;
			}
			this.gameObject.GetComponent<Rigidbody>().AddForce(dir.normalized * Random.Range(0.3f,0.5f), ForceMode.Impulse);
		}
	}

	public void getMoney(){
		generateParticle();
		gcGame.changeIconScale("Coin");
		this.gameObject.GetComponent<AudioSource>().clip = Resources.Load("Sounds/coin") as AudioClip;
		this.gameObject.GetComponent<AudioSource>().PlayOneShot(this.gameObject.GetComponent<AudioSource>().clip);
		// Destroy only takes effect at the end of the frame, so the collider is turned off first.
		GetComponent<BoxCollider> ().enabled = false;
		gcPP.setPPAddMoney ();
		gcGame.getCoinSound ();
		Destroy (this.gameObject);
		Resources.UnloadUnusedAssets();
	}

	private void generateParticle(){
		GameObject goGenPart = (GameObject)Instantiate(gcGame.goCoinParticle);
		
		MyLibrary.MyMethod.setParent(ref goGenPart, ref gcGame.goPanel2, Vector3.one, this.gameObject.transform.localPosition, "Under");
		goGenPart.SetActive(true);

		ParticleSystem ps = goGenPart.GetComponent<ParticleSystem>();
		if (ps!=null && ps.loop){
			ps.gameObject.AddComponent<CFX_AutoStopLoopedEffect>();
			ps.gameObject.AddComponent<CFX_AutoDestructShuriken>();
		}
	}
}
