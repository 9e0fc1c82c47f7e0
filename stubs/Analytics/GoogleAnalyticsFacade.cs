// Stand-in for the Google Analytics plug-in facade: not the plug-in, a plain replacement that writes
// each screen view or event to the console instead of sending it.
using System;

public static class GoogleAnalyticsFacade
{
	public static void LogGoogleAnalytics(string screenName)
	{
		Console.WriteLine("[Analytics] screen " + screenName);
	}

	public static void LogGoogleAnalyticsEvent(string category, string action, string label, long value)
	{
		Console.WriteLine("[Analytics] event " + category + "/" + action + "/" + label + "/" + value);
	}
}
