// Stand-in for the share plug-in (PostMessageSNS, the device's share chooser): not the chooser, a plain
// replacement that logs what would be shared and calls back as if it was sent.
using System;

public static class PostMessageSNS
{
	public delegate void OnPostComplete();

	public static void PostMessage2Chooser(string title, string message, string url, string imagePath, OnPostComplete onComplete)
	{
		Console.WriteLine("[Share] " + title + " | " + message + " | " + url + (string.IsNullOrEmpty(imagePath) ? "" : " | " + imagePath));
		if (onComplete != null) onComplete();
	}
}
