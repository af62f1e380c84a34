// A plain stand-in for the Unity engine (namespaces UnityEngine and UnityEngine.UI), which can't run
// here: the members that the game's scripts call, and the host's part (Host) that builds nothing
// itself but steps the frames of a scene that the example or a test has built in code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using LitJson;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// Copies a GameObject with its children and components.
		public static Object Instantiate(Object original)
		{
			// Only a GameObject can be copied here, and the copy keeps the source's name; Unity
			// also copies a component and appends (Clone) to the name.
			return Clone((GameObject)original, null);
		}

		static GameObject Clone(GameObject source, Transform parent)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.SetActive(source.activeSelf);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components) {
				if (c is Transform) continue;
				// A shallow copy: fields pointing at objects inside the source still point at
				// them, whereas Unity redirects such references to the new objects.
				Component k = (Component)c.MemberwiseClone();
				k.gameObject = copy;
				// A clone's scripts, like those from AddComponent, get Awake only at the host's
				// next frame; Unity runs Awake during the call when the object is active.
				if (k is MonoBehaviour) ((MonoBehaviour)k).awoken = ((MonoBehaviour)k).started = false;
				copy.components.Add(k);
			}
			foreach (Transform child in source.transform.children.ToArray()) Clone(child.gameObject, copy.transform);
			if (parent != null) copy.transform.SetParent(parent);
			return copy;
		}

		/// <summary>
		/// Destruction is immediate: the object equals null and is out of the scene straight after
		/// the call, while Unity delays it until after the current Update loop.
		/// </summary>
		public static void Destroy(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go == null) {
				Component c = (Component)obj;
				c.gameObject.components.Remove(c);
				c.destroyed = true;
				return;
			}
			// Marked first, so that leaving its parent doesn't make it a root again.
			MarkDestroyed(go);
			go.transform.SetParent(null);
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
		}

		// As in Unity, a destroyed object equals null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			return aNull && bNull || ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		bool active = true;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Host.roots.Add(transform);
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) { active = value; }

		public T GetComponent<T>()
		{
			foreach (Component c in components) if (c is T) return (T)(object)c;
			return default(T);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		// Finds an active object by name, as Unity does.
		public static GameObject Find(string name)
		{
			// Only names are compared, unlike Unity, which follows a name containing a slash as a
			// path through the hierarchy.
			foreach (GameObject go in Host.ActiveObjects()) if (go.name == name) return go;
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that is not defined gives null here, unlike Unity, which throws.
			foreach (GameObject go in Host.ActiveObjects()) if (go.tag == tag) return go;
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		// Like Unity, only active objects are searched, the component's own first.
		public T GetComponentInChildren<T>()
		{
			T[] found = GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			Collect(transform, found);
			return found.ToArray();
		}

		static void Collect<T>(Transform t, List<T> found)
		{
			if (!t.gameObject.activeInHierarchy) return;
			foreach (Component c in t.gameObject.components) if (c is T) found.Add((T)(object)c);
			foreach (Transform child in t.children) Collect(child, found);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public void StartCoroutine(IEnumerator routine)
		{
			Host.Routine r = new Host.Routine { owner = this, body = routine };
			if (r.Next()) Host.routines.Add(r);
		}

		public void Invoke(string methodName, float time)
		{
			Host.invokes.Add(new Host.Routine { owner = this, method = methodName, wait = time });
		}

		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Transform parent { get { return parentTransform; } }
		public int childCount { get { return children.Count; } }

		public Transform root {
			get { return parentTransform == null ? this : parentTransform.root; }
		}

		public Transform GetChild(int index) { return children[index]; }

		public Transform FindChild(string name)
		{
			foreach (Transform child in children) if (child.gameObject.name == name) return child;
			return null;
		}

		/// <summary>
		/// The local position is left unchanged; Unity's SetParent by default changes it so that
		/// the world position stays the same.
		/// </summary>
		public void SetParent(Transform newParent)
		{
			if (parentTransform != null) parentTransform.children.Remove(this);
			else Host.roots.Remove(this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
			else if (!destroyed) Host.roots.Add(this);
		}

		public void SetSiblingIndex(int index)
		{
			List<Transform> list = parentTransform != null ? parentTransform.children : Host.roots;
			list.Remove(this);
			list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
		}

		public void DetachChildren()
		{
			foreach (Transform child in children.ToArray()) child.SetParent(null);
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y) : this(x, y, 0f) { }
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b) : this(r, g, b, 1f) { }
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public class Sprite : Object { }

	public class HideInInspector : Attribute { }

	public class Animator : Behaviour
	{
		// There is no animation here: a trigger only names a state of the scene's art.
		public void SetTrigger(string name) { }
	}

	public class TrailRenderer : Behaviour { }

	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Mathf
	{
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
		public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
		public static int Min(int a, int b) { return Math.Min(a, b); }
		public static int Max(int a, int b) { return Math.Max(a, b); }
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		// max is exclusive, as in Unity.
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	// Kept in memory; with FilePath set they are read from that file, and Save writes them to it.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();
		static string filePath;

		public static string FilePath {
			get { return filePath; }
			set {
				filePath = value;
				values.Clear();
				if (filePath == null || !File.Exists(filePath)) return;
				JsonData saved = JsonMapper.ToObject(File.ReadAllText(filePath));
				foreach (string key in saved.Keys)
					values[key] = saved[key].IsInt ? (object)(int)saved[key] : (string)saved[key];
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			object v;
			return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static void SetInt(string key, int value) { values[key] = value; }

		public static string GetString(string key, string defaultValue = "")
		{
			object v;
			return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void SetString(string key, string value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); }

		public static void Save()
		{
			if (filePath == null) return;
			JsonData saved = new JsonData();
			saved.SetJsonType(JsonType.Object);
			foreach (KeyValuePair<string, object> kv in values)
				saved[kv.Key] = kv.Value is int ? new JsonData((int)kv.Value) : new JsonData((string)kv.Value);
			File.WriteAllText(filePath, saved.ToJson());
		}
	}

	public static class Application
	{
		// The host loads the scene asked for after the frame.
		public static void LoadLevel(string name) { Host.levelRequested = name; }
		/// <summary>
		/// Only a flag for the host is set; a built Unity player would shut down.
		/// </summary>
		public static void Quit() { Host.quitRequested = true; }
	}

	public static class Resources
	{
		// There is no art here: a sprite is a blank placeholder with that name.
		public static T Load<T>(string path) where T : Object
		{
			return typeof(T) == typeof(Sprite) ? (T)(Object)new Sprite { name = path } : null;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public enum KeyCode
	{
		Return, KeypadEnter, JoystickButton0, Escape, Menu,
		LeftArrow, RightArrow, UpArrow, DownArrow,
		Alpha1, Alpha2, Alpha3, Alpha4, Alpha5,
		Keypad1, Keypad2, Keypad3, Keypad4, Keypad5,
	}

	public static class Input
	{
		internal static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), held = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
	}

	// The host's part: steps the frames of the scene built in code, as Unity's player loop would.
	public static class Host
	{
		internal static List<Transform> roots = new List<Transform>();
		internal static List<Routine> routines = new List<Routine>(), invokes = new List<Routine>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		// Unscaled length of a frame, in seconds.
		public static float frameTime = 1f / 30f;
		public static string levelRequested;
		public static bool quitRequested;
		static int frameCount;

		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public string method;
			public float wait;
			public int frame = Host.frameCount;

			public bool Next()
			{
				if (!body.MoveNext()) return false;
				WaitForSeconds w = body.Current as WaitForSeconds;
				// Any value but WaitForSeconds waits one frame, unlike Unity, where
				// WaitForEndOfFrame for one resumes later in the same frame.
				wait = w != null ? w.seconds : 0f;
				return true;
			}
		}

		// Every object of the scene, depth first, active or not.
		public static List<GameObject> AllObjects()
		{
			List<GameObject> all = new List<GameObject>();
			foreach (Transform root in roots.ToArray()) Walk(root, all);
			return all;
		}

		static void Walk(Transform t, List<GameObject> all)
		{
			all.Add(t.gameObject);
			foreach (Transform child in t.children) Walk(child, all);
		}

		internal static List<GameObject> ActiveObjects()
		{
			return AllObjects().FindAll(go => go.activeInHierarchy);
		}

		// Destroys the scene, with its coroutines, Invokes, tweens and keys, before the next is built.
		public static void Clear()
		{
			foreach (Transform root in roots.ToArray()) Object.Destroy(root.gameObject);
			routines.Clear();
			invokes.Clear();
			DG.Tweening.Tweener.running.Clear();
			Input.held.Clear();
			levelRequested = null;
		}

		// One frame: Awake and Start once, then Update, on each active, enabled MonoBehaviour;
		// then coroutines, Invokes and tweens, by the frame's time times Time.timeScale.
		public static void Frame(KeyCode[] down = null, KeyCode[] up = null)
		{
			Input.down = new HashSet<KeyCode>(down ?? new KeyCode[0]);
			Input.up = new HashSet<KeyCode>(up ?? new KeyCode[0]);
			Input.held.UnionWith(Input.down);
			Input.held.ExceptWith(Input.up);
			Time.deltaTime = frameTime * Time.timeScale;
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject go in ActiveObjects())
				foreach (Component c in go.components) if (c is MonoBehaviour) live.Add((MonoBehaviour)c);
			// The loop itself sends no other message, such as OnEnable, LateUpdate or OnDestroy,
			// unlike Unity's.
			foreach (MonoBehaviour mb in live) if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
			foreach (MonoBehaviour mb in live)
				if (Runs(mb) && !mb.started) { mb.started = true; Call(mb, "Start"); }
			foreach (MonoBehaviour mb in live) if (Runs(mb)) Call(mb, "Update");
			foreach (Routine r in routines.ToArray()) {
				if (r.frame == frameCount) continue;
				r.wait -= Time.deltaTime;
				if (r.owner.destroyed) routines.Remove(r);
				else if (r.wait <= 0f && !r.Next()) routines.Remove(r);
			}
			foreach (Routine r in invokes.ToArray()) {
				if (r.frame == frameCount) continue;
				r.wait -= Time.deltaTime;
				if (r.wait > 0f) continue;
				invokes.Remove(r);
				if (!r.owner.destroyed) Call(r.owner, r.method);
			}
			DG.Tweening.Tweener.UpdateAll(Time.deltaTime);
			Input.down.Clear();
			Input.up.Clear();
			frameCount++;
		}

		static bool Runs(MonoBehaviour mb)
		{
			return mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy;
		}

		// Finds the method as Unity does: private ones too, and those that a base class declares.
		static void Call(MonoBehaviour mb, string name)
		{
			string key = mb.GetType().FullName + "." + name;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m)) {
				for (Type t = mb.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				methods[key] = m;
			}
			try {
				// A Start returning IEnumerator runs none of its body, since the enumerator is
				// dropped; Unity runs it as a coroutine.
				if (m != null) m.Invoke(mb, null);
			} catch (TargetInvocationException e) {
				// An exception ends the frame and reaches the caller with its own stack trace,
				// where Unity logs it and carries on.
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = new Color(1f, 1f, 1f);
		public float fillAmount = 1f;

		// Sizes come from the art, and there is none here.
		public void SetNativeSize() { }
	}
}
