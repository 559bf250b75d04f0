// Stand-in for the Unity engine (UnityEngine), which can't run here. Not the engine: only the
// members that the game's scripts call, and a frame step and scene list (Engine) for the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.SceneManagement { }

namespace UnityEngine {

	/// <summary>The host's side: frames, scene loads, and lines for what a player sees or hears.</summary>
	public static class Engine {
		/// <summary>Lays out the scene of the given name; the host sets it.</summary>
		public static Action<string> layout;
		public static bool quit;
		static List<Routine> routines = new List<Routine> ();
		static int frame;

		public static IReadOnlyList<GameObject> objects { get { return GameObject.scene; } }

		public static void Print (string line) {
			Console.WriteLine (line);
		}

		/// <summary>Runs an action as Unity runs a click, an Update or a coroutine: an exception is printed and the game goes on.</summary>
		public static void Guard (string where, Action action) {
			try {
				action ();
			} catch (Exception e) {
				if (e is TargetInvocationException && e.InnerException != null)
					e = e.InnerException;
				Print ("exception in " + where + ": " + e.GetType ().Name + ": " + e.Message);
			}
		}

		/// <summary>One frame: Awake, Start and Update of the scripts on active objects, then the coroutines.</summary>
		public static void Frame (float seconds) {
			frame++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			List<MonoBehaviour> scripts = new List<MonoBehaviour> ();
			foreach (GameObject o in GameObject.scene.ToArray ())
				if (o.activeInHierarchy)
					scripts.AddRange (o.GetComponents<MonoBehaviour> ());
			// Awake runs only here, in the first frame after the object exists and is active, and
			// AddComponent never calls it; Unity calls Awake as the object is loaded or added,
			// before any frame.
			foreach (MonoBehaviour s in scripts)
				if (!s.awoken && s.gameObject.activeInHierarchy) {
					s.awoken = true;
					Call (s, "Awake");
				}
			foreach (MonoBehaviour s in scripts)
				if (!s.started && s.enabled && s.gameObject.activeInHierarchy) {
					s.started = true;
					Call (s, "Start");
				}
			foreach (MonoBehaviour s in scripts)
				if (s.started && s.enabled && s.gameObject.activeInHierarchy)
					Call (s, "Update");
			foreach (Routine r in routines.ToArray ())
				if (!r.done && r.frame < frame && Time.time >= r.until)
					Resume (r);
			routines.RemoveAll (r => r.done);
			Input.before = Input.held;
		}

		static void Call (MonoBehaviour script, string method) {
			MethodInfo m = script.GetType ().GetMethod (method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
			if (m != null)
				Guard (script.GetType ().Name + "." + method, () => m.Invoke (script, null));
		}

		internal static void Run (MonoBehaviour owner, IEnumerator body) {
			Routine r = new Routine { name = owner.GetType ().Name, body = body };
			routines.Add (r);
			Resume (r);
		}

		/// <summary>Runs the coroutine to its next yield; WaitForSeconds counts scaled time, anything else waits a frame.</summary>
		static void Resume (Routine r) {
			bool more = false;
			Guard (r.name + " coroutine", () => more = r.body.MoveNext ());
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.done |= !more;
			r.frame = frame;
			r.until = Time.time + (wait == null ? 0 : wait.seconds);
		}

		/// <summary>
		/// Unlike Unity, where a scene load completes in a later frame, the old objects are
		/// dropped, all coroutines end and the new scene is laid out within this call.
		/// </summary>
		internal static void Load (string name) {
			foreach (GameObject o in GameObject.scene)
				o.destroyed = true;
			GameObject.scene = new List<GameObject> ();
			foreach (Routine r in routines)
				r.done = true;
			routines.Clear ();
			Application.loadedLevelName = name;
			Print ("scene " + name + " loaded");
			if (layout != null)
				layout (name);
		}

		class Routine {
			public string name;
			public IEnumerator body;
			public bool done;
			public int frame;
			public float until;
		}
	}

	public class Object {
		string objectName = "";
		public virtual string name { get { return objectName; } set { objectName = value; } }

		/// <summary>Copies the object with its children and its scripts' field values, at the given place.</summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			// Unlike Unity, this takes only a component (a GameObject throws InvalidCastException)
			// and copies script fields shallowly, so references to objects inside the copied
			// hierarchy still point at the original's, where Unity remaps them to the copies.
			Transform copy = ((Component)original).gameObject.Copy (null).transform;
			copy.position = position;
			copy.rotation = rotation;
			return copy;
		}

		public static T FindObjectOfType<T> () where T : Object {
			foreach (GameObject o in GameObject.scene) {
				T found = o.activeInHierarchy ? o.GetComponent<T> () : null;
				if (found != null)
					return found;
			}
			return null;
		}
	}

	public class GameObject : Object {
		internal static List<GameObject> scene = new List<GameObject> ();
		List<Component> components = new List<Component> ();
		internal bool destroyed;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; }
		public Transform transform { get; private set; }

		public GameObject (string name) {
			this.name = name;
			activeSelf = true;
			transform = AddComponent<Transform> ();
			scene.Add (this);
		}

		public bool activeInHierarchy {
			get { return !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Only the flag changes; Unity also calls OnEnable or OnDisable on the scripts.
		/// </summary>
		public void SetActive (bool value) {
			activeSelf = value;
		}

		public T AddComponent<T> () where T : Component, new() {
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () where T : class {
			foreach (Component c in components)
				if (c is T found)
					return found;
			return null;
		}

		public T[] GetComponents<T> () where T : class {
			List<T> found = new List<T> ();
			foreach (Component c in components)
				if (c is T t)
					found.Add (t);
			return found.ToArray ();
		}

		/// <summary>Finds an active object by name, or null.</summary>
		public static GameObject Find (string name) {
			return scene.Find (o => o.name == name && o.activeInHierarchy);
		}

		/// <summary>
		/// A tag that no active object has, or that was never defined, gives null; Unity throws for
		/// an undefined tag.
		/// </summary>
		public static GameObject FindGameObjectWithTag (string tag) {
			return scene.Find (o => o.tag == tag && o.activeInHierarchy);
		}

		internal GameObject Copy (Transform parent) {
			GameObject copy = new GameObject (name) { tag = tag, activeSelf = activeSelf };
			copy.components.Clear ();
			foreach (Component c in components)
				copy.components.Add (c.Copy (copy));
			copy.transform = copy.GetComponent<Transform> ();
			copy.transform.SetParent (parent);
			foreach (Transform child in transform.children)
				child.gameObject.Copy (copy.transform).transform.position = child.position;
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T> () where T : class {
			return gameObject.GetComponent<T> ();
		}

		internal virtual Component Copy (GameObject owner) {
			Component copy = (Component)MemberwiseClone ();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		/// <summary>
		/// Returns nothing here; Unity returns a Coroutine that StopCoroutine can take.
		/// </summary>
		public void StartCoroutine (IEnumerator routine) {
			Engine.Run (this, routine);
		}

		public void StartCoroutine (string methodName) {
			MethodInfo m = GetType ().GetMethod (methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			StartCoroutine ((IEnumerator)m.Invoke (this, null));
		}

		internal override Component Copy (GameObject owner) {
			MonoBehaviour copy = (MonoBehaviour)base.Copy (owner);
			copy.awoken = copy.started = false;
			return copy;
		}
	}

	/// <summary>A child's position follows its parent's; rotation is the object's own.</summary>
	public class Transform : Component {
		internal List<Transform> children = new List<Transform> ();
		Vector3 localPosition;
		public Quaternion rotation;
		public Transform parent { get; private set; }

		public Vector3 position {
			// The parent's rotation and scale are ignored, unlike Unity, where a child's world
			// position turns with its parent.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Vector3 forward {
			get {
				double pitch = rotation.eulerAngles.x * Math.PI / 180, yaw = rotation.eulerAngles.y * Math.PI / 180;
				return new Vector3 ((float)(Math.Sin (yaw) * Math.Cos (pitch)), (float)-Math.Sin (pitch), (float)(Math.Cos (yaw) * Math.Cos (pitch)));
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform root { get { return parent == null ? this : parent.root; } }

		public Transform GetChild (int index) {
			return children[index];
		}

		/// <summary>Moves the object under another parent, keeping where it stands.</summary>
		public void SetParent (Transform newParent) {
			Vector3 world = position;
			if (parent != null)
				parent.children.Remove (this);
			parent = newParent;
			if (parent != null)
				parent.children.Add (this);
			position = world;
		}

		internal override Component Copy (GameObject owner) {
			Transform copy = (Transform)base.Copy (owner);
			copy.children = new List<Transform> ();
			copy.parent = null;
			return copy;
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y + z * z); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }

		public static float Distance (Vector3 a, Vector3 b) {
			return (a - b).magnitude;
		}

		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta) {
			float distance = Distance (current, target);
			return distance <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / distance);
		}
	}

	/// <summary>A rotation kept as its Euler angles in degrees.</summary>
	public struct Quaternion {
		public Vector3 eulerAngles;

		public static Quaternion Euler (float x, float y, float z) {
			return new Quaternion { eulerAngles = new Vector3 (x, y, z) };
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
	}

	public class HideInInspector : Attribute { }

	public class Material : Object { }

	public class AudioClip : Object { }

	/// <summary>Kept in memory; a missing key reads 0 or "".</summary>
	public static class PlayerPrefs {
		static SortedDictionary<string, object> values = new SortedDictionary<string, object> (StringComparer.Ordinal);

		public static IEnumerable<KeyValuePair<string, object>> all { get { return values; } }

		public static int GetInt (string key) {
			return values.TryGetValue (key, out object v) && v is int i ? i : 0;
		}

		public static void SetInt (string key, int value) {
			values[key] = value;
		}

		public static string GetString (string key) {
			return values.TryGetValue (key, out object v) && v is string s ? s : "";
		}

		public static void SetString (string key, string value) {
			values[key] = value;
		}

		public static void DeleteAll () {
			values.Clear ();
		}
	}

	public static class Time {
		public static float time;
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public static class Application {
		public static string loadedLevelName = "";

		public static void LoadLevel (string name) {
			Engine.Load (name);
		}

		public static void OpenURL (string url) {
			Engine.Print ("open URL " + url);
		}

		public static void Quit () {
			Engine.Print ("quit");
			Engine.quit = true;
		}
	}

	public static class Screen {
		public static int sleepTimeout;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public enum KeyCode { None, Escape }

	public static class Input {
		/// <summary>The key the host holds down, if any.</summary>
		public static KeyCode held;

		/// <summary>The key held on the frame before; the engine sets it at the end of each frame.</summary>
		internal static KeyCode before;

		public static bool GetKey (KeyCode key) {
			return key == held;
		}

		public static bool GetKeyDown (KeyCode key) {
			return key == held && key != before;
		}
	}

	public static class AudioListener {
		public static bool pause;
		public static float volume = 1;
	}

	public class AudioSource : Behaviour {
		public bool isPlaying;

		public void Play () {
			isPlaying = true;
		}

		public void Stop () {
			isPlaying = false;
		}

		public void PlayOneShot (AudioClip clip) {
			Engine.Print ("sound " + clip.name);
		}
	}

	public class ParticleSystem : Component {
		public bool isPlaying;

		public void Play (bool withChildren) {
			isPlaying = true;
		}

		public void Stop (bool withChildren) {
			isPlaying = false;
		}
	}

	/// <summary>Keeps the name of the clip last played.</summary>
	public class Animation : Behaviour {
		string clip;

		public bool Play (string animation) {
			clip = animation;
			return true;
		}

		public bool IsPlaying (string name) {
			return clip == name;
		}
	}

	/// <summary>Keeps the velocity it is given; no physics.</summary>
	public class Rigidbody : Component {
		public bool isKinematic;
		public Vector3 velocity;
	}

	public static class Random {
		static System.Random generator = new System.Random ();

		public static int Range (int min, int max) {
			return generator.Next (min, max);
		}
	}
}

namespace UnityEngine.UI {

	public class Text : Behaviour {
		public string text = "";
		public Color32 color;
	}

	public class Button : Behaviour {
		public bool interactable = true;
	}
}
