// Stand-in for the maker's framework (Dn): not the original, a working replacement.
// DnSceneManager: a stack of scene names loaded through Application.LoadLevel. When empty, or
// when a scene was loaded around it (Application.LoadLevel called directly), the stack starts
// again from the loaded level, cut back to it if it is on the stack.
using System.Collections.Generic;
using UnityEngine;

public enum SceneChangeMode { GoTo, Push, Pop, PopToRoot }

public static class DnSceneManager
{
	static readonly List<string> stack = new List<string>();
	static string pending;	// asked for in this frame; LoadLevel takes effect at the frame's end
	static int pendingFrame;

	// Replaces the current scene: the scenes below it stay.
	public static void GoToScene(string name)
	{
		Sync();
		Load(name);
		if (stack.Count > 0) stack.RemoveAt(stack.Count - 1);
		stack.Add(name);
	}

	public static void PushScene(string name)
	{
		Sync();
		Load(name);
		stack.Add(name);
	}

	// Back to the scene below; nothing happens on the root scene.
	public static void PopScene()
	{
		Sync();
		if (stack.Count < 2) return;
		Load(stack[stack.Count - 2]);
		stack.RemoveAt(stack.Count - 1);
	}

	// Loads the root scene (again, when it is the current one).
	public static void PopToRoot()
	{
		Sync();
		if (stack.Count == 0) return;
		Load(stack[0]);
		stack.RemoveRange(1, stack.Count - 1);
	}

	public static void CloseApp()
	{
		Application.Quit();
	}

	static void Load(string name)
	{
		Application.LoadLevel(name);
		DnFramework.Ensure();
		pending = name;
		pendingFrame = Time.frameCount;
	}

	static void Sync()
	{
		DnFramework.Sync();
		string loaded = Application.loadedLevelName;
		if (pending != null)
		{
			if (loaded != pending && Time.frameCount == pendingFrame) return;
			pending = null;
		}
		if (string.IsNullOrEmpty(loaded) || (stack.Count > 0 && stack[stack.Count - 1] == loaded)) return;
		int i = stack.LastIndexOf(loaded);
		if (i < 0) { stack.Clear(); stack.Add(loaded); }
		else stack.RemoveRange(i + 1, stack.Count - i - 1);
	}

	internal static void Clear()
	{
		stack.Clear();
		pending = null;
	}
}
