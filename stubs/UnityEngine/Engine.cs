// Stand-in for the Unity 4 engine: the player loop (messages, coroutines, Invoke, Destroy, Instantiate), Time and Application.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	// Not in Unity: the host's handle on the player loop.
	public static class Engine
	{
		public static Action<string> SceneLoader;
		// Exceptions thrown by game callbacks (Unity logs them and goes on; so does this loop).
		public static readonly List<Exception> Exceptions = new List<Exception>();

		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<Component> s_components = new List<Component>();
		internal static readonly List<Invocation> s_invokes = new List<Invocation>();
		static readonly List<Routine> s_routines = new List<Routine>();
		static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static string s_pendingLevel;
		static int s_frame;

		internal sealed class Invocation { public MonoBehaviour owner; public string method; public float due; }

		internal sealed class Routine
		{
			public MonoBehaviour owner;
			public List<IEnumerator> m_stack = new List<IEnumerator>();
			public bool done, endOfFrame;
			public int resumeFrame;
			public float resumeTime;
			public Routine waitingFor;
			public List<Routine> waiters = new List<Routine>();
			public Coroutine handle;
		}

		public static void Frame(float deltaTime)
		{
			s_frame++;
			Time.s_unscaledDelta = deltaTime;
			Time.s_delta = deltaTime * Time.timeScale;
			Time.s_time += Time.s_delta;

			for (int pass = 0; pass < 100; pass++)
			{
				List<Component> toStart = s_components.Where(c => c.m_live && !c.m_started && c is MonoBehaviour).ToList();
				if (toStart.Count == 0) break;
				foreach (Component c in toStart)
				{
					if (!c.m_live || c.m_started) continue;
					c.m_started = true;
					object r = Call(c, "Start");
					if (r is IEnumerator) StartRoutine((MonoBehaviour)c, (IEnumerator)r);
				}
			}
			foreach (Component c in s_components.ToArray())
				if (c.m_live && c.m_started) Call(c, "Update");

			foreach (Invocation inv in s_invokes.ToArray())
			{
				if (!s_invokes.Contains(inv) || Time.s_time + 1e-5f < inv.due) continue;
				s_invokes.Remove(inv);
				if (!inv.owner.m_destroyed) Message(inv.owner, inv.method, null);
			}

			foreach (Routine r in s_routines.ToArray())
			{
				if (r.done || r.endOfFrame || r.waitingFor != null) continue;
				if (s_frame >= r.resumeFrame && Time.s_time + 1e-5f >= r.resumeTime) Step(r);
			}

			foreach (Component c in s_components.ToArray())
				if (c.m_live && c.m_started) Call(c, "LateUpdate");
			// Called once per frame here; Unity calls OnGUI once per GUI event, so usually several
			// times a frame.
			foreach (Component c in s_components.ToArray())
				if (c.m_live && c.m_started) Call(c, "OnGUI");
			GUILayout.s_clicks.Clear();

			EndOfFrame();
		}

		static void EndOfFrame()
		{
			foreach (Routine r in s_routines.Where(r => r.endOfFrame && !r.done).ToList())
			{
				r.endOfFrame = false;
				Step(r);
			}
			for (int pass = 0; pass < 100; pass++)
			{
				List<KeyValuePair<Object, float>> due = s_destroyQueue.Where(p => p.Value <= Time.s_time + 1e-5f).ToList();
				if (due.Count == 0) break;
				foreach (var p in due) { s_destroyQueue.Remove(p); DestroyNow(p.Key); }
			}
			if (s_pendingLevel != null)
			{
				string level = s_pendingLevel;
				s_pendingLevel = null;
				foreach (GameObject go in Roots()) if (!go.m_keepOnLoad) DestroyNow(go);
				Application.s_loadedLevelName = level;
				if (SceneLoader != null) SceneLoader(level);
				else Debug.LogError("Engine.SceneLoader is not set; cannot load " + level);
			}
		}

		// Not in Unity: a click on the GUILayout button with this text, seen by OnGUI in the next frame.
		public static void ClickGUI(string buttonText) { GUILayout.s_clicks.Add(buttonText); }

		public static void Run(float seconds, float frameTime = 1f / 30f)
		{
			// A frame gives up the processor for a moment, as a device's frame takes real time, so that
			// worker threads the scripts poll from frame to frame get to run.
			for (double t = 0; t < seconds - 1e-6; t += frameTime) { Frame(frameTime); System.Threading.Thread.Sleep(1); }
		}

		public static List<GameObject> Roots()
		{
			return s_objects.Where(g => !g.m_destroyed && g.transform.m_parent == null).ToList();
		}

		public static void Reset()
		{
			foreach (GameObject go in Roots()) DestroyNow(go);
			s_objects.Clear();
			s_components.Clear();
			s_routines.Clear();
			s_invokes.Clear();
			s_destroyQueue.Clear();
			s_pendingLevel = null;
			Exceptions.Clear();
			Time.s_time = Time.s_delta = Time.s_unscaledDelta = 0f;
			Time.timeScale = 1f;
			Application.s_loadedLevelName = "";
			Resources.s_cache.Clear();
			GUILayout.s_clicks.Clear();
			GUILayout.s_seen.Clear();
		}

		// ---- messages ----

		static readonly Dictionary<string, MethodInfo[]> s_methods = new Dictionary<string, MethodInfo[]>();

		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.AssemblyQualifiedName + ":" + name;
			MethodInfo[] found;
			if (s_methods.TryGetValue(key, out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract && !list.Any(o => o.GetBaseDefinition() == m.GetBaseDefinition()))
						list.Add(m);
			found = list.ToArray();
			s_methods[key] = found;
			return found;
		}

		// Calls a parameterless engine callback (Awake, Start, Update, ...).
		internal static object Call(Component c, string name)
		{
			foreach (MethodInfo m in Methods(c.GetType(), name))
				if (m.GetParameters().Length == 0) return Invoke(c, m, null);
			return null;
		}

		// Calls the named method with 0 or 1 parameter, like SendMessage; returns its result.
		internal static object Message(Component c, string name, object value)
		{
			MethodInfo zero = null;
			foreach (MethodInfo m in Methods(c.GetType(), name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { if (zero == null) zero = m; continue; }
				Type pt = ps[0].ParameterType;
				if (value == null ? true : pt.IsInstanceOfType(value))
					return Invoke(c, m, new[] { value ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) });
			}
			return zero != null ? Invoke(c, zero, null) : null;
		}

		static object Invoke(Component c, MethodInfo m, object[] args)
		{
			try { return m.Invoke(c, args); }
			catch (TargetInvocationException e) { Report(e.InnerException ?? e); return null; }
		}

		internal static void Report(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogError(e.ToString());
		}

		// ---- activation ----

		// Brings a component's callbacks in line with its object's state: Awake once active, OnEnable/OnDisable.
		internal static void UpdateState(Component c)
		{
			GameObject go = c.m_gameObject;
			if (c.m_destroyed || go == null || go.m_asset) return;
			if (!go.activeInHierarchy)
			{
				if (c.m_live) { c.m_live = false; Call(c, "OnDisable"); }
				if (c is MonoBehaviour) StopRoutines((MonoBehaviour)c);
				return;
			}
			if (!c.m_awoken)
			{
				c.m_awoken = true;
				Call(c, "Awake");
				if (c.m_destroyed || !go.activeInHierarchy) return;
			}
			bool enabled = c is Behaviour ? ((Behaviour)c).enabled : true;
			if (enabled && !c.m_live) { c.m_live = true; Call(c, "OnEnable"); }
			else if (!enabled && c.m_live) { c.m_live = false; Call(c, "OnDisable"); }
		}

		internal static void Propagate(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray()) UpdateState(c);
			foreach (Transform t in go.transform.m_children.ToArray())
				if (t.m_gameObject.m_activeSelf) Propagate(t.m_gameObject);
		}

		// ---- destruction ----

		internal static void QueueDestroy(Object obj, float delay)
		{
			if ((object)obj == null) return;
			s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.s_time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.m_destroyed) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null)
			{
				foreach (Transform t in go.transform.m_children.ToArray()) DestroyNow(t.m_gameObject);
				foreach (Component c in go.m_components.ToArray()) Teardown(c, false);
				foreach (Component c in go.m_components.ToArray()) Teardown(c, true);
				go.m_destroyed = true;
				Transform p = go.transform.m_parent;
				if (p != null) p.m_children.Remove(go.transform);
				s_objects.Remove(go);
			}
			else if (comp != null)
			{
				if (comp is Transform) { Debug.LogError("Destroying the Transform component is not allowed"); return; }
				Teardown(comp, false);
				Teardown(comp, true);
				if (comp.m_gameObject != null) comp.m_gameObject.m_components.Remove(comp);
			}
			else obj.m_destroyed = true;
		}

		static void Teardown(Component c, bool destroy)
		{
			if (!destroy)
			{
				if (c.m_live) { c.m_live = false; Call(c, "OnDisable"); }
				return;
			}
			if (c.m_destroyed) return;
			if (c.m_awoken) Call(c, "OnDestroy");
			c.m_destroyed = true;
			if (c is MonoBehaviour)
			{
				StopRoutines((MonoBehaviour)c);
				s_invokes.RemoveAll(i => ReferenceEquals(i.owner, c));
			}
			s_components.Remove(c);
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour owner, string method, float time)
		{
			s_invokes.Add(new Invocation { owner = owner, method = method, due = Time.s_time + time });
		}

		// ---- coroutines ----

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e)
		{
			if (e == null) return null;
			if (owner.m_destroyed || owner.m_gameObject == null || !owner.m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Routine r = new Routine { owner = owner };
			r.m_stack.Add(e);
			r.handle = new Coroutine(r);
			s_routines.Add(r);
			owner.m_routines.Add(r);
			Step(r);
			return r.handle;
		}

		internal static void StopRoutines(MonoBehaviour owner)
		{
			foreach (Routine r in owner.m_routines.ToArray())
			{
				r.done = true;
				owner.m_routines.Remove(r);
				s_routines.Remove(r);
			}
		}

		static void Step(Routine r)
		{
			r.waitingFor = null;
			while (!r.done)
			{
				IEnumerator e = r.m_stack[r.m_stack.Count - 1];
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Report(ex); more = false; r.m_stack.Clear(); }
				if (r.done) return;
				if (!more)
				{
					if (r.m_stack.Count > 1) { r.m_stack.RemoveAt(r.m_stack.Count - 1); continue; }
					Finish(r);
					return;
				}
				object y = e.Current;
				if (y is IEnumerator) { r.m_stack.Add((IEnumerator)y); continue; }   // a nested routine runs in place
				r.resumeFrame = s_frame + 1;
				r.resumeTime = 0f;
				if (y is WaitForSeconds) r.resumeTime = Time.s_time + ((WaitForSeconds)y).m_seconds;
				else if (y is WaitForEndOfFrame) { r.endOfFrame = true; r.resumeFrame = 0; }
				else if (y is Coroutine)
				{
					Routine child = ((Coroutine)y).m_routine;
					if (child != null && !child.done) { r.waitingFor = child; child.waiters.Add(r); }
				}
				return;
			}
		}

		static void Finish(Routine r)
		{
			r.done = true;
			r.owner.m_routines.Remove(r);
			s_routines.Remove(r);
			foreach (Routine w in r.waiters)
				if (!w.done && w.waitingFor == r) Step(w);
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original)
		{
			if ((object)original == null || original.m_destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			if (original is ScriptableObject || !(original is GameObject || original is Component))
			{
				Object fresh = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, fresh, map);
				fresh.name = original.name + "(Clone)";
				return fresh;
			}
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			GameObject root = CreateCopies(src, null, map);
			foreach (var pair in map.ToList())
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			root.name = src.name + "(Clone)";
			if (src.transform.m_parent != null) { root.transform.position = src.transform.position; root.transform.rotation = src.transform.rotation; }
			if (root.activeInHierarchy) Propagate(root);
			return original is GameObject ? root : (Object)map[original];
		}

		static GameObject CreateCopies(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name, false);
			map[src] = go;
			go.m_activeSelf = src.m_activeSelf;
			go.tag = src.tag;
			go.layer = src.layer;
			Transform st = src.transform, t = go.transform;
			map[st] = t;
			t.m_parent = parent;
			if (parent != null) parent.m_children.Add(t);
			t.m_localPosition = st.m_localPosition;
			t.m_localRotation = st.m_localRotation;
			t.m_localScale = st.m_localScale;
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour) ((Behaviour)nc).enabled = ((Behaviour)c).enabled;
				nc.m_gameObject = go;
				go.m_components.Add(nc);
				s_components.Add(nc);
				map[c] = nc;
			}
			foreach (Transform ch in st.m_children) CreateCopies(ch.m_gameObject, t, map);
			return go;
		}

		static readonly Type[] s_engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != null && Array.IndexOf(s_engineBases, t) < 0; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsDefined(typeof(NonSerializedAttribute), false)) f.SetValue(to, CloneValue(f.GetValue(from), map));
		}

		// Fields marked [NonSerialized] keep their initial value, as in Unity; all others are copied.
		// Values are copied; references into the copied hierarchy point into the copy; lists, arrays and
		// [Serializable] objects are copied too (as Unity's serialisation does).
		static object CloneValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType || v is Delegate || v is Type) return v;
			object mapped;
			if (map.TryGetValue(v, out mapped)) return mapped;
			if (v is Object) return v;
			if (v is Array)
			{
				Array a = (Array)v, na = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = na;
				for (int i = 0; i < a.Length; i++) na.SetValue(CloneValue(a.GetValue(i), map), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)v, nl = (IList)Activator.CreateInstance(t);
				map[v] = nl;
				foreach (object o in l) nl.Add(CloneValue(o, map));
				return nl;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System", StringComparison.Ordinal) && t.GetConstructor(Type.EmptyTypes) != null)
			{
				object n = Activator.CreateInstance(t, true);
				map[v] = n;
				for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
					foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(n, CloneValue(f.GetValue(v), map));
				return n;
			}
			return v;
		}
	}

	public static class Time
	{
		internal static float s_time, s_delta, s_unscaledDelta;
		public static float deltaTime { get { return s_delta; } }
		public static float unscaledDeltaTime { get { return s_unscaledDelta; } }
		public static float timeScale { get; set; } = 1f;
	}

	public enum RuntimePlatform { OSXEditor = 0, IPhonePlayer = 8, Android = 11 }

	public static class Application
	{
		internal static string s_loadedLevelName = "";
		/// <summary>
		/// Settable and under the system temp folder here; in Unity it is read-only and chosen by
		/// the platform.
		/// </summary>
		public static string persistentDataPath { get; set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-persistent");
		public static string loadedLevelName { get { return s_loadedLevelName; } }
		/// <summary>
		/// Always Android in this stub, whereas Unity reports the platform the player is actually
		/// running on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		/// <summary>
		/// Only stored here; in Unity it decides whether the player keeps running while it lacks
		/// focus.
		/// </summary>
		public static bool runInBackground { get; set; }
		// Like Unity 4: the level is loaded at the end of the current frame.
		public static void LoadLevel(string name) { Engine.s_pendingLevel = name; }
		/// <summary>
		/// Only writes the URL to standard error; Unity opens it with the system's browser or
		/// handler.
		/// </summary>
		public static void OpenURL(string url) { Console.Error.WriteLine("[Application] OpenURL " + url); }
	}
}
