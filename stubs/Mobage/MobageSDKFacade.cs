// Stand-in for the Mobage SDK facade (platform: documents, community, logout, ads): not the SDK, a
// plain replacement for a device with no Mobage app: each call writes one console line; the
// community UI closes at once and no ad is ever shown (the ad popup answers as cancelled).
using System;
using Mobage.Ad;
using Mobage.Scenes;
using Mobage.Utils;
using DialogCompleteCallBackLib;
using MobageProfileApplication_2_3_0;

public static class MobageSDKFacade
{
	public enum MBG_DOCUMENT_TYPE { MBG_LEGAL, MBG_CONTACT, MBG_AGREEMENT }

	static void Log(string line) { Console.WriteLine("[Mobage] " + line); }

	public static void OpenDocument(MBG_DOCUMENT_TYPE type, OnDialogComplete onComplete = null)
	{
		Log("OpenDocument " + type);
		if (onComplete != null) onComplete();
	}

	public static void ShowLogoutDialog(OnLogoutComplete onComplete = null)
	{
		Log("ShowLogoutDialog (closed, still logged in)");
		if (onComplete != null) onComplete(false);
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
