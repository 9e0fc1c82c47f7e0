// Stand-in for the Unity engine (UnityEngine): not the engine, a plain replacement that lets the
// game's scripts run in a console host. Input as the host sets it (Engine.SetMouse, Scroll,
// PressKey), in force from the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
	}

	public static class Input
	{
		static bool held, wasHeld, nextHeld;
		static Vector3 position, nextPosition;
		static float scroll, nextScroll;
		static HashSet<KeyCode> keys = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get { return position; } }
		/// <summary>Button 0 only: the host's mouse (or finger).</summary>
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && held && !wasHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !held && wasHeld; }
		/// <summary>"Mouse ScrollWheel": what Engine.Scroll gave for this frame; other axes 0.</summary>
		public static float GetAxis(string axisName) { return axisName == "Mouse ScrollWheel" ? scroll : 0f; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

		internal static void Set(bool isHeld, Vector3 at) { nextHeld = isHeld; nextPosition = at; }
		internal static void AddScroll(float delta) { nextScroll += delta; }
		internal static void Press(KeyCode key) { nextKeys.Add(key); }
		internal static void BeginFrame()
		{
			wasHeld = held; held = nextHeld;
			position = nextPosition;
			scroll = nextScroll; nextScroll = 0f;
			keys = nextKeys; nextKeys = new HashSet<KeyCode>();
		}
		internal static void Reset()
		{
			held = wasHeld = nextHeld = false;
			position = nextPosition = Vector3.zero;
			scroll = nextScroll = 0f;
			keys.Clear(); nextKeys.Clear();
		}
	}
}
