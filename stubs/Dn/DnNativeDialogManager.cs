// Stand-in for the maker's framework (Dn): not the original, a working replacement.
// DnNativeDialogManager: the device's native alert. Opening one logs it; it stays open, above
// everything, until the host presses a button, it is closed by id, or (when cancelable) the back
// key cancels it.
using System;
using System.Collections.Generic;

public static class DnNativeDialogManager
{
	public class Alert
	{
		public int Id { get; internal set; }
		public string Title { get; internal set; }
		public string Message { get; internal set; }
		public string[] Labels { get; internal set; }
		public bool Cancelable { get; internal set; }
		internal Action<int> onButtonClick;
		internal Action onCancel;
	}

	static readonly List<Alert> alerts = new List<Alert>();
	static int nextId = 1;

	// Oldest first; the last one is on top.
	public static IList<Alert> OpenAlerts
	{
		get { DnFramework.Sync(); return alerts.AsReadOnly(); }
	}

	public static int OpenAlertDialog(string title, string message, string[] labels, Action<int> onButtonClick, bool cancelable, Action onCancel)
	{
		DnFramework.Ensure();
		var alert = new Alert { Id = nextId++, Title = title ?? "", Message = message ?? "", Labels = labels ?? new string[0], Cancelable = cancelable, onButtonClick = onButtonClick, onCancel = onCancel };
		alerts.Add(alert);
		Console.WriteLine("[Alert] " + alert.Title + " / " + alert.Message + " [" + string.Join(", ", alert.Labels) + "]");
		return alert.Id;
	}

	public static void CloseAlertDialog(int id)
	{
		DnFramework.Sync();
		alerts.RemoveAll(a => a.Id == id);
	}

	// Presses button `index` of the top alert: closes it, then calls its onButtonClick. False
	// when no alert is open or it has no such button.
	public static bool PressButton(int index)
	{
		DnFramework.Sync();
		if (alerts.Count == 0) return false;
		var alert = alerts[alerts.Count - 1];
		if (index < 0 || index >= alert.Labels.Length) return false;
		alerts.Remove(alert);
		if (alert.onButtonClick != null) alert.onButtonClick(index);
		return true;
	}

	// The back key while an alert is open: a cancelable one closes and calls onCancel; either way
	// the key goes no further.
	internal static bool BackKey()
	{
		if (alerts.Count == 0) return false;
		var alert = alerts[alerts.Count - 1];
		if (!alert.Cancelable) return true;
		alerts.Remove(alert);
		if (alert.onCancel != null) alert.onCancel();
		return true;
	}

	internal static void Clear()
	{
		alerts.Clear();
		nextId = 1;
	}
}
