// Stand-in for the Unity engine (UnityEngine): the frame loop, levels, lifecycle calls, Time, Application, Input, and the host's controls
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	// What the Unity player does around the scripts, driven by the host (the example or a test).
	public static class EngineHost {
		internal static List<GameObject> objects = new List<GameObject>();	// creation order
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();	// execution order
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<Tuple<Object, float>> destroyQueue = new List<Tuple<Object, float>>();
		internal static int defer;	// >0 while a level builder or a clone runs: Awake waits
		internal static int loadLevel = -1;
		static List<MonoBehaviour> pending = new List<MonoBehaviour>();
		static Dictionary<int, Action> levels = new Dictionary<int, Action>();
		static List<Tuple<int, AsyncOperation>> additive = new List<Tuple<int, AsyncOperation>>();
		static Type[] executionOrder = new Type[0];
		static long seq;
		static Dictionary<Tuple<Type, string, int>, MethodInfo> methods = new Dictionary<Tuple<Type, string, int>, MethodInfo>();

		public static Action<string> Log = Console.WriteLine;
		public static bool QuitRequested { get; internal set; }
		// Exceptions thrown by game code; like Unity they are logged and the frame goes on.
		public static readonly List<Exception> Exceptions = new List<Exception>();

		public static void RegisterLevel(int index, Action build) { levels[index] = build; }

		// Awake/OnEnable/Start/Update order by type (first matching entry); other types after, in creation order.
		public static void SetExecutionOrder(params Type[] types) {
			executionOrder = types;
			foreach (MonoBehaviour m in behaviours) m.order = OrderKey(m, m.order & 0xFFFFFFFFFF);
			behaviours.Sort((a, b) => a.order.CompareTo(b.order));
		}
		static long OrderKey(MonoBehaviour m, long n) {
			int i = Array.FindIndex(executionOrder, t => t.IsInstanceOfType(m));
			return ((long)(i < 0 ? executionOrder.Length : i) << 40) + n;
		}

		// Destroys everything but the DontDestroyOnLoad objects, then builds the level.
		public static void LoadLevel(int index) {
			foreach (GameObject g in objects.ToArray()) if (!g.destroyed && g.transform.parent == null && !g.keepOnLoad) DestroyNow(g);
			Build(index);
		}
		static void Build(int index) {
			Action build;
			if (!levels.TryGetValue(index, out build)) { Log("Level " + index + " is not registered"); return; }
			defer++;
			try { build(); } finally { defer--; }
			Flush();
		}
		internal static AsyncOperation LoadAdditive(int index) {
			AsyncOperation op = new AsyncOperation();
			additive.Add(Tuple.Create(index, op));
			return op;
		}

		public static void Frame() {
			Time.frameCount++;
			Time.time = (float)(Time.frameCount * (double)Time.deltaTime);
			Input.down = Input.hostHeld && !Input.held;
			Input.up = !Input.hostHeld && Input.held;
			Input.held = Input.hostHeld;
			Input.keys = Input.hostKeys;
			Input.hostKeys = new List<KeyCode>();
			foreach (var a in additive.ToArray()) { additive.Remove(a); Build(a.Item1); a.Item2.isDone = true; }

			MonoBehaviour[] all = behaviours.ToArray();
			foreach (MonoBehaviour m in all) if (m.live && !m.started) {
				m.started = true;
				MethodInfo start = FindMethod(m.GetType(), "Start", 0);
				if (start == null) continue;
				IEnumerator r = Call(m, start, null) as IEnumerator;
				if (r != null) m.StartCoroutine(r);
			}
			foreach (MonoBehaviour m in all) if (m.live && m.started) Call(m, "Update");
			RunRoutines(false);
			foreach (MonoBehaviour m in all) if (m.live && m.started) Call(m, "LateUpdate");
			RunRoutines(true);

			while (true) {
				float now = Time.time + 1e-4f;
				var due = destroyQueue.FindAll(d => d.Item2 <= now);
				if (due.Count == 0) break;
				destroyQueue.RemoveAll(d => d.Item2 <= now);
				foreach (var d in due) DestroyNow(d.Item1);
			}
			if (loadLevel >= 0) { int i = loadLevel; loadLevel = -1; LoadLevel(i); }
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(m => m.destroyed);
			routines.RemoveAll(c => c.done);
			Input.keys.Clear();
		}

		// Frames until s more game seconds have passed.
		public static void RunSeconds(float s) {
			float end = Time.time + s - 1e-4f;
			while (Time.time < end) Frame();
		}

		static void RunRoutines(bool endOfFrame) {
			foreach (Coroutine c in routines.ToArray())
				if (c.Ready(endOfFrame) && !c.owner.destroyed && c.owner.gameObject.activeInHierarchy) c.Step();
		}

		public static void SetMouse(Vector3 screenPos, bool held) { Input.mousePosition = screenPos; Input.hostHeld = held; }
		public static void PressKey(KeyCode key) { Input.hostKeys.Add(key); }
		public static void SetPause(bool paused) {
			foreach (MonoBehaviour m in behaviours.ToArray()) if (m.awoken && !m.destroyed && m.gameObject.activeInHierarchy) {
				MethodInfo f = FindMethod(m.GetType(), "OnApplicationPause", 1);
				if (f != null) Call(m, f, new object[] { paused });
			}
		}

		// --- lifecycle ---

		internal static void Attach(GameObject g, Component c) {
			c.gameObject = g;
			g.components.Add(c);
			MonoBehaviour m = c as MonoBehaviour;
			if (m == null) return;
			m.order = OrderKey(m, ++seq);
			int i = behaviours.Count;
			while (i > 0 && behaviours[i - 1].order > m.order) i--;
			behaviours.Insert(i, m);
		}

		// The object or its parents changed activity: every behaviour below gets its calls.
		internal static void Touch(GameObject g) {
			Collect(g);
			Flush();
		}
		static void Collect(GameObject g) {
			foreach (Component c in g.components) if (c is MonoBehaviour) Mark((MonoBehaviour)c);
			foreach (Transform t in g.transform.children) Collect(t.gameObject);
		}
		static void Mark(MonoBehaviour m) { if (!m.pending) { m.pending = true; pending.Add(m); } }
		internal static void Touch(MonoBehaviour m) { Mark(m); Flush(); }

		// Awake for all that became active, then OnEnable/OnDisable as their state now says.
		internal static void Flush() {
			if (defer > 0 || pending.Count == 0) return;
			List<MonoBehaviour> list = pending;
			pending = new List<MonoBehaviour>();
			foreach (MonoBehaviour m in list) m.pending = false;
			list.Sort((a, b) => a.order.CompareTo(b.order));
			foreach (MonoBehaviour m in list) if (!m.destroyed && !m.awoken && m.gameObject.activeInHierarchy) {
				m.awoken = true;
				Call(m, "Awake");
			}
			foreach (MonoBehaviour m in list) {
				if (m.destroyed || !m.awoken) continue;
				if (m.live && !m.enableCalled) { m.enableCalled = true; Call(m, "OnEnable"); }
				else if (!m.live && m.enableCalled) { m.enableCalled = false; Call(m, "OnDisable"); }
				if (!m.gameObject.activeInHierarchy) m.StopAllCoroutines();
			}
		}

		internal static void DestroyNow(Object o) {
			if (o.destroyed || o is Transform) return;
			Component comp = o as Component;
			if (comp != null) {
				if (comp is MonoBehaviour) Kill((MonoBehaviour)comp);
				comp.destroyed = true;
				comp.gameObject.components.RemoveAll(c => ReferenceEquals(c, comp));
				return;
			}
			GameObject g = o as GameObject;
			if (g == null) { o.destroyed = true; return; }
			List<GameObject> tree = new List<GameObject>();
			Subtree(g, tree);
			foreach (GameObject x in tree) foreach (Component c in x.components.ToArray()) if (c is MonoBehaviour) Kill((MonoBehaviour)c);
			foreach (GameObject x in tree) {
				x.destroyed = true;
				foreach (Component c in x.components) c.destroyed = true;
			}
			Transform p = g.transform.parent;
			if (p != null) p.children.RemoveAll(t => ReferenceEquals(t, g.transform));
		}
		static void Subtree(GameObject g, List<GameObject> tree) {
			tree.Add(g);
			foreach (Transform t in g.transform.children) Subtree(t.gameObject, tree);
		}
		static void Kill(MonoBehaviour m) {
			m.StopAllCoroutines();
			if (m.enableCalled) { m.enableCalled = false; Call(m, "OnDisable"); }
			if (m.awoken) { m.awoken = false; Call(m, "OnDestroy"); }
			m.destroyed = true;
		}

		// --- Instantiate ---

		// A GameObject (or a component's) is deep-cloned with its children and components; references into
		// the cloned hierarchy are remapped to the clone. Other objects are copied shallowly.
		internal static Object Clone(Object original, bool placed, Vector3 pos, Quaternion rot) {
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original is Component ? ((Component)original).gameObject : original as GameObject;
			if (src == null) {
				Object o = original.ShallowClone();
				o.name = original.name + "(Clone)";
				return o;
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var made = new List<Component>();
			defer++;
			try {
				GameObject root = CloneTree(src, null, map, made);
				root.name = src.name + "(Clone)";
				root.transform.localPosition = placed ? pos : src.transform.position;
				root.transform.localRotation = placed ? rot : src.transform.rotation;
				foreach (Component c in made) {
					for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
						foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
							object v = f.GetValue(c), n = Remap(v, map);
							if (!ReferenceEquals(v, n)) f.SetValue(c, n);
						}
					if (c is MonoBehaviour) Mark((MonoBehaviour)c);
				}
			} finally { defer--; }
			Flush();
			return map[original];
		}
		static GameObject CloneTree(GameObject s, Transform parent, Dictionary<Object, Object> map, List<Component> made) {
			GameObject g = new GameObject(s.name) { tag = s.tag, layer = s.layer, hideFlags = s.hideFlags };
			g.activeSelfValue = s.activeSelfValue;
			Transform t = g.transform, st = s.transform;
			map[s] = g;
			map[st] = t;
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			if (parent != null) t.Link(parent);
			foreach (Component c in s.components) if (!(c is Transform) && !c.destroyed) {
				Component k = (Component)c.ShallowClone();
				MonoBehaviour m = k as MonoBehaviour;
				if (m != null) {
					m.awoken = m.enableCalled = m.started = m.pending = false;
					m.routines = new List<Coroutine>();
				}
				Attach(g, k);
				map[c] = k;
				made.Add(k);
			}
			foreach (Transform ch in st.children) CloneTree(ch.gameObject, t, map, made);
			return g;
		}
		// Arrays and lists are copied; Objects inside the cloned hierarchy become their clones.
		static object Remap(object v, Dictionary<Object, Object> map) {
			Object o = v as Object, n;
			if ((object)o != null) return map.TryGetValue(o, out n) ? n : v;
			Array a = v as Array;
			if (a != null && a.Rank == 1) {
				a = (Array)a.Clone();
				if (!a.GetType().GetElementType().IsValueType) for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
				return a;
			}
			if (v is IList && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>)) {
				IList l = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v) l.Add(Remap(e, map));
				return l;
			}
			return v;
		}

		// --- calls by reflection (private methods too) ---

		internal static MethodInfo FindMethod(Type type, string name, int args) {
			var key = Tuple.Create(type, name, args);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(Object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == args) { found = m; break; }
			return methods[key] = found;
		}
		static void Call(Component c, string name) {
			MethodInfo m = FindMethod(c.GetType(), name, 0);
			if (m != null) Call(c, m, null);
		}
		internal static object Call(Component c, MethodInfo m, object[] args) {
			try {
				return m.Invoke(c, args);
			} catch (TargetInvocationException e) {
				Fail(e.InnerException, c, m.Name);
				return null;
			}
		}
		internal static void Fail(Exception e, Component c, string where) {
			Exceptions.Add(e);
			Log("Exception in " + c.GetType().Name + "." + where + " (" + c.gameObject.name + "): " + e);
		}
	}

	public static class Time {
		/// <summary>
		/// Every frame lasts exactly 1/55 s here, so Time.time is frameCount / 55; Unity instead
		/// measures how long each frame really took.
		/// </summary>
		public static float deltaTime { get { return 1f / 55f; } }
		public static float time { get; internal set; }
		/// <summary>
		/// This is the same game time as Time.time, whereas Unity gives real elapsed seconds that
		/// do not depend on the game clock.
		/// </summary>
		public static float realtimeSinceStartup { get { return time; } }
		public static int frameCount { get; internal set; }
	}

	public static class Application {
		/// <summary>
		/// Android is always reported, whatever system the host runs on, unlike Unity, which
		/// reports the platform it is actually running on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		/// <summary>
		/// Here the value starts as local-network reachability and the host can set it; in Unity
		/// the property is read-only and reflects the device's real connection.
		/// </summary>
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		/// <summary>
		/// The value is only stored and has no effect here, since frames advance only when the host
		/// calls Frame; Unity uses it to pace its frames.
		/// </summary>
		public static int targetFrameRate { get; set; } = -1;
		// Takes place at the end of the frame.
		public static void LoadLevel(int index) { EngineHost.loadLevel = index; }
		// Builds the level at the start of the next frame.
		public static AsyncOperation LoadLevelAdditiveAsync(int index) { return EngineHost.LoadAdditive(index); }
		/// <summary>
		/// Only a flag the host can read is set, and frames keep running; Unity shuts the player
		/// down.
		/// </summary>
		public static void Quit() { EngineHost.QuitRequested = true; }
		/// <summary>
		/// The URL is only logged, while Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { EngineHost.Log("OpenURL: " + url); }
	}

	// Set by the host per frame; the button edges are seen for one frame.
	public static class Input {
		internal static bool hostHeld, held, down, up;
		internal static List<KeyCode> keys = new List<KeyCode>(), hostKeys = new List<KeyCode>();
		public static Vector3 mousePosition { get; internal set; }
		/// <summary>
		/// Only button 0 is ever seen as pressed, here and in the two methods below; Unity also
		/// reports the other mouse buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
	}
}
