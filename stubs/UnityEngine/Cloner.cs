// Stand-in for the Unity engine (UnityEngine): not the engine, a plain replacement that lets the
// game's scripts run in a console host. Instantiate: copies a hierarchy with its components' fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Field values are copied as the engine's serialization would leave them, private ones too:
	/// references to objects inside the copied hierarchy point to their copies, others stay; arrays,
	/// lists and [Serializable] classes of the game and stand-ins are copied (delegates inside those
	/// re-bound to the copies of their targets); a component's delegate fields (events) and its other
	/// objects (framework collections other than lists, non-serializable classes) are not copied:
	/// the copy keeps what its own constructor gave it, e.g. an empty handler.
	/// </summary>
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static Object Clone(Object original, Action<Transform> place)
		{
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject source = Runtime.GameObjectOf(original);
			GameObject root = MakeObjects(source, map);
			foreach (var pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Key is Component c) CopyFields(c, pair.Value, map);
			root.name = source.name + "(Clone)";
			root.transform.localPosition = source.transform.position;
			root.transform.localRotation = source.transform.rotation;
			if (place != null) place(root.transform);
			if (root.activeInHierarchy) Runtime.Activate(root);
			return (Object)map[original];
		}

		/// <summary>The copy's objects and components, unlinked and not yet awake.</summary>
		static GameObject MakeObjects(GameObject source, Dictionary<object, object> map)
		{
			var copy = new GameObject(source.name);
			map[source] = copy;
			copy.selfActive = source.selfActive;
			copy.layer = source.layer;
			foreach (Component c in source.components)
			{
				if (c.destroyed) continue;
				if (c is Transform) { map[c] = copy.transform; continue; }
				var cc = (Component)Create(c.GetType());
				copy.Attach(cc);
				if (cc is MonoBehaviour mb) Runtime.AddBehaviour(mb);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject cg = MakeObjects(child.gameObject, map);
				cg.transform.parentT = copy.transform;
				copy.transform.children.Add(cg.transform);
			}
			return copy;
		}

		static object Create(Type type)
		{
			return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
		}

		static FieldInfo[] FieldsOf(Type type)
		{
			FieldInfo[] found;
			if (fieldCache.TryGetValue(type, out found)) return found;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				// The engine's own bookkeeping is not copied.
				if (t == typeof(Object) || t == typeof(Component) || t == typeof(MonoBehaviour)) continue;
				foreach (FieldInfo f in t.GetFields(Fields))
					if (!(t == typeof(Transform) && (f.Name == "parentT" || f.Name == "children"))) list.Add(f);
			}
			return fieldCache[type] = list.ToArray();
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in FieldsOf(from.GetType()))
			{
				if (typeof(Delegate).IsAssignableFrom(f.FieldType) && from is Object) continue;
				object value = f.GetValue(from);
				if (Keeps(value)) continue;
				f.SetValue(to, Copy(value, map));
			}
		}

		/// <summary>Objects that are not copied: the copy keeps its own value.</summary>
		static bool Keeps(object value)
		{
			if (value == null || value is string || value is Array || value is Object || value is Delegate) return false;
			Type t = value.GetType();
			return !t.IsValueType && !IsList(t) && (IsFramework(t) || !Serializable(t));
		}
		static bool Serializable(Type t) { return t.GetCustomAttribute<SerializableAttribute>(false) != null; }
		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }
		static bool IsFramework(Type t)
		{
			string asm = t.Assembly.GetName().Name;
			return asm == "System.Private.CoreLib" || asm.StartsWith("System.") || asm.StartsWith("Microsoft.") || asm == "netstandard" || asm == "mscorlib";
		}

		static object Copy(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string || value.GetType().IsValueType) return value;
			object mapped;
			if (map.TryGetValue(value, out mapped)) return mapped;
			if (value is Object) return value;
			if (value is Delegate d) return Rebind(d, map);
			if (value is Array a)
			{
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				map[value] = copy;
				for (int i = 0; i < a.Length; i++) copy.SetValue(Copy(a.GetValue(i), map), i);
				return copy;
			}
			Type t = value.GetType();
			if (IsList(t))
			{
				var copy = (IList)Activator.CreateInstance(t);
				map[value] = copy;
				foreach (object item in (IList)value) copy.Add(Copy(item, map));
				return copy;
			}
			if (IsFramework(t) || !Serializable(t)) return value;
			object obj = Create(t);
			map[value] = obj;
			foreach (FieldInfo f in FieldsOf(t))
			{
				object v = f.GetValue(value);
				if (!Keeps(v)) f.SetValue(obj, Copy(v, map));
			}
			return obj;
		}

		/// <summary>A delegate to a method of an object inside the copy now calls that object's copy.</summary>
		static Delegate Rebind(Delegate d, Dictionary<object, object> map)
		{
			Delegate result = null;
			foreach (Delegate one in d.GetInvocationList())
			{
				object target;
				Delegate bound = one.Target is Object && map.TryGetValue(one.Target, out target)
					? Delegate.CreateDelegate(one.GetType(), target, one.Method) : one;
				result = Delegate.Combine(result, bound);
			}
			return result;
		}
	}
}
