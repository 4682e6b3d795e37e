// Stand-in for the Unity 4 engine: GameObject (components, activation, tags, Find, SendMessage).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_asset;          // part of a loaded prefab asset: not in the scene
		internal bool m_keepOnLoad;     // DontDestroyOnLoad
		Transform m_transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool asset)
		{
			base.name = name;
			m_asset = asset;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			if (!asset) Engine.s_objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_transform; } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		/// <summary>
		/// Any string is kept here; Unity throws on a tag that its tag manager doesn't define.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// Any int is kept here; Unity rejects layers outside 0 to 31 with an error.
		/// </summary>
		public int layer { get; set; }

		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (!m_activeSelf || m_destroyed) return false;
				Transform p = m_transform.m_parent;
				return p == null || p.m_gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value || m_destroyed) return;
			bool was = activeInHierarchy;
			m_activeSelf = value;
			if (was != activeInHierarchy) Engine.Propagate(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type req in new[] { rc.m_Type0, rc.m_Type1 })
					if (req != null && GetComponent(req) == null) AddComponent(req);
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			m_components.Add(c);
			Engine.s_components.Add(c);
			Engine.UpdateState(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public T GetComponentInChildren<T>() where T : Component
		{
			List<T> l = Collect<T>(false, true);
			return l.Count > 0 ? l[0] : null;
		}
		public T[] GetComponentsInChildren<T>() where T : Component { return Collect<T>(false, false).ToArray(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return Collect<T>(includeInactive, false).ToArray(); }

		List<T> Collect<T>(bool includeInactive, bool firstOnly) where T : Component
		{
			List<T> list = new List<T>();
			Collect(this, list, includeInactive, firstOnly);
			return list;
		}
		static void Collect<T>(GameObject go, List<T> list, bool includeInactive, bool firstOnly) where T : Component
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.m_components)
			{
				if (c.m_destroyed || !(c is T)) continue;
				list.Add((T)c);
				if (firstOnly) return;
			}
			foreach (Transform ch in go.m_transform.m_children)
			{
				Collect(ch.m_gameObject, list, includeInactive, firstOnly);
				if (firstOnly && list.Count > 0) return;
			}
		}

		/// <summary>
		/// The options argument is never read, and these overloads pass DontRequireReceiver, so a
		/// message no component handles passes silently; Unity's shorter overloads default to
		/// RequireReceiver, which logs an error in that case.
		/// </summary>
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.DontRequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (m_destroyed || !activeInHierarchy) return;
			foreach (Component c in m_components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (c.m_destroyed || (b != null && !b.enabled)) continue;
				Engine.Message(c, methodName, value);
			}
		}

		// Active scene objects only; "a/b" is a path ending at b ("/a/b" starts at a root).
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			string[] parts = name.Trim('/').Split('/');
			bool rooted = name.StartsWith("/");
			foreach (GameObject go in Engine.s_objects)
			{
				if (go.m_destroyed || go.name != parts[parts.Length - 1] || !go.activeInHierarchy) continue;
				Transform t = go.m_transform;
				int i = parts.Length - 1;
				while (i > 0 && t.m_parent != null && t.m_parent.m_gameObject.name == parts[i - 1]) { t = t.m_parent; i--; }
				if (i == 0 && (!rooted || t.m_parent == null)) return go;
			}
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag) { GameObject[] a = FindGameObjectsWithTag(tag); return a.Length > 0 ? a[0] : null; }
		/// <summary>
		/// An unknown tag gives an empty array here, where Unity throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> l = new List<GameObject>();
			foreach (GameObject go in Engine.s_objects)
				if (!go.m_destroyed && go.tag == tag && go.activeInHierarchy) l.Add(go);
			return l.ToArray();
		}
	}
}
