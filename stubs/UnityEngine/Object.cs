// Stand-in for the Unity engine (UnityEngine): not the engine, a plain replacement that lets the
// game's scripts run in a console host. The base of everything the engine owns.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags { HideAndDontSave = 61 }

	public class UnityException : Exception
	{
	}

	public class Object
	{
		static int lastId;
		int id;
		string objectName = "";
		/// <summary>Set when the object is really gone (end of frame after Destroy); it then equals null.</summary>
		internal bool destroyed;

		public HideFlags hideFlags { get; set; }
		public virtual string name { get { return objectName; } set { objectName = value ?? ""; } }
		public int GetInstanceID() { if (id == 0) id = ++lastId; return id; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && destroyed; }
		public override int GetHashCode() { return GetInstanceID(); }
		public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

		/// <summary>Clones a GameObject (or a component's GameObject) with its whole hierarchy.</summary>
		public static Object Instantiate(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			return Cloner.Clone(original, null);
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			return Cloner.Clone(original, t => { t.position = position; t.rotation = rotation; });
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		/// <summary>Removes the object at the end of the frame.</summary>
		public static void Destroy(Object obj) { if (!IsNull(obj)) Runtime.QueueDestroy(obj); }

		/// <summary>Keeps the object's root GameObject over Application.LoadLevel.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = Runtime.GameObjectOf(target);
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		/// <summary>The first active loaded object of the type (assets excluded).</summary>
		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Runtime.FindAll(type)) return o;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var list = new List<T>();
			foreach (Object o in Runtime.FindAll(typeof(T))) list.Add((T)o);
			return list.ToArray();
		}
	}
}
