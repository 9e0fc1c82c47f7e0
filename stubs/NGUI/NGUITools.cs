// Stand-in for the NGUI UI plug-in's helpers (NGUITools, NGUIText, UICamera): not NGUI, a plain
// replacement. Sounds are not played: each play writes "[Audio] <clip name>" to the console.
using UnityEngine;

public static class NGUITools
{
	// Global volume of UI sounds, kept in PlayerPrefs under "Sound" as NGUI does; 0 mutes them.
	public static float soundVolume
	{
		get { return PlayerPrefs.GetFloat("Sound", 1f); }
		set { if (soundVolume != value) { PlayerPrefs.SetFloat("Sound", value); PlayerPrefs.Save(); } }
	}

	public static void PlaySound(AudioClip clip) { PlaySound(clip, 1f, 1f); }

	// As in NGUI, a clip whose volume (times soundVolume) is 0.01 or less is not played.
	public static void PlaySound(AudioClip clip, float volume, float pitch)
	{
		if (clip == null || volume * soundVolume <= 0.01f) return;
		System.Console.WriteLine("[Audio] " + clip.name);
	}
}

public static class NGUIText
{
	// The colour as NGUI's [RRGGBB] markup writes it.
	public static string EncodeColor(Color c)
	{
		int r = Mathf.Clamp(Mathf.RoundToInt(c.r * 255f), 0, 255);
		int g = Mathf.Clamp(Mathf.RoundToInt(c.g * 255f), 0, 255);
		int b = Mathf.Clamp(Mathf.RoundToInt(c.b * 255f), 0, 255);
		return ((r << 16) | (g << 8) | b).ToString("X6");
	}
}

public class UICamera : MonoBehaviour
{
	public enum ControlScheme { Touch, Controller }

	// The host's clicks stand for touches.
	public static ControlScheme currentScheme = ControlScheme.Touch;

	// Sends a message to an active object, as NGUI sends its events (the host's clicks come this way,
	// with no argument).
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go != null && go.activeInHierarchy) go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
	}

	// The host's click, delivered from the scene's UICamera's Update, after that frame's Starts, as
	// NGUI delivers a touch.
	public static GameObject pendingClick;

	void Update()
	{
		GameObject target = pendingClick;
		pendingClick = null;
		Notify(target, "OnClick", null);
	}
}
