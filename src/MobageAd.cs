/*
 * Shows the Mobage ad icon list at the right edge while this object is enabled and hides it when
 * the object is disabled. Each icon tap logs an analytics event. This object's own UISprite is
 * switched off every time the list is shown.
 */
using UnityEngine;
using Mobage.Ad;

/// <summary>
/// Mobage SDKの広告アイコンを表示する
/// </summary>
public class MobageAd : MonoBehaviour
{
	// Use this for initialization
	void Start()
    {
        Show();
    }

    void OnEnable()
    {
        Show();
    }

    void OnDisable()
    {
        Hide();
    }

    void Show()
    {
        gameObject.GetComponent<UISprite>().enabled = false;
        MobageSDKFacade.ShowAdIconListView(IconListView.BannerPosition.RIGHT, FrameId.STANDARD, delegate(object sender, System.EventArgs e) {
                GoogleAnalyticsFacade.LogGoogleAnalyticsEvent ("Ad", "IconListTapped", "AdIconListTapped", 0);
            });
    }

    void Hide()
    {
        MobageSDKFacade.HideAdIconListView();
    }
}
