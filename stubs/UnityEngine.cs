// Stand-in for the Unity engine (UnityEngine), which no registry serves: only the members this
// project calls, with the engine rules its scripts rely on (Awake on activation, Start before the
// next frame, messages found by name, coroutines on a simulated clock). Nothing is drawn or heard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool bDestroyed;

		public static implicit operator bool (Object obj) {
			return !ReferenceEquals (obj, null) && !obj.bDestroyed;
		}

		// As in Unity, a destroyed object equals null.
		public static bool operator == (Object a, Object b) {
			if (!a || !b) {
				return !a && !b;
			}
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals (object obj) {
			return obj is Object && this == (Object)obj;
		}

		public override int GetHashCode () {
			return base.GetHashCode ();
		}

		public static void Destroy (Object obj) {
			// Unlike Unity, which destroys at the end of the current frame, this stub destroys at
			// once, running OnDestroy and making the object equal null immediately.
			Engine.destroy (obj);
		}

		public static void Destroy (Object obj, float fDelay) {
			Engine.lstDelayed.Add (new KeyValuePair<double, Object> (Engine.dNow + fDelay, obj));
		}

		/// <summary>
		/// Copies a GameObject with its children and components; the copy's name ends in "(Clone)".
		/// </summary>
		public static Object Instantiate (Object original) {
			// Only a GameObject can be copied here, while Unity clones any Object. Components are
			// copied field by field, so a field pointing into the original hierarchy still points
			// there, unlike Unity, which remaps such references to the copy.
			GameObject goCopy = Engine.copy ((GameObject)original, null);
			goCopy.name = original.name + "(Clone)";
			Engine.wake (goCopy);
			return goCopy;
		}

		internal Object copyOf () {
			return (Object)MemberwiseClone ();
		}

		public static Object FindObjectOfType (Type type) {
			return Engine.lstObjects.Where (go => go.activeInHierarchy).SelectMany (go => go.lstComponents).FirstOrDefault (c => type.IsInstanceOfType (c));
		}
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		public Transform transform;
		internal bool bActiveSelf = true;
		internal List<Component> lstComponents = new List<Component> ();

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.lstObjects.Add (this);
		}

		public bool activeSelf { get { return bActiveSelf; } }

		public bool activeInHierarchy {
			get { return bActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Activating runs the Awake that is due below this object; deactivating stops its coroutines.
		/// </summary>
		public void SetActive (bool value) {
			bActiveSelf = value;
			if (value) {
				// Unlike Unity, activating and deactivating here send no OnEnable or OnDisable.
				Engine.wake (this);
			} else {
				Engine.lstCoroutines.RemoveAll (co => !co.mb.gameObject.activeInHierarchy);
			}
		}

		public T GetComponent<T> () where T : class {
			return lstComponents.FirstOrDefault (c => c is T && c) as T;
		}

		public T AddComponent<T> () where T : Component {
			return (T)AddComponent (typeof (T));
		}

		public Component AddComponent (Type type) {
			Component c = (Component)Activator.CreateInstance (type);
			c.gameObject = this;
			lstComponents.Add (c);
			if (transform != null && activeInHierarchy) {
				Engine.wake (this);
			}
			return c;
		}

		public static GameObject FindWithTag (string tag) {
			return Engine.lstObjects.FirstOrDefault (go => go.tag == tag && go.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag (string tag) {
			return FindWithTag (tag);
		}

		/// <summary>
		/// Calls the named method on every script of this object; a method with no parameter also
		/// takes a message that carries a value.
		/// </summary>
		public void SendMessage (string methodName, object value = null) {
			if (!deliver (methodName, value)) {
				// Unity logs this as an error by default; here it is a plain console line, which
				// Program's step captures along with the sounds.
				Debug.Log ("SendMessage " + methodName + " has no receiver on " + name);
			}
		}

		public void SendMessageUpwards (string methodName, object value = null) {
			for (Transform tr = transform; tr != null; tr = tr.parent) {
				tr.gameObject.deliver (methodName, value);
			}
		}

		private bool deliver (string methodName, object value) {
			bool bReceived = false;
			foreach (Component c in lstComponents.ToList ()) {
				MethodInfo mi = Engine.findMethod (c.GetType (), methodName);
				if (mi != null && c) {
					Engine.invoke (c, mi, value);
					bReceived = true;
				}
			}
			return bReceived;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool bAwoken;
		internal bool bStarted;

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> () where T : class {
			return gameObject.GetComponent<T> ();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine (IEnumerator routine) {
			Coroutine co = new Coroutine { mb = this, routine = routine };
			Engine.step (co);
			return co;
		}

		public Coroutine StartCoroutine (string methodName, object value = null) {
			return StartCoroutine ((IEnumerator)Engine.invoke (this, Engine.findMethod (GetType (), methodName), value));
		}
	}

	public class Coroutine {
		internal MonoBehaviour mb;
		internal IEnumerator routine;
		internal double dDue;
	}

	public class WaitForSeconds {
		internal float fSeconds;

		public WaitForSeconds (float seconds) {
			fSeconds = seconds;
		}
	}

	public class Transform : Component {
		private Transform trParent;
		private List<Transform> lstChildren = new List<Transform> ();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return trParent; }
			set {
				if (trParent != null) {
					trParent.lstChildren.Remove (this);
				}
				// Setting the parent keeps localPosition and localScale, so the world position
				// changes, unlike Unity, which keeps the world position.
				trParent = value;
				if (value != null) {
					value.lstChildren.Add (this);
				}
			}
		}

		public int childCount { get { return lstChildren.Count; } }

		public Transform GetChild (int index) {
			return lstChildren[index];
		}

		/// <summary>
		/// Finds a child by name, or by a path of names such as "TextBox/Text"; null when missing.
		/// </summary>
		public Transform FindChild (string name) {
			Transform tr = this;
			foreach (string strName in name.Split ('/')) {
				tr = tr.lstChildren.FirstOrDefault (child => child.gameObject.name == strName && child.gameObject);
				if (tr == null) {
					return null;
				}
			}
			return tr;
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3 (0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3 (1f, 1f, 1f); } }
		public static Vector3 right { get { return new Vector3 (1f, 0f, 0f); } }
		public static Vector3 left { get { return new Vector3 (-1f, 0f, 0f); } }

		public Vector3 normalized {
			get {
				float fLength = (float)Math.Sqrt (x * x + y * y + z * z);
				return fLength > 0f ? this * (1f / fLength) : zero;
			}
		}

		public static Vector3 operator * (Vector3 v, float f) {
			return new Vector3 (v.x * f, v.y * f, v.z * f);
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) {
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public override string ToString () {
			return FormattableString.Invariant ($"({x:0.0#}, {y:0.0#}, {z:0.0#})");
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public override string ToString () {
			return FormattableString.Invariant ($"RGBA({r:0.###}, {g:0.###}, {b:0.###}, {a:0.###})");
		}
	}

	public struct Color32 {
		public byte r, g, b, a;

		public Color32 (byte r, byte g, byte b, byte a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static implicit operator Color (Color32 c) {
			return new Color (c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		}
	}

	public static class Random {
		private static System.Random rnd = new System.Random ();

		/// <summary>The upper bound is excluded, as in Unity.</summary>
		public static int Range (int min, int max) {
			return rnd.Next (min, max);
		}

		public static float Range (float min, float max) {
			// The upper bound is never returned here, unlike Unity's float Range, which includes
			// it.
			return min + (float)rnd.NextDouble () * (max - min);
		}
	}

	public class TextAsset : Object {
		public string text;
	}

	public class AudioClip : Object {
	}

	/// <summary>
	/// Holds its clip and volume; each clip it plays is printed.
	/// </summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool isPlaying;

		public void Play () {
			// isPlaying stays true until Stop, unlike Unity, where it turns false when a clip that
			// does not loop ends.
			isPlaying = true;
			Debug.Log ("  sound: " + (clip ? clip.name : "(no clip)") + (loop ? " (loop)" : ""));
		}

		public void PlayOneShot (AudioClip clip) {
			Debug.Log ("  sound: " + (clip ? clip.name : "(no clip)"));
		}

		public void Stop () {
			isPlaying = false;
		}
	}

	/// <summary>
	/// Finds Resources/path.* under the program's folder, names matched ignoring case (a TextAsset
	/// for .csv, an AudioClip otherwise), and the prefabs the host has added.
	/// </summary>
	public static class Resources {
		private static Dictionary<string, GameObject> dicPrefabs = new Dictionary<string, GameObject> (StringComparer.OrdinalIgnoreCase);

		public static Object Load (string path) {
			GameObject goPrefab;
			if (dicPrefabs.TryGetValue (path, out goPrefab)) {
				return goPrefab;
			}
			string strDir = Path.Combine (AppContext.BaseDirectory, "Resources", Path.GetDirectoryName (path));
			string strFile = Directory.Exists (strDir) ? Directory.GetFiles (strDir).FirstOrDefault (f => string.Equals (Path.GetFileNameWithoutExtension (f), Path.GetFileName (path), StringComparison.OrdinalIgnoreCase)) : null;
			if (strFile == null) {
				return null;
			}
			if (Path.GetExtension (strFile) == ".csv") {
				return new TextAsset { name = Path.GetFileNameWithoutExtension (strFile), text = File.ReadAllText (strFile) };
			}
			return new AudioClip { name = Path.GetFileNameWithoutExtension (strFile) };
		}

		/// <summary>
		/// Does nothing here; Unity unloads assets that are no longer referenced.
		/// </summary>
		public static void UnloadUnusedAssets () {
		}

		/// <summary>The host's side: a prefab, as Unity's assets would hold it.</summary>
		public static void Add (string path, GameObject gameObject) {
			dicPrefabs[path] = gameObject;
		}

		internal static void clear () {
			dicPrefabs.Clear ();
		}
	}

	public enum ForceMode {
		Impulse
	}

	public class Rigidbody : Component {
		public Vector3 velocity;

		/// <summary>An impulse on a body of mass 1 adds to its velocity.</summary>
		public void AddForce (Vector3 force, ForceMode mode) {
			velocity = velocity + force;
		}
	}

	public class Collision {
		public GameObject gameObject;

		public Collision (GameObject gameObject) {
			this.gameObject = gameObject;
		}
	}

	public class Collider : Behaviour {
	}

	public class BoxCollider : Collider {
	}

	public class ParticleSystem : Component {
		public bool loop;
		public Color startColor;
		public bool isPlaying;

		public void Play () {
			isPlaying = true;
		}
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
		}
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Values are kept only in memory and are emptied by Engine.Reset, while Unity's
		/// PlayerPrefs persist between runs.
		/// </summary>
		internal static Dictionary<string, object> dicPrefs = new Dictionary<string, object> ();

		public static int GetInt (string key, int defaultValue = 0) {
			object value;
			return dicPrefs.TryGetValue (key, out value) ? (int)value : defaultValue;
		}

		public static void SetInt (string key, int value) {
			dicPrefs[key] = value;
		}

		public static string GetString (string key, string defaultValue = "") {
			object value;
			return dicPrefs.TryGetValue (key, out value) ? (string)value : defaultValue;
		}

		public static void SetString (string key, string value) {
			dicPrefs[key] = value;
		}

		public static void DeleteKey (string key) {
			dicPrefs.Remove (key);
		}
	}

	public static class LayerMask {
		// Unity's built-in layers; the project's own layer names are numbered from 8 as they come.
		private static List<string> lstLayers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

		public static int NameToLayer (string layerName) {
			// An unknown name is added here as a new layer, while Unity returns -1 for it.
			if (!lstLayers.Contains (layerName)) {
				lstLayers.Add (layerName);
			}
			return lstLayers.IndexOf (layerName);
		}
	}

	/// <summary>
	/// The host's side of the stand-in: the scene, the simulated clock and the frames.
	/// </summary>
	public static class Engine {
		internal static List<GameObject> lstObjects = new List<GameObject> ();
		internal static List<Coroutine> lstCoroutines = new List<Coroutine> ();
		internal static List<KeyValuePair<double, Object>> lstDelayed = new List<KeyValuePair<double, Object>> ();
		internal static double dNow;
		private const double dEpsilon = 1e-4;

		/// <summary>Seconds since the last Reset.</summary>
		public static float fTime { get { return (float)dNow; } }

		/// <summary>
		/// Runs the frames of the given seconds: Starts, then every coroutine and delayed Destroy as
		/// it falls due, in time order.
		/// </summary>
		public static void Advance (float seconds) {
			double dEnd = dNow + seconds;
			while (true) {
				runStarts ();
				double dNext = lstCoroutines.Select (co => co.dDue).Concat (lstDelayed.Select (kv => kv.Key)).DefaultIfEmpty (double.MaxValue).Min ();
				if (dNext > dEnd + dEpsilon) {
					break;
				}
				dNow = Math.Max (dNow, dNext);
				foreach (KeyValuePair<double, Object> kv in lstDelayed.Where (kv => kv.Key <= dNow + dEpsilon).ToList ()) {
					lstDelayed.Remove (kv);
					destroy (kv.Value);
				}
				foreach (Coroutine co in lstCoroutines.Where (co => co.dDue <= dNow + dEpsilon).ToList ()) {
					if (lstCoroutines.Remove (co)) {
						step (co);
					}
				}
			}
			dNow = Math.Max (dNow, dEnd);
		}

		/// <summary>Empties the scene, the clock, the prefabs and PlayerPrefs.</summary>
		public static void Reset () {
			lstObjects.Clear ();
			lstCoroutines.Clear ();
			lstDelayed.Clear ();
			dNow = 0;
			PlayerPrefs.dicPrefs.Clear ();
			Resources.clear ();
		}

		private static void runStarts () {
			foreach (Component c in lstObjects.Where (go => go.activeInHierarchy).SelectMany (go => go.lstComponents).ToList ()) {
				if (c.bAwoken && !c.bStarted && c && c.gameObject.activeInHierarchy && (!(c is Behaviour) || ((Behaviour)c).enabled)) {
					c.bStarted = true;
					send (c, "Start");
				}
			}
		}

		internal static void step (Coroutine co) {
			if (!co.mb || !co.mb.gameObject.activeInHierarchy || !co.routine.MoveNext ()) {
				return;
			}
			WaitForSeconds wait = co.routine.Current as WaitForSeconds;
			co.dDue = dNow + (wait != null ? wait.fSeconds : 0f);
			if (co.mb && co.mb.gameObject.activeInHierarchy) {
				lstCoroutines.Add (co);
			}
		}

		/// <summary>Runs Awake once for each component now active below the object.</summary>
		internal static void wake (GameObject go) {
			if (!go.activeInHierarchy) {
				return;
			}
			foreach (Component c in go.lstComponents.ToList ()) {
				if (!c.bAwoken && c) {
					c.bAwoken = true;
					send (c, "Awake");
				}
			}
			for (int i = 0; i < go.transform.childCount; i++) {
				wake (go.transform.GetChild (i).gameObject);
			}
		}

		internal static void destroy (Object obj) {
			if (!obj) {
				return;
			}
			GameObject go = obj as GameObject;
			if (go != null) {
				while (go.transform.childCount > 0) {
					Transform trChild = go.transform.GetChild (0);
					destroy (trChild.gameObject);
					trChild.parent = null;
				}
				go.transform.parent = null;
				lstObjects.Remove (go);
				foreach (Component c in go.lstComponents.ToList ()) {
					destroy (c);
				}
			} else {
				Component c = (Component)obj;
				c.gameObject.lstComponents.Remove (c);
				if (c.bAwoken) {
					send (c, "OnDestroy");
				}
			}
			obj.bDestroyed = true;
			lstCoroutines.RemoveAll (co => !co.mb);
		}

		internal static GameObject copy (GameObject goOriginal, Transform trParent) {
			GameObject goCopy = new GameObject (goOriginal.name);
			goCopy.bActiveSelf = goOriginal.bActiveSelf;
			goCopy.tag = goOriginal.tag;
			goCopy.layer = goOriginal.layer;
			goCopy.transform.parent = trParent;
			goCopy.transform.localPosition = goOriginal.transform.localPosition;
			goCopy.transform.localScale = goOriginal.transform.localScale;
			foreach (Component c in goOriginal.lstComponents.Where (c => !(c is Transform))) {
				Component cCopy = (Component)c.copyOf ();
				cCopy.gameObject = goCopy;
				cCopy.bAwoken = cCopy.bStarted = false;
				goCopy.lstComponents.Add (cCopy);
			}
			for (int i = 0; i < goOriginal.transform.childCount; i++) {
				copy (goOriginal.transform.GetChild (i).gameObject, goCopy.transform);
			}
			return goCopy;
		}

		/// <summary>
		/// The method of that name with at most one parameter, on the class or a base class of it,
		/// private ones included; the most derived one wins, as in Unity.
		/// </summary>
		internal static MethodInfo findMethod (Type type, string strName) {
			for (Type t = type; t != null && t != typeof (MonoBehaviour); t = t.BaseType) {
				MethodInfo mi = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault (m => m.Name == strName && m.GetParameters ().Length <= 1);
				if (mi != null) {
					return mi;
				}
			}
			return null;
		}

		internal static object invoke (Component c, MethodInfo mi, object value) {
			try {
				return mi.Invoke (c, mi.GetParameters ().Length == 1 ? new object[] { value } : null);
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture (e.InnerException).Throw ();
				return null;
			}
		}

		private static void send (Component c, string strName) {
			MethodInfo mi = findMethod (c.GetType (), strName);
			if (mi != null) {
				invoke (c, mi, null);
			}
		}
	}
}
