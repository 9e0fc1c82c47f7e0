// Stand-in for the Unity engine (UnityEngine): not the engine, a plain replacement that lets the
// game's scripts run in a console host. Resources: the host's registered prefabs, text files under
// <output>/Resources, and blank placeholders for the missing art and sound.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal TextAsset(byte[] data)
		{
			int bom = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
			text = Encoding.UTF8.GetString(data, bom, data.Length - bom);
		}
		public string text { get; private set; }
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();
		static readonly string[] TextExtensions = { ".json" };
		static readonly Type[] Placeholders = { typeof(AudioClip), typeof(AnimationClip) };

		internal static void Reset() { prefabs.Clear(); loaded.Clear(); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		/// <summary>A registered prefab (or the asked-for component of it), a text file as TextAsset, or
		/// a blank placeholder for art and sound asked for by type; otherwise null.</summary>
		public static Object Load(string path, Type type)
		{
			GameObject prefab;
			if (prefabs.TryGetValue(path, out prefab) && prefab != null)
			{
				if (type.IsAssignableFrom(typeof(GameObject))) return prefab;
				if (typeof(Component).IsAssignableFrom(type)) return prefab.GetComponent(type);
			}
			Object found;
			if (loaded.TryGetValue((path, type), out found) && found != null) return found;
			found = Create(path, type);
			if (found != null) loaded[(path, type)] = found;
			return found;
		}

		static Object Create(string path, Type type)
		{
			string name = Path.GetFileName(path);
			if (type == typeof(Object) || type == typeof(TextAsset))
			{
				foreach (string ext in TextExtensions)
				{
					string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
					if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = name };
				}
				return null;
			}
			if (Array.IndexOf(Placeholders, type) >= 0)
			{
				Object blank = (Object)Activator.CreateInstance(type);
				blank.name = name;
				return blank;
			}
			if (type.IsAbstract) return null;
			// An asset asked for by its script type (an atlas, say): a blank asset object carrying it.
			if (typeof(MonoBehaviour).IsAssignableFrom(type))
				return Engine.Asset(new GameObject(name)).AddComponent(type);
			return null;
		}
	}
}
