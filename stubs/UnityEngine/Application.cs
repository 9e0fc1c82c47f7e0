// Stand-in for the Unity engine (UnityEngine): not the engine, a plain replacement that lets the
// game's scripts run in a console host. Application (levels, data folders, screenshots, URLs) and
// Screen (a fixed portrait phone screen).
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }

	public static class Application
	{
		static string dataPath;

		public static string loadedLevelName { get; internal set; } = "";
		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		/// <summary>Settable so tests can take the network away.</summary>
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		internal static string DefaultDataPath { get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), "MashiMashi"); } }
		internal static void SetDataPath(string dir) { dataPath = dir; }
		/// <summary>A folder that persists across runs, outside the repo (Engine.SetDataPath moves it).</summary>
		public static string persistentDataPath
		{
			get { string p = dataPath ?? DefaultDataPath; Directory.CreateDirectory(p); return p; }
		}
		public static string temporaryCachePath
		{
			get { string p = Path.Combine(dataPath ?? DefaultDataPath, "cache"); Directory.CreateDirectory(p); return p; }
		}

		/// <summary>Destroys the scene's objects (not DontDestroyOnLoad or HideAndDontSave ones, nor
		/// assets) and runs the scene's builder; during a frame this happens at its end.</summary>
		public static void LoadLevel(string name) { Runtime.LoadLevel(name); }
		/// <summary>Writes a blank PNG of the screen's size; a relative name goes under persistentDataPath.</summary>
		public static void CaptureScreenshot(string filename)
		{
			string path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
			string dir = Path.GetDirectoryName(path);
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			File.WriteAllBytes(path, Png.Blank(Screen.width, Screen.height));
		}
		public static void OpenURL(string url) { Console.WriteLine("[URL] " + url); }
		public static void Quit()
		{
			Console.WriteLine("[Application] Quit");
			Engine.QuitRequested = true;
		}

		internal static void Reset()
		{
			dataPath = null;
			loadedLevelName = "";
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}
	}

	public static class Screen
	{
		public static int width { get { return 640; } }
		public static int height { get { return 1136; } }
	}
}
