// Stand-in for the Mobage SDK facade (platform: documents, community, logout, ads): not the SDK, a
// plain replacement for a device with no Mobage app: each call writes one console line; the
// community UI closes at once and no ad is ever shown (the ad popup answers as cancelled).
using System;
using Mobage.Ad;
using Mobage.Scenes;
using Mobage.Utils;
using DialogCompleteCallBackLib;

public static class MobageSDKFacade
{
	public enum MBG_DOCUMENT_TYPE { MBG_CONTACT }

	static void Log(string line) { Console.WriteLine("[Mobage] " + line); }

	public static void OpenDocument(MBG_DOCUMENT_TYPE type)
	{
		Log("OpenDocument " + type);
	}

	public static void ShowLogoutDialog()
	{
		Log("ShowLogoutDialog (closed, still logged in)");
	}

	public static void ShowCommunityUI(OnDialogComplete onComplete)
	{
		Log("ShowCommunityUI (closed)");
		if (onComplete != null) onComplete();
	}

	public static void ShowAdIconListView(IconListView.BannerPosition position, FrameId frameId, AdTappedHandler onTapped)
	{
		Log("ShowAdIconListView " + position + " " + frameId + " (no ads)");
	}

	public static void HideAdIconListView()
	{
		Log("HideAdIconListView");
	}

	public static void ShowAdPopupDialog(FrameId frameId, AdTappedHandler onTapped, AdClosedHandler onCancelled)
	{
		Log("ShowAdPopupDialog " + frameId + " (no ad: cancelled)");
		if (onCancelled != null) onCancelled(null, EventArgs.Empty);
	}
}
