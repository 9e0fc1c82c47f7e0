// The host's input and output: typed commands become taps, drags, scrolls, UI clicks, the back key
// and frames, and the screen is printed as text (the renderer's stand-in).
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Host
{
	/// <summary>Runs one typed command and returns the screen after it.</summary>
	public static string Run(string line)
	{
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string note = "";
		switch (words.Length > 0 ? words[0] : "")
		{
		case "tap": Tap(Number(words, 1), Number(words, 2)); break;
		case "drag": Drag(Number(words, 1), Number(words, 2)); break;
		case "scroll": Engine.Scroll(Number(words, 1)); Engine.Step(); break;
		case "click": note = Click(string.Join(" ", words.Skip(1))) ? "" : "(nothing to click)\n"; break;
		case "choose": note = Choose(words.Length > 1 ? words[1] : "", string.Join(" ", words.Skip(2))) ? "" : "(no such list or item)\n"; break;
		case "network": Application.internetReachability = words.Length > 1 && words[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; break;
		case "back": Engine.PressKey(KeyCode.Escape); Engine.Step(); break;
		case "alert": note = DnNativeDialogManager.PressButton((int)Number(words, 1)) ? "" : "(no alert)\n"; break;
		case "wait": Wait(Number(words, 1)); break;
		case "look": break;
		default: note = "commands: tap X Y, drag DX DY, scroll D, click NAME, choose LIST ITEM, network on|off, back, alert N, wait S, look, quit\n"; break;
		}
		return note + Look();
	}

	static float Number(string[] words, int index)
	{
		return words.Length > index ? float.Parse(words[index], CultureInfo.InvariantCulture) : 0f;
	}

	public static void Wait(float seconds)
	{
		for (int i = 0; i < Mathf.CeilToInt(seconds / Engine.FrameSeconds); i++)
		{
			Engine.Step();
		}
	}

	public static void Tap(float x, float y)
	{
		Engine.SetMouse(true, new Vector3(x, y, 0f));
		Engine.Step();
		Engine.SetMouse(false, new Vector3(x, y, 0f));
		Engine.Step();
	}

	/// <summary>Presses at the screen's centre, moves by (dx, dy) over five frames and lets go.</summary>
	public static void Drag(float dx, float dy)
	{
		Vector3 centre = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
		for (int i = 0; i <= 5; i++)
		{
			Engine.SetMouse(true, centre + new Vector3(dx, dy, 0f) * i / 5f);
			Engine.Step();
		}
		Engine.SetMouse(false, centre + new Vector3(dx, dy, 0f));
		Engine.Step();
	}

	/// <summary>The newest active object of that name.</summary>
	public static GameObject Find(string name)
	{
		return UnityEngine.Object.FindObjectsOfType<Transform>().FirstOrDefault(t => t.name == name)?.gameObject;
	}

	/// <summary>A UI click as NGUI's UICamera sends it: OnClick to the object from the next frame's
	/// Update, then one more frame to show its result; refused while TouchGuard is on.</summary>
	public static bool Click(string name)
	{
		GameObject target = Find(name);
		if (target == null || TouchGuard.IsGuarded)
		{
			return false;
		}
		UICamera.pendingClick = target;
		Engine.Step();
		Engine.Step();
		return true;
	}

	/// <summary>Selects the first item of the named popup list that starts with the given text, through
	/// the list's value, as a user's choice does: the list opens in one frame and the item is picked
	/// after it; refused while TouchGuard is on.</summary>
	public static bool Choose(string name, string item)
	{
		UIPopupList list = Find(name)?.GetComponent<UIPopupList>();
		string chosen = list?.items.FirstOrDefault(i => i.StartsWith(item));
		if (chosen == null || TouchGuard.IsGuarded)
		{
			return false;
		}
		Engine.Step();
		list.value = chosen;
		Engine.Step();
		return true;
	}

	/// <summary>The screen as text: scene, game state, visible widgets, popup lists' selected items and
	/// open native alerts.</summary>
	public static string Look()
	{
		var text = new StringBuilder("== " + Application.loadedLevelName);
		GameCore core = UnityEngine.Object.FindObjectOfType<GameCore>();
		if (core != null)
		{
			text.Append(" | " + core.GameState);
		}
		text.AppendLine(TouchGuard.IsGuarded ? " | touch guarded" : "");
		foreach (UIWidget widget in UnityEngine.Object.FindObjectsOfType<UIWidget>().Reverse())
		{
			if (!widget.enabled || Alpha(widget.transform) <= 0f)
			{
				continue;
			}
			string shown = widget is UILabel ? "\"" + ((UILabel)widget).text + "\"" : widget is UISprite ? "[" + ((UISprite)widget).spriteName + "]" + (((UISprite)widget).fillAmount < 1f ? " " + Mathf.RoundToInt(((UISprite)widget).fillAmount * 100f) + "%" : "") : "";
			UIToggle toggle = widget.GetComponent<UIToggle>();
			text.AppendLine("  " + widget.name + " " + shown + (toggle != null ? (toggle.value ? " on" : " off") : ""));
		}
		foreach (UIPopupList list in UnityEngine.Object.FindObjectsOfType<UIPopupList>().Reverse())
		{
			if (list.enabled && Alpha(list.transform) > 0f)
			{
				text.AppendLine("  " + list.name + " <" + list.value + ">");
			}
		}
		foreach (var alert in DnNativeDialogManager.OpenAlerts)
		{
			text.AppendLine("  ALERT " + alert.Title + " / " + alert.Message + " " + string.Join(" ", alert.Labels.Select((l, i) => i + ":" + l)));
		}
		return text.ToString();
	}

	static float Alpha(Transform transform)
	{
		float alpha = 1f;
		for (Transform t = transform; t != null; t = t.parent)
		{
			UIWidget w = t.GetComponent<UIWidget>();
			alpha *= w != null ? w.alpha : 1f;
		}
		return alpha;
	}
}
