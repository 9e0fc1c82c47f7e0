/*
 * Wraps UnityEngine.Debug in a class of the same name in the global namespace. C# name lookup
 * prefers this class over the imported UnityEngine type, so unqualified Debug calls in these files
 * go through it. Log, LogWarning, Break, DrawLine and DrawRay do nothing outside a debug build.
 * LogError and LogException always forward.
 */
using System;
using UnityEngine;


public static class Debug
{
	public static bool developerConsoleVisible
	{
		get
		{
			return UnityEngine.Debug.developerConsoleVisible;
		}
		set
		{
			UnityEngine.Debug.developerConsoleVisible = value;
		}
	}

	public static bool isDebugBuild
	{
		get
		{
			return UnityEngine.Debug.isDebugBuild;
		}
	}

	public static void Break()
	{
		if (isDebugBuild == false)
		{
			return;
		}
		
		UnityEngine.Debug.Break();
	}
	
	public static void Log(object message)
	{
		if (isDebugBuild == false)
		{
			return;
		}
		
		UnityEngine.Debug.Log(message);
	}
	
	public static void Log(object message, UnityEngine.Object context)
	{
		if (isDebugBuild == false)
		{
			return;
		}
		
		UnityEngine.Debug.Log(message, context);
	}
	
	public static void LogWarning(object message)
	{
		if (isDebugBuild == false)
		{
			return;
		}
		
		UnityEngine.Debug.LogWarning(message);
	}
	
	public static void LogWarning(object message, UnityEngine.Object context)
	{
		if (isDebugBuild == false)
		{
			return;
		}
		
		UnityEngine.Debug.LogWarning(message, context);
	}
	
	/// <summary>
	/// Errors are logged in every build, unlike Log and LogWarning.
	/// </summary>
	public static void LogError(object message)
	{
		UnityEngine.Debug.LogError(message);

	}
	
	public static void LogError(object message, UnityEngine.Object context)
	{
		UnityEngine.Debug.LogError(message, context);
	}
	
	public static void LogException(Exception exception)
	{
		UnityEngine.Debug.LogException(exception);
	}
	
	public static void LogException(Exception exception, UnityEngine.Object context)
	{
		UnityEngine.Debug.LogException(exception, context);
	}

	public static void DrawLine(Vector3 start, Vector3 end)
	{
		if (isDebugBuild == false)
		{
			return;
		}
		
		// Fills in the longer overload's defaults (white, zero duration, depth test on); that
		// overload checks the build flag again.
		Color color = Color.white;
		float duration = 0F;
		bool depthTest = true;
		DrawLine(start, end, color, duration, depthTest);
	}
	
	public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0F, bool depthTest = true)
	{
		if (isDebugBuild == false)
		{
			return;
		}
		
		UnityEngine.Debug.DrawLine(start, end, color, duration, depthTest);
	}
	
	public static void DrawRay(Vector3 start, Vector3 dir)
	{
		if (isDebugBuild == false)
		{
			return;
		}
		
		// Same defaults as the short DrawLine overload.
		Color color = Color.white;
		float duration = 0F;
		bool depthTest = true;
		DrawRay(start, dir, color, duration, depthTest);
	}
	
	public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0F, bool depthTest = true)
	{
		if (isDebugBuild == false)
		{
			return;
		}
		
		UnityEngine.Debug.DrawRay(start, dir, color, duration, depthTest);
	}
}
