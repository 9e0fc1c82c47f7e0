// Stand-in for the Unity engine (UnityEngine): not the engine, a plain replacement that lets the
// game's scripts run in a console host. GameObject: a named, layered holder of components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool selfActive = true;
		/// <summary>Root flags: an asset (prefab, never runs) and kept over LoadLevel.</summary>
		internal bool asset, keepOnLoad;
		readonly Transform trans;

		public int layer { get; set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			trans = new Transform();
			Attach(trans);
			Runtime.Register(this);
			foreach (Type t in components) AddComponent(t);
		}

		internal void Attach(Component c) { c.go = this; components.Add(c); }

		public Transform transform { get { return trans; } }
		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy
		{
			get
			{
				if (!selfActive || destroyed) return false;
				Transform p = trans.parent;
				return p is null ? !asset : p.gameObject.activeInHierarchy;
			}
		}

		/// <summary>OnEnable/OnDisable (and the first Awake) run as the object's active state in the
		/// hierarchy changes; deactivating stops its coroutines.</summary>
		public void SetActive(bool value)
		{
			if (value == selfActive) return;
			bool was = activeInHierarchy;
			selfActive = value;
			bool now = activeInHierarchy;
			if (!was && now) Runtime.Activate(this);
			else if (was && !now) Runtime.Deactivate(this);
		}


		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return trans;
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (rc.m_Type0 != type && GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Runtime.Added(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component[] GetComponents(Type type)
		{
			var list = new List<Component>();
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
			return list.ToArray();
		}
		public T[] GetComponents<T>() { return Cast<T>(GetComponents(typeof(T))); }

		public Component GetComponentInChildren(Type type)
		{
			Component[] all = GetComponentsInChildren(type, false);
			return all.Length > 0 ? all[0] : null;
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
		/// <summary>This object's and its descendants' components, depth first; inactive ones only if asked.</summary>
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			var list = new List<Component>();
			Collect(this, type, includeInactive, list);
			return list.ToArray();
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }
		static void Collect(GameObject go, Type type, bool inactive, List<Component> list)
		{
			if (!inactive && !go.activeInHierarchy) return;
			list.AddRange(go.GetComponents(type));
			foreach (Transform child in go.trans.children.ToArray()) Collect(child.gameObject, type, inactive, list);
		}
		internal Component GetComponentInParent(Type type)
		{
			for (Transform t = trans; t != null; t = t.parent)
			{
				Component c = t.gameObject.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}
		internal static T[] Cast<T>(Component[] a)
		{
			var r = new T[a.Length];
			for (int i = 0; i < a.Length; i++) r[i] = (T)(object)a[i];
			return r;
		}

		/// <summary>Calls the named method (most derived, private ones included) on every script of this
		/// active object.</summary>
		public void SendMessage(string methodName, SendMessageOptions options) { Runtime.Send(this, methodName, null); }
		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			foreach (Transform t in Runtime.Subtree(trans)) Runtime.Send(t.gameObject, methodName, null);
		}

		// The old shortcut properties: the component or null.
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
	}
}
