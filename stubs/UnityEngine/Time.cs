// Stand-in for the Unity engine (UnityEngine): not the engine, a plain replacement that lets the
// game's scripts run in a console host. Game time, advanced by Engine.Step.
namespace UnityEngine
{
	public static class Time
	{
		static double scaledTime, fixedTime_, unscaledTime;
		static float frameDelta, unscaledDelta;
		static bool inFixed;
		internal static double fixedAccumulator;

		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		/// <summary>Scaled game time; inside FixedUpdate the time of the fixed step.</summary>
		public static float time { get { return (float)(inFixed ? fixedTime_ : scaledTime); } }
		internal static double timeAsDouble { get { return scaledTime; } }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : frameDelta; } }
		public static float smoothDeltaTime { get { return frameDelta; } }
		/// <summary>The frame's game time ignoring timeScale (the host's frames, not the wall clock), for
		/// tweens that run while the game is paused.</summary>
		public static float unscaledDeltaTime { get { return unscaledDelta; } }
		/// <summary>The host's frames' time since the start, ignoring timeScale.</summary>
		public static float realtimeSinceStartup { get { return (float)unscaledTime; } }
		public static int frameCount { get { return Runtime.frame; } }

		internal static void Advance(float seconds)
		{
			unscaledDelta = seconds;
			unscaledTime += seconds;
			frameDelta = seconds * timeScale;
			scaledTime += frameDelta;
		}
		internal static void BeginFixed() { fixedTime_ += fixedDeltaTime; inFixed = true; }
		internal static void EndFixed() { inFixed = false; }
		internal static void Reset()
		{
			scaledTime = fixedTime_ = unscaledTime = fixedAccumulator = 0;
			frameDelta = unscaledDelta = 0f;
			inFixed = false;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}
}
