// Stand-in for the Unity engine (UnityEngine): not the engine, a plain replacement that lets the
// game's scripts run in a console host. PlayerPrefs kept in persistentDataPath/PlayerPrefs.json,
// written on every change.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;   // "i:5", "f:1.5"
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
		static Dictionary<string, string> Values
		{
			get
			{
				string path = FilePath;
				if (values == null || loadedFrom != path)
				{
					loadedFrom = path;
					values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
				}
				return values;
			}
		}
		/// <summary>
		/// Every change is written to the file at once, unlike Unity, which keeps changes in memory
		/// until Save is called or the application quits.
		/// </summary>
		static void Put(string key, string value) { Values[key] = value; Save(); }
		static string Get(string key, char type)
		{
			string v;
			return Values.TryGetValue(key, out v) && v.Length >= 2 && v[0] == type ? v.Substring(2) : null;
		}

		public static void SetInt(string key, int value) { Put(key, "i:" + value.ToString(CultureInfo.InvariantCulture)); }
		public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Put(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture)); }
		public static float GetFloat(string key, float defaultValue = 0f) { string v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }

		internal static void Reset() { values = null; loadedFrom = null; }
	}
}
