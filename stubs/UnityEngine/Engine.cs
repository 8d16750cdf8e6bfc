// Stand-in for the Unity engine (not rebuilt): the frame loop at a fixed simulated step, the
// life-cycle calls in Unity's order, coroutines, Invoke, destruction and scene loading.
// A host registers what each scene's root objects are, loads one and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool finished;
		internal object wait;
		internal float waitUntil;
		internal int steppedFrame = -1;
	}

	/// <summary>The host's side of the engine: scenes, frames and a reset for tests.</summary>
	public static class Engine
	{
		/// <summary>One frame of game time at time scale 1.</summary>
		public const float FrameStep = 1f / 60f;
		private static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
		private static readonly List<GameObject> _objects = new List<GameObject>();
		private static readonly List<Component> _startQueue = new List<Component>();
		private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		private static readonly List<KeyValuePair<float, KeyValuePair<MonoBehaviour, string>>> _invokes = new List<KeyValuePair<float, KeyValuePair<MonoBehaviour, string>>>();
		private static readonly List<KeyValuePair<float, Object>> _destroyQueue = new List<KeyValuePair<float, Object>>();
		private static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
		private static string _pendingScene;
		private static float _fixedTime;
		internal static bool creatingAsset;
		internal static bool inFixedUpdate;
		public static bool quitRequested;
		public static int frameCount;

		/// <summary>Says what root objects a scene creates when it is loaded.</summary>
		public static void RegisterScene(string name, Action build) { _scenes[name] = build; }

		/// <summary>Loads a scene at once: everything but DontDestroyOnLoad objects goes.</summary>
		public static void LoadScene(string name)
		{
			Action build;
			if (!_scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in _objects.ToArray())
				if (go.transform.parent == null && !go._dontDestroy && !go._destroyed) DestroyNow(go);
			Application.loadedLevelName = name;
			Debug.Log("[Engine] Loaded scene " + name);
			try { build(); }
			catch (Exception e) { Debug.LogException(e); }
		}

		internal static void RequestScene(string name) { _pendingScene = name; }

		/// <summary>Runs frames for a span of game time, or until Application.Quit.</summary>
		public static void Run(float seconds)
		{
			float end = Time.unscaledTime + seconds;
			while (!quitRequested && Time.unscaledTime < end) Step();
		}

		/// <summary>Runs one frame.</summary>
		public static void Step()
		{
			WWW.SettlePending();
			frameCount++;
			// Each frame adds a fixed FrameStep of game time, however long it really took, so
			// Time.deltaTime is always FrameStep times timeScale; Unity measures real elapsed
			// time.
			Time.unscaledTime += FrameStep;
			Time._deltaTime = FrameStep * Time.timeScale;
			Time.time += Time._deltaTime;
			RunStarts();

			inFixedUpdate = true;
			while (_fixedTime + Time.fixedDeltaTime <= Time.time)
			{
				_fixedTime += Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				foreach (Rigidbody body in Live<Rigidbody>()) body.Integrate(Time.fixedDeltaTime);
			}
			inFixedUpdate = false;

			Broadcast("Update");
			StepCoroutines(false);
			RunInvokes();
			Broadcast("LateUpdate");
			StepCoroutines(true);
			RunDestroys();
			if (_pendingScene != null)
			{
				string scene = _pendingScene;
				_pendingScene = null;
				LoadScene(scene);
			}
		}

		/// <summary>Destroys every object and clears the clock, the queues and Input, for a fresh test.</summary>
		public static void Reset()
		{
			foreach (GameObject go in _objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
			_objects.Clear(); _startQueue.Clear(); _coroutines.Clear(); _invokes.Clear(); _destroyQueue.Clear();
			_pendingScene = null; quitRequested = false; frameCount = 0; _fixedTime = 0f;
			Time.time = 0f; Time.unscaledTime = 0f; Time.timeScale = 1f;
			Application.loadedLevelName = string.Empty;
			Input.Reset();
		}

		internal static void Register(GameObject go) { if (!go._isAsset) _objects.Add(go); }

		/// <summary>
		/// An active object by name; a path is matched from any object down, or from a root when it
		/// starts with "/".
		/// </summary>
		internal static GameObject Find(string name)
		{
			bool rooted = name.StartsWith("/");
			string[] parts = name.Split(new[] { '/' }, 2, StringSplitOptions.RemoveEmptyEntries);
			foreach (GameObject go in _objects)
			{
				if (go.name != parts[0] || !go.activeInHierarchy || (rooted && go.transform.parent != null)) continue;
				if (parts.Length == 1) return go;
				Transform t = go.transform.Find(parts[1]);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		internal static GameObject[] FindWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			// An undefined tag gives an empty array in this stub, unlike Unity, which throws.
			foreach (GameObject go in _objects) if (go.tag == tag && go.activeInHierarchy) list.Add(go);
			return list.ToArray();
		}

		internal static IEnumerable<T> Live<T>() where T : Component
		{
			foreach (GameObject go in _objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go._components.ToArray()) if (c is T && c.IsLive) yield return (T)c;
			}
		}

		// ---- reflection ----

		internal static MethodInfo FindMethod(Type type, string name, object arg)
		{
			string key = type.FullName + "." + name + (arg == null ? "" : "/" + arg.GetType().FullName);
			MethodInfo found;
			if (_methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0 || (ps.Length == 1 && (arg == null || ps[0].ParameterType.IsInstanceOfType(arg)))) { found = m; break; }
				}
			}
			_methods[key] = found;
			return found;
		}

		internal static void Call(Component c, MethodInfo m, object[] args)
		{
			try { m.Invoke(c, m.GetParameters().Length == 0 ? null : (args ?? new object[] { null })); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
		}

		private static void Message(Component c, string name)
		{
			MethodInfo m = FindMethod(c.GetType(), name, null);
			if (m != null) Call(c, m, null);
		}

		private static void Broadcast(string name)
		{
			foreach (GameObject go in _objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go._components.ToArray())
					if (c._started && c.IsLive && !c._destroyed) Message(c, name);
			}
		}

		// ---- life cycle ----

		internal static void ComponentAdded(Component c)
		{
			if (c.gameObject._isAsset || !c.gameObject.activeInHierarchy) return;
			c._awoken = true;
			Message(c, "Awake");
			Enliven(c);
		}

		/// <summary>Calls OnEnable and queues Start when a component has become live.</summary>
		private static void Enliven(Component c)
		{
			if (!c.IsLive || c._enabledState) return;
			c._enabledState = true;
			Message(c, "OnEnable");
			if (!c._started && !c._startQueued) { c._startQueued = true; _startQueue.Add(c); }
		}

		private static void Deaden(Component c)
		{
			if (!c._enabledState) return;
			c._enabledState = false;
			Message(c, "OnDisable");
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b._destroyed || b.gameObject._isAsset || !b.gameObject.activeInHierarchy) return;
			if (b.enabled) Enliven(b); else Deaden(b);
		}

		internal static void ActiveChanged(GameObject go)
		{
			if (go._isAsset) return;
			bool active = go.activeInHierarchy;
			foreach (Component c in go._components.ToArray())
			{
				if (c._destroyed) continue;
				if (active)
				{
					if (!c._awoken) { c._awoken = true; Message(c, "Awake"); }
					Enliven(c);
				}
				else
				{
					Deaden(c);
					if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, null);
				}
			}
			foreach (Transform child in go.transform._children.ToArray())
				if (child.gameObject._activeSelf) ActiveChanged(child.gameObject);
		}

		private static void RunStarts()
		{
			while (_startQueue.Count > 0)
			{
				Component[] batch = _startQueue.ToArray();
				_startQueue.Clear();
				foreach (Component c in batch)
				{
					c._startQueued = false;
					if (c._started || c._destroyed) continue;
					if (!c.IsLive) continue;
					c._started = true;
					Message(c, "Start");
				}
			}
		}

		// ---- destruction ----

		internal static void Destroy(Object obj, float delay)
		{
			if (obj == null) return;
			_destroyQueue.Add(new KeyValuePair<float, Object>(Time.time + delay, obj));
		}

		private static void RunDestroys()
		{
			foreach (var item in _destroyQueue.ToArray())
			{
				if (item.Key > Time.time) continue;
				_destroyQueue.Remove(item);
				DestroyNow(item.Value);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is Transform) obj = ((Transform)obj).gameObject;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform._children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go._components.ToArray()) DestroyComponent(c);
				go._destroyed = true;
				if (go.transform._parent != null) go.transform._parent._children.Remove(go.transform);
				_objects.Remove(go);
				return;
			}
			Component comp = obj as Component;
			if (comp != null) { DestroyComponent(comp); comp.gameObject._components.Remove(comp); }
			else obj._destroyed = true;
		}

		private static void DestroyComponent(Component c)
		{
			if (c._destroyed) return;
			Deaden(c);
			if (c._awoken) Message(c, "OnDestroy");
			if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, null);
			c._destroyed = true;
		}

		// ---- coroutines and Invoke ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			Coroutine co = new Coroutine { owner = owner, methodName = name };
			co.stack.Push(routine);
			_coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine co in _coroutines.ToArray())
				if (co.owner == (object)owner && (name == null || co.methodName == name)) { co.finished = true; _coroutines.Remove(co); }
		}

		private static void Advance(Coroutine co)
		{
			co.steppedFrame = frameCount;
			while (true)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); more = false; co.stack.Clear(); }
				if (!more)
				{
					if (co.stack.Count > 0) co.stack.Pop();
					if (co.stack.Count == 0) { co.finished = true; _coroutines.Remove(co); return; }
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator) { co.stack.Push((IEnumerator)current); continue; }
				co.wait = current;
				if (current is WaitForSeconds) co.waitUntil = Time.time + ((WaitForSeconds)current).seconds;
				return;
			}
		}

		private static bool Ready(Coroutine co, bool endOfFrame)
		{
			object w = co.wait;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (co.steppedFrame == frameCount) return false;
			if (w is WaitForSeconds) return Time.time >= co.waitUntil;
			if (w is Coroutine) return ((Coroutine)w).finished;
			if (w is WWW) return ((WWW)w).isDone;
			return true;
		}

		private static void StepCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in _coroutines.ToArray())
			{
				if (co.finished) continue;
				if (co.owner == null) { _coroutines.Remove(co); continue; }
				if (!co.owner.gameObject.activeInHierarchy) continue;
				if (Ready(co, endOfFrame)) Advance(co);
			}
		}

		internal static void Invoke(MonoBehaviour owner, string name, float delay)
		{
			_invokes.Add(new KeyValuePair<float, KeyValuePair<MonoBehaviour, string>>(Time.time + delay, new KeyValuePair<MonoBehaviour, string>(owner, name)));
		}

		internal static void CancelInvoke(MonoBehaviour owner, string name)
		{
			_invokes.RemoveAll(item => item.Value.Key == owner && item.Value.Value == name);
		}

		private static void RunInvokes()
		{
			foreach (var item in _invokes.ToArray())
			{
				if (item.Key > Time.time) continue;
				_invokes.Remove(item);
				MonoBehaviour owner = item.Value.Key;
				if (owner == null) continue;
				MethodInfo m = FindMethod(owner.GetType(), item.Value.Value, null);
				if (m == null) Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + item.Value.Value + " couldn't be called.");
				else Call(owner, m, null);
			}
		}

		// ---- cloning ----

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original is Component ? ((Component)original).gameObject : original as GameObject;
			// Any other Object is copied field by field here, so it shares its lists and
			// referenced objects with the original; Unity's Instantiate copies through
			// serialization, so the copy gets its own serialized lists.
			if (source == null) return (Object)original.GetType().GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(source, null, map);
			foreach (Object o in new List<Object>(map.Values)) if (o is Component) Remap((Component)o, map);
			copy.name = source.name + "(Clone)";
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			ActivateTree(copy);
			return original is Component ? map[original] : copy;
		}

		private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			bool asset = creatingAsset;
			creatingAsset = true;
			GameObject go = new GameObject(source.name);
			creatingAsset = asset;
			go.tag = source.tag; go.layer = source.layer; go._activeSelf = source._activeSelf;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform._parent = parent;
			if (parent != null) parent._children.Add(go.transform);
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			MethodInfo clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
			foreach (Component c in source._components)
			{
				if (c is Transform || c._destroyed) continue;
				// MemberwiseClone copies every field, including private and non-serialized ones;
				// Unity's Instantiate copies only serialized fields and leaves the rest at their
				// initial values.
				Component cc = (Component)clone.Invoke(c, null);
				cc._gameObject = go; cc._awoken = cc._started = cc._enabledState = cc._startQueued = false;
				go._components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform._children) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		/// <summary>
		/// Points a copy's references into the copied tree, and gives it its own lists and arrays, as
		/// Unity's copy does.
		/// </summary>
		private static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					IList list = f.GetValue(c) as IList;
					if (list != null && !(c is Transform))
					{
						list = list is Array ? (IList)((Array)list).Clone() : (IList)Activator.CreateInstance(list.GetType(), list);
						for (int i = 0; i < list.Count; i++)
						{
							Object item = list[i] as Object;
							if (!ReferenceEquals(item, null) && map.ContainsKey(item)) list[i] = map[item];
						}
						f.SetValue(c, list);
						continue;
					}
					if (!typeof(Object).IsAssignableFrom(f.FieldType)) continue;
					Object v = f.GetValue(c) as Object;
					Object mapped;
					if (!ReferenceEquals(v, null) && map.TryGetValue(v, out mapped)) f.SetValue(c, mapped);
				}
			}
		}

		private static void ActivateTree(GameObject go)
		{
			go._isAsset = false;
			_objects.Add(go);
			foreach (Transform child in go.transform._children) ActivateTree(child.gameObject);
			if (go.transform.parent == null && go.activeInHierarchy) ActiveChanged(go);
		}
	}

	public static class Time
	{
		internal static float _deltaTime;
		/// <summary>
		/// Read inside FixedUpdate, this still gives the frame's time; Unity returns Time.fixedTime
		/// there.
		/// </summary>
		public static float time;
		public static float unscaledTime;
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float deltaTime { get { return Engine.inFixedUpdate ? fixedDeltaTime : _deltaTime; } }
		public static float unscaledDeltaTime { get { return Engine.FrameStep; } }
		public static int frameCount { get { return Engine.frameCount; } }
	}

	public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, OSXPlayer, WebGLPlayer, Android, IPhonePlayer }
	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Application
	{
		public static string dataPath = System.IO.Path.Combine(AppContext.BaseDirectory, "Data");
		public static string persistentDataPath = System.IO.Path.Combine(AppContext.BaseDirectory, "Persistent");
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static bool isEditor { get { return false; } }
		public static string absoluteURL { get { return string.Empty; } }
		public static string loadedLevelName { get; internal set; }
		public static event Action<string, string, LogType> logMessageReceived;
		public static void LoadLevel(string name) { Engine.RequestScene(name); }
		public static void Quit() { Debug.Log("[Engine] Application.Quit"); Engine.quitRequested = true; }
		/// <summary>
		/// Only logs the address, where Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("[Engine] OpenURL " + url); }
		/// <summary>
		/// ExternalCall and ExternalEval do nothing here; Unity runs the named JavaScript function
		/// or script in the hosting page of a web build.
		/// </summary>
		public static void ExternalCall(string functionName, params object[] args) { }
		public static void ExternalEval(string script) { }
		internal static void Log(string message, string stack, LogType type)
		{
			Console.WriteLine(message);
			Action<string, string, LogType> handler = logMessageReceived;
			if (handler != null) handler(message, stack, type);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Application.Log(Convert.ToString(message), string.Empty, LogType.Log); }
		public static void Log(object message, Object context) { Log(message); }
		/// <summary>
		/// The "Warning: " and "Error: " prefixes also reach logMessageReceived handlers as part of
		/// the message; Unity hands them the bare message, with the LogType kept apart.
		/// </summary>
		public static void LogWarning(object message) { Application.Log("Warning: " + message, string.Empty, LogType.Warning); }
		public static void LogError(object message) { Application.Log("Error: " + message, string.Empty, LogType.Error); }
		public static void LogException(Exception e) { Application.Log(e.GetType().Name + ": " + e.Message, e.StackTrace, LogType.Exception); }
		/// <summary>
		/// Draws nothing, where Unity draws the ray in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }
	}

	public enum KeyCode
	{
		None, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Escape, LeftShift, LeftBracket, RightBracket
	}

	/// <summary>Holds what the host or a test says the mouse and keys are doing.</summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		public static readonly HashSet<int> mouseButtons = new HashSet<int>(), mouseButtonsDown = new HashSet<int>(), mouseButtonsUp = new HashSet<int>();
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		public static bool GetMouseButton(int button) { return mouseButtons.Contains(button); }
		public static bool GetMouseButtonDown(int button) { return mouseButtonsDown.Contains(button); }
		public static bool GetMouseButtonUp(int button) { return mouseButtonsUp.Contains(button); }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		/// <summary>
		/// Takes KeyCode enum names, ignoring case, so "LeftShift" works and any other name gives
		/// false. Unity takes its own key names, such as "left shift", and throws on an unknown
		/// one.
		/// </summary>
		public static bool GetKey(string name) { KeyCode k; return Enum.TryParse(name, true, out k) && keys.Contains(k); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
		internal static void Reset()
		{
			mousePosition = Vector3.zero;
			mouseButtons.Clear(); mouseButtonsDown.Clear(); mouseButtonsUp.Clear(); keys.Clear(); keysDown.Clear(); keysUp.Clear();
		}
	}

	public static class Screen
	{
		/// <summary>
		/// These are plain fields with fixed defaults that any code can set; Unity's width and
		/// height are read-only and come from the display.
		/// </summary>
		public static int width = 960;
		public static int height = 600;
		public static bool fullScreen;
	}
}
