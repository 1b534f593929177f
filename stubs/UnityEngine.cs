// Stand-in for the Unity engine, which can't be had here: a plain console version of the parts of
// its scripting API that the game's scripts call, so that they run. Engine.Frame runs one frame;
// Engine.load builds the scene again when Application.LoadLevel asks for it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float k) { return new Vector3 (a.x * k, a.y * k, a.z * k); }
	}

	public struct Quaternion { public static Quaternion identity; }

	public struct Ray {
		public Vector3 origin, direction;
		public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
		public Vector3 GetPoint (float distance) { return origin + direction * distance; }
	}

	public struct RaycastHit { public Collider collider; }

	public enum CollisionFlags { None = 0, Above = 2, Below = 4 }

	public static class Mathf {
		// The critically damped spring: moves current toward target, keeping velocity between calls.
		public static float SmoothDamp (float current, float target, ref float velocity, float smoothTime) {
			// Unlike Unity's SmoothDamp, this one has no speed limit and no check against passing
			// the target.
			float omega = 2f / Math.Max (0.0001f, smoothTime), x = omega * Time.deltaTime;
			float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x), change = current - target;
			float temp = (velocity + omega * change) * Time.deltaTime;
			velocity = (velocity - omega * temp) * exp;
			return target + (change + temp) * exp;
		}
	}

	public static class Random {
		static System.Random r = new System.Random ();
		public static int Range (int min, int max) { return r.Next (min, max); }
	}

	public static class Time {
		/// <summary>
		/// deltaTime is fixed at a sixtieth of a second, where Unity measures each frame.
		/// </summary>
		public static float deltaTime = 1f / 60, time;
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Values are kept only in memory, unlike Unity, which saves them.
		/// </summary>
		static Dictionary<string, object> d = new Dictionary<string, object> ();
		static T Get<T> (string key, T none) { object v; return d.TryGetValue (key, out v) ? (T)v : none; }
		public static string GetString (string key) { return Get (key, ""); }
		public static int GetInt (string key) { return Get (key, 0); }
		public static float GetFloat (string key) { return Get (key, 0f); }
		public static void SetString (string key, string value) { d [key] = value; }
		public static void SetInt (string key, int value) { d [key] = value; }
		public static void SetFloat (string key, float value) { d [key] = value; }
		public static void DeleteAll () { d.Clear (); }
	}

	public static class Application {
		/// <summary>
		/// The level number is ignored; the next Engine.Frame clears the scene and rebuilds it with
		/// Engine.load.
		/// </summary>
		public static void LoadLevel (int level) { Engine.reload = true; }
		public static void OpenURL (string url) { Debug.Log ("OpenURL " + url); }
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine (message); }
	}

	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class Object {
		public string name;

		/// <summary>
		/// Unlike Unity, children are not copied, rotation is ignored, and the copy's Transform is
		/// returned whatever the original's type.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject g = ((Component)original).gameObject, copy = new GameObject (g.name + "(Clone)");
			copy.tag = g.tag;
			foreach (Component c in g.components.Where (c => !(c is Transform)))
				copy.Add ((Component)c.MemberwiseClone ());
			copy.transform.position = position;
			return copy.transform;
		}

		/// <summary>
		/// Only a GameObject can be destroyed here, and its children stay in the scene; Unity also
		/// destroys components and whole hierarchies.
		/// </summary>
		public static void Destroy (Object obj, float t = 0) {
			Engine.Run (Engine.After (t, () => Engine.scene.Remove ((GameObject)obj)));
		}
	}

	public class GameObject : Object {
		public string tag = "";
		public bool activeSelf = true;
		public List<Component> components = new List<Component> ();
		public Transform transform;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.scene.Add (this);
		}

		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive (bool value) { activeSelf = value; }
		public T AddComponent<T> () where T : Component, new () { return (T)Add (new T ()); }

		internal Component Add (Component c) {
			c.gameObject = this;
			if (c is MonoBehaviour) ((MonoBehaviour)c).started = false;
			components.Add (c);
			return c;
		}

		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }
		public static GameObject Find (string name) { return Engine.scene.Find (g => g.name == name && g.activeInHierarchy); }

		// Calls the method of that name, whatever its access, on every behaviour of this object.
		public void SendMessage (string method, object value = null) {
			foreach (MonoBehaviour m in components.OfType<MonoBehaviour> ().ToList ())
				Engine.Call (m, method, value);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
	}

	public class Transform : Component {
		public Vector3 localPosition, localScale = new Vector3 (1, 1, 1);
		public List<Transform> children = new List<Transform> ();
		Transform p;

		public Transform parent {
			get { return p; }
			set { if (p != null) p.children.Remove (this); p = value; if (p != null) p.children.Add (this); }
		}
		/// <summary>
		/// Positions just add up along the parents; Unity also applies their rotation and scale.
		/// </summary>
		public Vector3 position {
			get { return p == null ? localPosition : p.position + localPosition; }
			set { localPosition = p == null ? value : value - p.position; }
		}
		public List<Transform>.Enumerator GetEnumerator () { return children.GetEnumerator (); }
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour {
		internal bool started;
		public void StartCoroutine (IEnumerator routine) { Engine.Run (routine); }
		public void StartCoroutine (string methodName) { Engine.Run ((IEnumerator)Engine.Call (this, methodName, null)); }
		public void Invoke (string methodName, float time) { Engine.Run (Engine.After (time, () => Engine.Call (this, methodName, null))); }
	}

	// A box around the transform's position.
	public class Collider : Component {
		public bool enabled = true, isTrigger;
		public Vector3 size = new Vector3 (1, 1, 1);

		internal bool Overlaps (Collider o) {
			Vector3 d = transform.position - o.transform.position, s = (size + o.size) * 0.5f;
			return Math.Abs (d.x) < s.x && Math.Abs (d.y) < s.y && Math.Abs (d.z) < s.z;
		}
	}

	public class CharacterController : Collider {
		public bool isGrounded;
		public CollisionFlags collisionFlags;

		// Moves, then stands on or stops under each solid box it overlaps.
		public CollisionFlags Move (Vector3 motion) {
			// Unlike Unity's controller, only the height is corrected, so a box met from the side
			// does not block.
			float y = transform.position.y;
			transform.position += motion;
			isGrounded = false;
			collisionFlags = CollisionFlags.None;
			foreach (Collider c in Engine.Colliders ().Where (c => c != this && !c.isTrigger && c.Overlaps (this))) {
				bool below = y > c.transform.position.y;
				Vector3 p = transform.position;
				p.y = c.transform.position.y + (c.size.y + size.y) * (below ? 0.5f : -0.5f);
				transform.position = p;
				isGrounded |= below;
				collisionFlags |= below ? CollisionFlags.Below : CollisionFlags.Above;
			}
			return collisionFlags;
		}
	}

	public static class Physics {
		// Casts along +z through the boxes; the nearest one is hit.
		public static bool Raycast (Ray ray, out RaycastHit hit) {
			// The ray's direction is ignored.
			Vector3 o = ray.origin;
			hit = new RaycastHit ();
			hit.collider = Engine.Colliders ().Where (c => Math.Abs (o.x - c.transform.position.x) < c.size.x / 2 && Math.Abs (o.y - c.transform.position.y) < c.size.y / 2 && c.transform.position.z + c.size.z / 2 >= o.z)
				.OrderBy (c => c.transform.position.z - c.size.z / 2).FirstOrDefault ();
			return hit.collider != null;
		}
	}

	public class Camera : Behaviour {
		/// <summary>
		/// The point is an offset in world units from the camera, not pixels as in Unity.
		/// </summary>
		public Ray ScreenPointToRay (Vector2 p) { return new Ray (transform.position + new Vector3 (p.x, p.y, 0), new Vector3 (0, 0, 1)); }
	}

	public class AudioClip : Object { }

	public class Sprite : Object { }

	public class SpriteRenderer : Component { public Sprite sprite; }

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public void Play () { Debug.Log ("Play " + clip.name); }
	}

	public class Animator : Behaviour {
		public void SetTrigger (string name) { Debug.Log ("Animator " + name); }
		public void SetFloat (string name, float value) { }
	}

	// The frame loop that the engine runs: Start, Update, coroutines and Invokes, then trigger events.
	public static class Engine {
		public static List<GameObject> scene = new List<GameObject> ();
		public static Action load;
		internal static bool reload;
		static List<Tuple<IEnumerator, float>> routines = new List<Tuple<IEnumerator, float>> ();
		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>> ();

		public static void Frame () {
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour m in Behaviours ().Where (m => !m.started)) {
				m.started = true;
				Call (m, "Start", null);
			}
			foreach (MonoBehaviour m in Behaviours ())
				Call (m, "Update", null);
			foreach (var r in routines.Where (r => r.Item2 <= Time.time).ToList ()) {
				routines.Remove (r);
				Run (r.Item1);
			}
			List<Collider> cs = Colliders ();
			var now = new HashSet<Tuple<Collider, Collider>> ();
			for (int i = 0; i < cs.Count; i++)
				for (int j = i + 1; j < cs.Count; j++)
					if ((cs [i].isTrigger || cs [j].isTrigger) && cs [i].Overlaps (cs [j]))
						now.Add (Tuple.Create (cs [i], cs [j]));
			foreach (var p in now.Where (p => !touching.Contains (p)))
				Touch ("OnTriggerEnter", p);
			// A box that was switched off or deactivated leaves without an event.
			foreach (var p in touching.Where (p => !now.Contains (p) && cs.Contains (p.Item1) && cs.Contains (p.Item2)))
				Touch ("OnTriggerExit", p);
			touching = now;
			if (reload) {
				reload = false;
				scene.Clear ();
				routines.Clear ();
				touching.Clear ();
				load ();
			}
		}

		static void Touch (string message, Tuple<Collider, Collider> p) {
			p.Item1.gameObject.SendMessage (message, p.Item2);
			p.Item2.gameObject.SendMessage (message, p.Item1);
		}

		static IEnumerable<T> Active<T> () {
			return scene.Where (g => g.activeInHierarchy).SelectMany (g => g.components.OfType<T> ());
		}

		static List<MonoBehaviour> Behaviours () { return Active<MonoBehaviour> ().Where (m => m.enabled).ToList (); }
		internal static List<Collider> Colliders () { return Active<Collider> ().Where (c => c.enabled).ToList (); }

		// Runs a coroutine to its next yield, then keeps it until it is due again.
		internal static void Run (IEnumerator routine) {
			if (routine.MoveNext ())
				routines.Add (Tuple.Create (routine, Time.time + (routine.Current is WaitForSeconds ? ((WaitForSeconds)routine.Current).seconds : 0.001f)));
		}

		internal static IEnumerator After (float t, Action a) {
			yield return new WaitForSeconds (t);
			a ();
		}

		internal static object Call (object target, string method, object value) {
			MethodInfo m = target.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return m == null ? null : m.Invoke (target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters ().Length == 0 ? null : new[] { value }, null);
		}
	}
}
