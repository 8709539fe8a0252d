// Stand-in for the Unity engine's object model and player loop (Unity can't run here): objects,
// components, transforms, the lifecycle messages, coroutines, frames of game time, logging and the
// device services the game's scripts call. Player is the console host's handle on the loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string _name = "";
		public virtual string name { get { return _name; } set { _name = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = !a, bn = !b;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && !this; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		/// <summary>
		/// Only GameObjects can be copied here, because a component passed in fails the cast, while
		/// Unity copies a component's GameObject and returns the copied component.
		/// </summary>
		public static Object Instantiate(Object original) { return Player.Clone((GameObject)original); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject go = Player.Clone((GameObject)original);
			go.transform.position = position;
			go.transform.localRotation = rotation;
			return go;
		}
		public static void Destroy(Object obj) { if (obj) Player.destroyQueue.Add(obj); }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool asset;
		bool _active = true;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			// Every GameObject gets a RectTransform here, whereas a new GameObject in Unity gets a
			// plain Transform.
			transform = new RectTransform { gameObject = this };
			components.Add(transform);
			Player.roots.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _active; } }
		public bool activeInHierarchy
		{
			get { return _active && !destroyed && (transform.parent != null ? transform.parent.gameObject.activeInHierarchy : !asset); }
		}

		internal void SetActiveRaw(bool value) { _active = value; }
		public void SetActive(bool value)
		{
			if (_active == value) return;
			_active = value;
			Player.Refresh(this);
		}

		public T GetComponent<T>() { return GetComponents<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Player.Walk(this, go => { if (includeInactive || go.activeInHierarchy) list.AddRange(go.components.Where(c => !c.destroyed).OfType<T>()); });
			return list.ToArray();
		}
		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			Player.Defaults(c);
			components.Add(c);
			Player.Refresh(this);
			return c;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that no active object carries, or that is not defined, gives null here; Unity
			// throws for a tag that is not defined.
			GameObject found = null;
			foreach (var root in Player.roots.ToArray())
				Player.Walk(root, go => { if (found == null && go.tag == tag && go.activeInHierarchy) found = go; });
			return found;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled
		{
			get { return _enabled; }
			set { if (_enabled == value) return; _enabled = value; Player.Refresh(gameObject); }
		}
		public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awake, onEnabled, started;
		internal List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine { owner = this, stack = { routine } };
			coroutines.Add(co);
			co.Step();
			return co;
		}
		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine((IEnumerator)Player.Method(GetType(), methodName).Invoke(this, null));
		}
		public void StopAllCoroutines() { foreach (var co in coroutines.ToArray()) co.Stop(); }
		public static void print(object message) { Debug.Log(message); }

		internal void Sync()
		{
			bool live = gameObject.activeInHierarchy && !destroyed;
			if (live && !awake)
			{
				awake = true;
				Player.Send(this, "Awake");
				live = gameObject.activeInHierarchy && !destroyed;
			}
			bool on = live && enabled;
			if (on && !onEnabled) { onEnabled = true; Player.Send(this, "OnEnable"); }
			else if (!on && onEnabled) { onEnabled = false; Player.Send(this, "OnDisable"); }
			if (!live) StopAllCoroutines();
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent { get { return _parent; } set { SetParent(value); } }
		public Vector3 position
		{
			// Parent offsets are simply added here; Unity also applies each parent's rotation and
			// scale when it turns local positions into world positions.
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 world = position;
			if (_parent != null) _parent.children.Remove(this); else Player.roots.Remove(gameObject);
			_parent = p;
			if (p != null) p.children.Add(this); else Player.roots.Add(gameObject);
			if (worldPositionStays) position = world;
			Player.Refresh(gameObject);
		}

		public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100, 100);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
		public Rect rect { get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); } }
		public Vector2 anchoredPosition
		{
			// anchoredPosition is the same as localPosition here, ignoring the anchors; Unity
			// measures it from the anchor reference point, so the two differ when the anchors are
			// away from the parent's pivot.
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}

	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public class WaitForEndOfFrame : YieldInstruction { }
	public abstract class CustomYieldInstruction
	{
		public abstract bool keepWaiting { get; }
	}
	public class AsyncOperation : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal List<IEnumerator> stack = new List<IEnumerator>();
		internal object waitFor;
		internal float until;
		internal bool done;
		internal Coroutine waiter;

		internal bool Ready(bool endOfFrame)
		{
			if (waitFor is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (waitFor is WaitForSeconds) return Time.time >= until - 1e-4f;
			if (waitFor is Coroutine) return ((Coroutine)waitFor).done;
			if (waitFor is CustomYieldInstruction) return !((CustomYieldInstruction)waitFor).keepWaiting;
			return true;
		}

		internal void Step()
		{
			while (!done)
			{
				IEnumerator top = stack[stack.Count - 1];
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Stop(); return; }
				if (!more)
				{
					stack.RemoveAt(stack.Count - 1);
					if (stack.Count > 0) continue;
					Stop();
					return;
				}
				waitFor = top.Current;
				if (waitFor is IEnumerator) { stack.Add((IEnumerator)waitFor); continue; }
				if (waitFor is WaitForSeconds) until = Time.time + ((WaitForSeconds)waitFor).seconds;
				if (waitFor is Coroutine)
				{
					var inner = (Coroutine)waitFor;
					if (inner.done) continue;
					inner.waiter = this;
				}
				return;
			}
		}

		internal void Stop()
		{
			if (done) return;
			done = true;
			owner.coroutines.Remove(this);
			if (waiter != null && waiter.waitFor == this && !waiter.done) waiter.Step();
		}
	}

	/// <summary>The host's handle on the stand-in player loop: frames of game time, scenes, assets.</summary>
	public static class Player
	{
		public const float FrameTime = 1f / 30f;
		internal static List<GameObject> roots = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static bool loading;
		internal static event Action OnFrame;
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>Takes a built object out of the scene as a prefab: no lifecycle, kept across scenes.</summary>
		public static GameObject Asset(GameObject go)
		{
			go.asset = true;
			roots.Remove(go);
			return go;
		}

		/// <summary>Runs one frame: Start, Update, coroutines, tweens, LateUpdate, end of frame, destroys, scene swap.</summary>
		public static void Frame()
		{
			Time.frameCount++;
			Time.deltaTime = FrameTime;
			Time.time = Time.frameCount * FrameTime;
			Input.NextFrame();
			foreach (var mb in Live()) if (mb.onEnabled && !mb.started && !mb.destroyed) { mb.started = true; Send(mb, "Start"); }
			foreach (var mb in Live()) if (mb.onEnabled && mb.started && !mb.destroyed) Send(mb, "Update");
			Resume(false);
			OnFrame?.Invoke();
			foreach (var mb in Live()) if (mb.onEnabled && mb.started && !mb.destroyed) Send(mb, "LateUpdate");
			Resume(true);
			while (destroyQueue.Count > 0)
			{
				var list = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (var o in list) DestroyNow(o);
			}
			SceneManagement.SceneManager.Swap();
		}

		/// <summary>Runs frames for that much game time.</summary>
		public static void Run(float seconds)
		{
			int n = Mathf.RoundToInt(seconds / FrameTime);
			for (int i = 0; i < n; i++) Frame();
		}

		static void Resume(bool endOfFrame)
		{
			foreach (var mb in Live())
				foreach (var co in mb.coroutines.ToArray())
					if (!co.done && co.Ready(endOfFrame)) co.Step();
		}

		static List<MonoBehaviour> Live()
		{
			var list = new List<MonoBehaviour>();
			foreach (var root in roots.ToArray())
				Walk(root, go => list.AddRange(go.components.OfType<MonoBehaviour>()));
			return list;
		}

		internal static void Walk(GameObject go, Action<GameObject> visit)
		{
			visit(go);
			foreach (var child in go.transform.children.ToArray()) Walk(child.gameObject, visit);
		}

		internal static void Refresh(GameObject go)
		{
			if (loading) return;
			Walk(go, o => { foreach (var mb in o.components.OfType<MonoBehaviour>().ToArray()) mb.Sync(); });
		}

		internal static void RefreshScene()
		{
			foreach (var root in roots.ToArray()) Refresh(root);
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			// Only GameObjects can be destroyed here, because a component given to Destroy fails
			// this cast when the queue is drained, whereas Unity removes just that component.
			var go = (GameObject)o;
			var all = new List<GameObject>();
			Walk(go, all.Add);
			foreach (var g in all)
				foreach (var mb in g.components.OfType<MonoBehaviour>())
				{
					mb.StopAllCoroutines();
					if (mb.onEnabled) { mb.onEnabled = false; Send(mb, "OnDisable"); }
					Send(mb, "OnDestroy");
				}
			foreach (var g in all) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
			if (go.transform._parent != null) go.transform._parent.children.Remove(go.transform); else roots.Remove(go);
		}

		internal static void DestroyScene()
		{
			foreach (var root in roots.ToArray()) DestroyNow(root);
			roots.Clear();
		}

		internal static MethodInfo Method(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			return methods[key] = m;
		}

		internal static void Send(MonoBehaviour mb, string message)
		{
			MethodInfo m = Method(mb.GetType(), message);
			if (m == null) return;
			try
			{
				object r = m.Invoke(mb, null);
				if (r is IEnumerator) mb.StartCoroutine((IEnumerator)r);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}

		/// <summary>Instantiate: copies the tree, components field by field, references inside the tree pointed at the copies.</summary>
		internal static GameObject Clone(GameObject original)
		{
			var map = new Dictionary<Object, Object>();
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy = CloneTree(original, map, pairs);
			foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
			copy.name += "(Clone)";
			Refresh(copy);
			return copy;
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var dst = new GameObject(src.name) { tag = src.tag };
			dst.SetActiveRaw(src.activeSelf);
			map[src] = dst;
			map[src.transform] = dst.transform;
			pairs.Add(new KeyValuePair<Component, Component>(src.transform, dst.transform));
			foreach (var c in src.components.Skip(1))
			{
				var d = (Component)Activator.CreateInstance(c.GetType(), true);
				d.gameObject = dst;
				dst.components.Add(d);
				map[c] = d;
				pairs.Add(new KeyValuePair<Component, Component>(c, d));
			}
			foreach (var child in src.transform.children)
			{
				var cc = CloneTree(child.gameObject, map, pairs);
				roots.Remove(cc);
				cc.transform._parent = dst.transform;
				dst.transform.children.Add(cc.transform);
			}
			return dst;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			bool engine = src.GetType().Assembly == typeof(Object).Assembly;
			for (Type t = src.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (t == typeof(Transform) && (f.Name == "_parent" || f.Name == "children")) continue;
					bool serialized = engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false);
					if (!serialized || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
		}

		/// <summary>A script's serialized fields as a scene holds them: strings empty, lists, arrays and events made.</summary>
		internal static void Defaults(Component c)
		{
			if (c.GetType().Assembly == typeof(Object).Assembly) return;
			for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.GetValue(c) != null || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
					Type ft = f.FieldType;
					if (ft == typeof(string)) f.SetValue(c, "");
					else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) || typeof(Events.UnityEvent).IsAssignableFrom(ft)
						|| ft.IsClass && ft.IsSerializable && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft))
						f.SetValue(c, Activator.CreateInstance(ft));
				}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			if (!ReferenceEquals(o, null)) { Object r; return map.TryGetValue(o, out r) ? r : o; }
			if (v is Events.UnityEvent) return ((Events.UnityEvent)v).Copy(map);
			if (v is Array)
			{
				var a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(CopyValue(a.GetValue(i), map), i);
				return a;
			}
			if (v is IList && v.GetType().IsGenericType)
			{
				var l = (IList)Activator.CreateInstance(v.GetType());
				foreach (var e in (IList)v) l.Add(CopyValue(e, map));
				return l;
			}
			return v;
		}
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static int frameCount;
	}

	public static class Random
	{
		/// <summary>
		/// A fixed seed gives the same numbers on every run, whereas Unity seeds its generator
		/// differently each time the player starts.
		/// </summary>
		static System.Random rng = new System.Random(0);
		public static void InitState(int seed) { rng = new System.Random(seed); }
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		/// <summary>
		/// The float range here never returns max, while Unity's float Random.Range can return it.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		public static void Log(object message) { Write(message, LogType.Log); }
		public static void LogWarning(object message) { Write(message, LogType.Warning); }
		public static void LogException(Exception e) { Write(e.GetType().Name + ": " + e.Message, LogType.Exception, e.StackTrace); }

		static void Write(object message, LogType type, string stack = "")
		{
			string text = message == null ? "Null" : message.ToString();
			Console.WriteLine(type == LogType.Exception ? "Exception: " + text : text);
			Application.Log(text, stack, type);
		}
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		internal static void Log(string text, string stack, LogType type) { logMessageReceived?.Invoke(text, stack, type); }

		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/'); } }
		/// <summary>Setting STANDIN_PERSISTENT (a folder); default: persistent/ beside the program.</summary>
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("STANDIN_PERSISTENT") ?? Path.Combine(dataPath, "persistent");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		/// <summary>No renderer: writes a blank PNG of the screen's size.</summary>
		public static void CaptureScreenshot(string filename)
		{
			var r = Screen.currentResolution;
			File.WriteAllBytes(Path.Combine(persistentDataPath, filename), Png.Blank(r.width, r.height));
		}
	}

	public struct Resolution { public int width; public int height; }

	public static class Screen
	{
		/// <summary>
		/// A fixed 1280 by 720 size here; Unity reports the display's actual resolution.
		/// </summary>
		public static Resolution currentResolution = new Resolution { width = 1280, height = 720 };
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in memory, so they are gone when the program exits, and Save does
		/// nothing; Unity's PlayerPrefs keep them on disk across runs.
		/// </summary>
		static Dictionary<string, string> values = new Dictionary<string, string>();
		public static void SetString(string key, string value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void Save() { }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// The machine name here, which need not be unique, while Unity gives an identifier meant
		/// to be unique to the device.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
	}

	public static class Input
	{
		static bool held, wasHeld;
		static bool down, up;
		public static Vector3 mousePosition;
		/// <summary>The host's finger: pressed or not, and where; the edges show on the next frame.</summary>
		public static void SetMouse(bool pressed, Vector3 position) { held = pressed; mousePosition = position; }
		internal static void NextFrame() { down = held && !wasHeld; up = !held && wasHeld; wasHeld = held; }
		/// <summary>
		/// Only button 0 can be pressed here, and every other button reads as not pressed, unlike
		/// Unity, which also tracks the right and middle buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
	}

	/// <summary>
	/// The required type is ignored here: Unity adds the named component when the script is added,
	/// and this stub adds nothing.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Method)]
	public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
}

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field)]
	public class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}
