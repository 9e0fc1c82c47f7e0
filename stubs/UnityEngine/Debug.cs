// Stand-in for the Unity engine (UnityEngine): not the engine, a plain replacement that lets the
// game's scripts run in a console host. The log goes to the console; errors are also kept in
// Engine.Errors.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool developerConsoleVisible { get; set; }
		/// <summary>True unless the host runs a release build (Engine.ReleaseBuild).</summary>
		public static bool isDebugBuild { get { return !Engine.ReleaseBuild; } }

		public static void Log(object message) { Console.WriteLine(message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.WriteLine("[Warning] " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message)
		{
			Engine.Errors.Add(message == null ? "Null" : message.ToString());
			Console.WriteLine("[Error] " + message);
		}
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception)
		{
			Engine.Errors.Add(exception.ToString());
			Console.WriteLine("[Exception] " + exception);
		}
		public static void LogException(Exception exception, Object context) { LogException(exception); }
		public static void Break() { }
		// Nothing is drawn: there is no renderer.
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f, bool depthTest = true) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0f, bool depthTest = true) { }
	}
}
