// Stand-in for the part of the Unity engine that the game's scripts call, and its player loop
// (Engine), which the host drives frame by frame. It renders nothing: the host prints the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {

	/// <summary>The player loop: the host builds the scene, then calls Frame.</summary>
	public static class Engine {
		internal class _Timer {
			public MonoBehaviour _owner;
			public string _method;
			public IEnumerator _routine;
			public int _frame;
			public float _due;
		}
		internal static List<Component> _components = new List<Component> ();
		internal static List<_Timer> _timers = new List<_Timer> ();
		static int _frame;
		/// <summary>What the stand-ins were asked to do: URLs opened, ads, sounds, activities.</summary>
		public static List<string> _said = new List<string> ();

		/// <summary>A prefab: an asset outside the scene, whose clones live in it.</summary>
		public static GameObject Asset (string name) {
			GameObject g = new GameObject (name);
			g._asset = true;
			return g;
		}

		public static IEnumerable<T> Find<T> () where T : Component {
			return _components.OfType<T> ().Where (c => c.gameObject.activeInHierarchy).ToList ();
		}

		public static void Reset () {
			foreach (Component c in _components.ToList ())
				Object.Destroy (c.gameObject);
			_timers.Clear ();
			_said.Clear ();
			Time.time = 0;
			Input._down = Input._held = Input._up = false;
			Advertisements.Advertisement.isInitialized = false;
		}

		/// <summary>Start for new behaviours, then Update, then due Invokes and coroutines, then OnGUI.</summary>
		public static void Frame (float deltaTime) {
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			_frame++;
			List<MonoBehaviour> live = _components.OfType<MonoBehaviour> ().ToList ();
			foreach (MonoBehaviour b in live)
				if (!b._started && b._Live ()) {
					b._started = true;
					b._Send ("Start");
				}
			foreach (MonoBehaviour b in live)
				if (b._started && b._Live ())
					b._Send ("Update");
			foreach (_Timer t in _timers.ToList ())
				if (_timers.Contains (t) && t._frame < _frame && t._due <= Time.time && !t._owner._destroyed) {
					_timers.Remove (t);
					if (t._method != null)
						t._owner._Send (t._method);
					else if (t._owner.gameObject.activeInHierarchy)
						_Step (t._owner, t._routine);
				}
			GUI._labels.Clear ();
			foreach (MonoBehaviour b in live)
				if (b._Live ())
					b._Send ("OnGUI");
		}

		internal static void _Wait (MonoBehaviour owner, string method, IEnumerator routine, float seconds) {
			_timers.Add (new _Timer { _owner = owner, _method = method, _routine = routine, _frame = _frame, _due = Time.time + seconds });
		}

		internal static void _Step (MonoBehaviour owner, IEnumerator routine) {
			if (routine.MoveNext ()) {
				WaitForSeconds w = routine.Current as WaitForSeconds;
				_Wait (owner, null, routine, w == null ? 0 : w._seconds);
			}
		}
	}

	public class Object {
		string _name;
		internal bool _destroyed;
		public virtual string name { get { return _name; } set { _name = value; } }

		public static implicit operator bool (Object o) {
			return !ReferenceEquals (o, null) && !o._destroyed;
		}
		public static bool operator == (Object a, Object b) {
			return a ? ReferenceEquals (a, b) : !b;
		}
		public static bool operator != (Object a, Object b) {
			return !(a == b);
		}
		public override bool Equals (object o) {
			return base.Equals (o);
		}
		public override int GetHashCode () {
			return base.GetHashCode ();
		}

		/// <summary>
		/// Destruction happens at once in this stub and no OnDestroy is sent, unlike Unity, which
		/// delays it to the end of the frame.
		/// </summary>
		public static void Destroy (Object o) {
			GameObject g = o as GameObject;
			Component c = o as Component;
			if (g) {
				if (g.activeInHierarchy)
					g._Notify (false);
				foreach (Transform t in g.transform._children.ToList ())
					Destroy (t.gameObject);
				foreach (Component k in g._components.ToList ())
					Destroy (k);
				g._destroyed = true;
			} else if (c) {
				c._go._components.Remove (c);
				Engine._components.Remove (c);
				c._destroyed = true;
			}
		}

		/// <summary>Clones a GameObject with its children; references inside it point at the clone.</summary>
		public static Object Instantiate (Object original) {
			// Only a GameObject can be cloned here, since the cast fails for a Component, which
			// Unity's Instantiate also accepts.
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			GameObject g = ((GameObject)original)._Copy (map);
			g.name += "(Clone)";
			foreach (Component c in map.Values.OfType<Component> ())
				for (Type t = c.GetType (); t != typeof (Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						Object v = f.GetValue (c) as Object;
						if (!ReferenceEquals (v, null) && map.ContainsKey (v))
							f.SetValue (c, map[v]);
					}
			if (g.activeInHierarchy)
				g._Notify (true);
			return g;
		}

		public static T FindObjectOfType<T> () where T : Component {
			return Engine.Find<T> ().FirstOrDefault ();
		}
	}

	public class GameObject : Object {
		internal List<Component> _components = new List<Component> ();
		internal bool _active = true;
		internal bool _asset;
		public Transform transform { get; private set; }

		public GameObject () : this ("New Game Object") {
		}
		public GameObject (string name) {
			this.name = name;
			transform = new Transform ();
			_Attach (transform);
		}

		public bool activeSelf { get { return _active; } }
		public bool activeInHierarchy {
			get { return _active && !_asset && !_destroyed && (transform._parent == null || transform._parent.gameObject.activeInHierarchy); }
		}

		public T AddComponent<T> () where T : Component, new() {
			T c = new T ();
			_Attach (c);
			if (activeInHierarchy) {
				c._awoken = true;
				c._Send ("Awake");
				c._Send ("OnEnable");
			}
			return c;
		}

		void _Attach (Component c) {
			c._go = this;
			_components.Add (c);
			Engine._components.Add (c);
		}

		public T GetComponent<T> () where T : class {
			return _components.OfType<T> ().FirstOrDefault ();
		}

		/// <summary>Awake (the first time) and OnEnable, or OnDisable, as the object goes on or off.</summary>
		public void SetActive (bool value) {
			bool was = activeInHierarchy;
			_active = value;
			if (was != activeInHierarchy)
				_Notify (value);
		}

		internal void _Notify (bool on) {
			foreach (Component c in _components.ToList ()) {
				if (on && !c._awoken) {
					c._awoken = true;
					c._Send ("Awake");
				}
				c._Send (on ? "OnEnable" : "OnDisable");
			}
			foreach (Transform t in transform._children.ToList ())
				if (t.gameObject._active)
					t.gameObject._Notify (on);
		}

		internal GameObject _Copy (Dictionary<Object, Object> map) {
			GameObject g = new GameObject (name);
			g._active = _active;
			map[this] = g;
			map[transform] = g.transform;
			g.transform.localPosition = transform.localPosition;
			g.transform.localScale = transform.localScale;
			g.transform.eulerAngles = transform.eulerAngles;
			foreach (Component c in _components)
				if (!(c is Transform)) {
					Component k = c._Clone ();
					k._awoken = k._started = false;
					g._Attach (k);
					map[c] = k;
				}
			foreach (Transform t in transform._children) {
				Transform k = t.gameObject._Copy (map).transform;
				k._parent = g.transform;
				g.transform._children.Add (k);
			}
			return g;
		}
	}

	public class Component : Object {
		internal GameObject _go;
		internal bool _awoken;
		internal bool _started;
		public GameObject gameObject { get { return _go; } }
		public Transform transform { get { return _go.transform; } }
		public override string name { get { return _go.name; } set { _go.name = value; } }

		public T GetComponent<T> () where T : class {
			return _go.GetComponent<T> ();
		}

		internal virtual Component _Clone () {
			return (Component)MemberwiseClone ();
		}

		/// <summary>Calls the component's own method of that name with no parameters, if it has one.</summary>
		internal void _Send (string message) {
			// Only parameterless methods are called and their result is dropped, so an IEnumerator
			// Start does not run as a coroutine, as it would in Unity.
			MethodInfo m = GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			try {
				if (m != null)
					m.Invoke (this, null);
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Throw (e.InnerException);
			}
		}

		internal bool _Live () {
			return !_destroyed && gameObject.activeInHierarchy;
		}
	}

	public class Behaviour : Component {
	}

	public class MonoBehaviour : Behaviour {
		public void Invoke (string methodName, float time) {
			Engine._Wait (this, methodName, null, time);
		}
		public void CancelInvoke () {
			Engine._timers.RemoveAll (t => t._owner == this && t._method != null);
		}
		/// <summary>Runs to the first yield now; the rest by game time, from the next frame on.</summary>
		public void StartCoroutine (IEnumerator routine) {
			// Returns nothing, unlike Unity's Coroutine. Any yield other than WaitForSeconds just
			// waits one frame, so yielding a WWW or another coroutine does not wait for it.
			Engine._Step (this, routine);
		}
	}

	public class WaitForSeconds {
		internal float _seconds;
		public WaitForSeconds (float seconds) {
			_seconds = seconds;
		}
	}

	public class Transform : Component {
		internal Transform _parent;
		internal List<Transform> _children = new List<Transform> ();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		public Vector3 eulerAngles;

		public Vector3 position {
			// Parents' rotation and scale are ignored, unlike Unity, where position applies them.
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}
		/// <summary>Keeps the world position, as the engine does.</summary>
		public Transform parent {
			get { return _parent; }
			set {
				Vector3 p = position;
				if (_parent != null)
					_parent._children.Remove (this);
				_parent = value;
				if (value != null)
					value._children.Add (this);
				position = p;
			}
		}
		public int childCount { get { return _children.Count; } }
		public Transform GetChild (int index) {
			return _children[index];
		}
		/// <summary>
		/// Matches direct children by exact name only, unlike Unity's Find, which also takes a path
		/// with slashes.
		/// </summary>
		public Transform Find (string n) {
			return _children.FirstOrDefault (c => c.name == n);
		}
	}

	public struct Vector2 {
		public float x;
		public float y;
		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;
		public Vector3 (float x, float y, float z = 0) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
		public static Vector3 operator + (Vector3 a, Vector3 b) {
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}
		public static Vector3 operator - (Vector3 a, Vector3 b) {
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}
		public static implicit operator Vector2 (Vector3 v) {
			return new Vector2 (v.x, v.y);
		}
		public static implicit operator Vector3 (Vector2 v) {
			return new Vector3 (v.x, v.y);
		}
		public override string ToString () {
			return string.Format ("({0:0.0}, {1:0.0}, {2:0.0})", x, y, z);
		}
	}

	public struct Rect {
		public float x;
		public float y;
		public float width;
		public float height;
		public Rect (float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;
		public Color (float r, float g, float b, float a = 1f) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
		public static Color red { get { return new Color (1, 0, 0); } }
		public static Color yellow { get { return new Color (1, 0.92f, 0.016f); } }
		public static Color green { get { return new Color (0, 1, 0); } }
		public static Color grey { get { return new Color (0.5f, 0.5f, 0.5f); } }
		public static Color blue { get { return new Color (0, 0, 1); } }
		public static Color cyan { get { return new Color (0, 1, 1); } }
		public static Color white { get { return new Color (1, 1, 1); } }
		public static Color black { get { return new Color (0, 0, 0); } }
		public override string ToString () {
			return string.Format ("RGBA({0:0.00}, {1:0.00}, {2:0.00}, {3:0.00})", r, g, b, a);
		}
	}

	public static class Mathf {
		public static int Min (int a, int b) {
			return a < b ? a : b;
		}
		public static int Max (int a, int b) {
			return a > b ? a : b;
		}
		public static float Clamp (float value, float min, float max) {
			return value < min ? min : value > max ? max : value;
		}
	}

	public static class Random {
		static System.Random _random = new System.Random ();
		/// <summary>An int from min up to, not including, max.</summary>
		public static int Range (int min, int max) {
			return _random.Next (min, max);
		}
	}

	public static class Time {
		public static float deltaTime;
		public static float time;
	}

	public static class Screen {
		/// <summary>
		/// Plain fields the host sets, where Unity's Screen.width and height are read-only.
		/// </summary>
		public static int width = 1920;
		public static int height = 1080;
	}

	/// <summary>The host sets the pointer and the state of the left button for each frame.</summary>
	public static class Input {
		public static Vector3 mousePosition;
		public static bool _down;
		public static bool _held;
		public static bool _up;
		/// <summary>
		/// The button number is ignored, so every button reads as the one the host set.
		/// </summary>
		public static bool GetMouseButtonDown (int button) {
			return _down;
		}
		public static bool GetMouseButton (int button) {
			return _held;
		}
		public static bool GetMouseButtonUp (int button) {
			return _up;
		}
	}

	/// <summary>An orthographic camera: orthographicSize is half the view's height in world units.</summary>
	public class Camera : Behaviour {
		public Rect rect = new Rect (0, 0, 1, 1);
		public float orthographicSize = 5;
		/// <summary>
		/// The first active Camera here; Unity's main is the first enabled camera tagged
		/// MainCamera, and no tag is checked in this stub.
		/// </summary>
		public static Camera main { get { return Engine.Find<Camera> ().FirstOrDefault (); } }

		float _unit { get { return rect.height * Screen.height / (2 * orthographicSize); } }
		Vector3 _centre { get { return new Vector3 ((rect.x + rect.width / 2) * Screen.width, (rect.y + rect.height / 2) * Screen.height); } }

		public Vector3 ScreenToWorldPoint (Vector3 p) {
			Vector3 d = p - _centre;
			return new Vector3 (transform.position.x + d.x / _unit, transform.position.y + d.y / _unit, transform.position.z + p.z);
		}
		public Vector3 WorldToScreenPoint (Vector3 p) {
			return new Vector3 ((p.x - transform.position.x) * _unit, (p.y - transform.position.y) * _unit) + _centre;
		}
	}

	public class Collider2D : Behaviour {
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2 (1, 1);
		/// <summary>
		/// Ignores the object's scale and any collider offset, both of which Unity applies.
		/// </summary>
		internal bool _Contains (Vector2 p) {
			Vector3 c = transform.position;
			return _Live () && Math.Abs (p.x - c.x) <= size.x / 2 && Math.Abs (p.y - c.y) <= size.y / 2;
		}
	}

	/// <summary>Hits only the BoxCollider2D of active objects, the first made first.</summary>
	public static class Physics2D {
		public static Collider2D OverlapPoint (Vector2 point) {
			return Engine._components.OfType<BoxCollider2D> ().FirstOrDefault (c => c._Contains (point));
		}
		public static int OverlapPointNonAlloc (Vector2 point, Collider2D[] results) {
			int n = 0;
			foreach (BoxCollider2D c in Engine._components.OfType<BoxCollider2D> ().ToList ())
				if (n < results.Length && c._Contains (point))
					results[n++] = c;
			return n;
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material;
	}

	public class MeshRenderer : Renderer {
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
	}

	public class LineRenderer : Renderer {
		public bool useWorldSpace;
		public Vector3[] _positions = new Vector3[0];
		public void SetVertexCount (int count) {
			Array.Resize (ref _positions, count);
		}
		public void SetPosition (int index, Vector3 position) {
			_positions[index] = position;
		}
		/// <summary>
		/// Does nothing here, unlike Unity, which sets the line's widths.
		/// </summary>
		public void SetWidth (float start, float end) {
		}
	}

	public class Material : Object {
	}

	public enum TextureFormat { DXT1 }

	public class Texture2D : Object {
		public int width;
		public int height;
		/// <summary>The image file's bytes; empty until an image is loaded.</summary>
		public byte[] _data = new byte[0];
		/// <summary>
		/// The format and mipChain arguments are ignored.
		/// </summary>
		public Texture2D (int width, int height, TextureFormat format, bool mipChain) {
			this.width = width;
			this.height = height;
		}
	}

	public class Sprite : Object {
		public Texture2D texture;
		/// <summary>
		/// Only the texture is kept; rect, pivot and pixelsPerUnit are ignored.
		/// </summary>
		public static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) {
			return new Sprite { texture = texture };
		}
	}

	public class Animator : Behaviour {
		Dictionary<string, int> _ints = new Dictionary<string, int> ();
		internal override Component _Clone () {
			Animator a = (Animator)base._Clone ();
			a._ints = new Dictionary<string, int> (_ints);
			return a;
		}
		public void SetInteger (string name, int value) {
			_ints[name] = value;
		}
		public int GetInteger (string name) {
			int v;
			return _ints.TryGetValue (name, out v) ? v : 0;
		}
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public void PlayOneShot (AudioClip clip) {
			// Records the clip's name in Engine._said instead of playing it.
			Engine._said.Add ("sound: " + clip.name);
		}
	}

	public enum TextAnchor { MiddleCenter }

	public class GUIStyleState {
		public Color textColor;
	}

	public class GUIStyle {
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState ();
	}

	public static class GUI {
		/// <summary>The labels drawn in the last frame.</summary>
		public static List<string> _labels = new List<string> ();
		/// <summary>
		/// Position and style are ignored; only the text is kept.
		/// </summary>
		public static void Label (Rect position, string text, GUIStyle style) {
			_labels.Add (text);
		}
	}

	public static class Debug {
		public static void Log (object message) {
			Console.Error.WriteLine (message);
		}
		public static void LogError (object message) {
			Console.Error.WriteLine (message);
		}
	}

	public static class Application {
		public static void OpenURL (string url) {
			Engine._said.Add ("URL opened: " + url);
		}
	}

	public static class Social {
		public static void ShowLeaderboardUI () {
			Engine._said.Add ("leaderboard shown");
		}
	}

	/// <summary>Kept in memory, and in the file that PLAYERPREFS_FILE names, if any, one key=value a line.</summary>
	public static class PlayerPrefs {
		static Dictionary<string, string> _keys;
		static string _file { get { return Environment.GetEnvironmentVariable ("PLAYERPREFS_FILE"); } }
		static Dictionary<string, string> _Keys {
			get {
				if (_keys == null) {
					_keys = new Dictionary<string, string> ();
					if (_file != null && File.Exists (_file))
						foreach (string l in File.ReadAllLines (_file))
							_keys[l.Substring (0, l.IndexOf ('='))] = l.Substring (l.IndexOf ('=') + 1);
				}
				return _keys;
			}
		}
		static void _Write () {
			if (_file != null)
				File.WriteAllLines (_file, _keys.Select (k => k.Key + "=" + k.Value));
		}
		public static int GetInt (string key) {
			int v;
			return int.TryParse (GetString (key), out v) ? v : 0;
		}
		public static string GetString (string key) {
			string v;
			return _Keys.TryGetValue (key, out v) ? v : "";
		}
		public static void SetInt (string key, int value) {
			SetString (key, value.ToString ());
		}
		public static void SetString (string key, string value) {
			_Keys[key] = value;
			// Written to the file on every change here, unlike Unity, which writes on Save or on
			// quitting.
			_Write ();
		}
		public static void DeleteAll () {
			_Keys.Clear ();
			_Write ();
		}
	}

	/// <summary>No network: https://HOST/PATH is read from WWW_FOLDER/HOST/PATH (default stubs/www).</summary>
	public class WWW {
		public string text = "";
		public string error;
		byte[] _bytes = new byte[0];
		/// <summary>
		/// The file is read at once, so the result is complete when the constructor returns, unlike
		/// Unity's WWW, which downloads over time.
		/// </summary>
		public WWW (string url) {
			string path = Path.Combine (Environment.GetEnvironmentVariable ("WWW_FOLDER") ?? "stubs/www", url.Substring (url.IndexOf ("://") + 3));
			if (File.Exists (path)) {
				_bytes = File.ReadAllBytes (path);
				text = System.Text.Encoding.UTF8.GetString (_bytes);
			} else {
				error = "Cannot connect to destination host: " + url;
			}
		}
		public void LoadImageIntoTexture (Texture2D texture) {
			texture._data = _bytes;
		}
	}

	/// <summary>The phone: PHONE_PACKAGES lists the installed packages, comma-separated; another
	/// package has no launch intent (null), and starting null throws.</summary>
	public class AndroidJavaObject : IDisposable {
		internal string _class;
		public AndroidJavaObject (string className) {
			_class = className;
		}
		public void Dispose () {
		}
		public T GetStatic<T> (string fieldName) {
			// Any field name gives a new activity object.
			return (T)(object)new AndroidJavaObject ("android.app.Activity");
		}
		public T Call<T> (string methodName, params object[] args) {
			// Every call other than getPackageManager is taken as a launch-intent lookup for the
			// package named in its first argument.
			if (methodName == "getPackageManager")
				return (T)(object)new AndroidJavaObject ("android.content.pm.PackageManager");
			if (!(Environment.GetEnvironmentVariable ("PHONE_PACKAGES") ?? "").Split (',').Contains ((string)args[0]))
				return default (T);
			return (T)(object)new AndroidJavaObject ("launch " + args[0]);
		}
		public void Call (string methodName, params object[] args) {
			// Records the method and the class of its first argument instead of calling into Java.
			Engine._said.Add (methodName + ": " + ((AndroidJavaObject)args[0])._class);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass (string className) : base (className) {
		}
	}
}
