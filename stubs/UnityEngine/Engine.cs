// Stand-in for the Unity engine (UnityEngine): not the engine, a plain replacement that lets the
// game's scripts run in a console host. Engine is the stand-in's own class for the host: scenes,
// prefabs, layers, frames, input, and a reset between tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameSeconds = 1f / 30f;
		/// <summary>Debug.isDebugBuild is !ReleaseBuild.</summary>
		public static bool ReleaseBuild;
		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested;
		/// <summary>Every Debug.LogError / LogException message (script exceptions included) since the last Reset.</summary>
		public static readonly List<string> Errors = new List<string>();

		/// <summary>Destroys every object (DontDestroyOnLoad ones and assets too, without running their
		/// scripts), clears the scene, prefab and layer registries and puts time, input, physics and
		/// the application's state back to their start.</summary>
		public static void Reset()
		{
			Runtime.Reset();
			Physics.Reset();
			Time.Reset();
			Input.Reset();
			LayerMask.layers.Clear();
			Resources.Reset();
			Application.Reset();
			PlayerPrefs.Reset();
			ReleaseBuild = false;
			QuitRequested = false;
			Errors.Clear();
		}

		/// <summary>Application.LoadLevel(name) runs build; the objects it makes wake (Awake, OnEnable)
		/// when it returns, as a loaded scene's do.</summary>
		public static void RegisterScene(string name, Action build) { Runtime.scenes[name] = build; }
		public static void RegisterLayer(string name, int layer) { LayerMask.layers[name] = layer; }

		/// <summary>Makes the object's GameObject an asset (a prefab): it leaves its parent, its scripts
		/// never run, FindObjectOfType does not see it and LoadLevel keeps it. Instantiate gives live
		/// clones. Returns obj.</summary>
		public static T Asset<T>(T obj) where T : Object
		{
			GameObject go = Runtime.GameObjectOf(obj);
			if (go == null) return obj;
			bool was = go.activeInHierarchy;
			go.asset = true;
			if (go.transform.parent != null) go.transform.SetParent(null, true);
			else if (was) Runtime.Deactivate(go);
			return obj;
		}
		/// <summary>Asset(prefab), and Resources.Load(path) gives it.</summary>
		public static void RegisterPrefab(string path, Object prefab)
		{
			Asset(prefab);
			Resources.prefabs[path] = Runtime.GameObjectOf(prefab);
		}

		/// <summary>One frame of FrameSeconds game time.</summary>
		public static void Step() { Runtime.Step(); }

		/// <summary>Mouse button 0 and the pointer position, in force from the next Step.</summary>
		public static void SetMouse(bool held, Vector3 position) { Input.Set(held, position); }
		/// <summary>Input.GetAxis("Mouse ScrollWheel") for the next Step only.</summary>
		public static void Scroll(float delta) { Input.AddScroll(delta); }
		/// <summary>GetKeyDown(key) for the next Step only.</summary>
		public static void PressKey(KeyCode key) { Input.Press(key); }

		/// <summary>persistentDataPath = dir, temporaryCachePath = dir/cache.</summary>
		public static void SetDataPath(string dir) { Application.SetDataPath(dir); PlayerPrefs.Reset(); }
	}
}
