/*
 * Drives a Facebook publish-permission toggle. Awake dims and disables the toggle until an
 * asynchronous permission check answers, then sets its start state from the result and restores
 * it. Turning the toggle on hides the debug indicator, if one exists, and starts a login; turning
 * it off logs out. The login callback shows an alert and unchecks the toggle unless login
 * succeeded. A frame later it shows the indicator again.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(UIToggle))]
public class CheckboxFacebook : DnMonoBehaviour
{
    void Awake()
    {
        UIToggle toggle = GetComponent<UIToggle>();
        // The toggle stays off and half-transparent until the permission callback below enables it
        // and restores full alpha.
        toggle.enabled = false;
        this.GetComponent<UISprite>().alpha = 0.5f;
        this.GetComponent<UIImageButton>().isEnabled = false;

        // Register delegate to notify toggle button operation
        EventDelegate.Add(toggle.onChange, Toggle);

        FacebookSDKFacade.HasPermissions("publish_actions", delegate(bool succeed) {
            toggle.startsActive = succeed;
            toggle.enabled = true;
            this.GetComponent<UISprite>().alpha = 1.0f;
            this.GetComponent<UIImageButton>().isEnabled = true;
        });
    }

    /// <summary>
    /// トグルボタン押下コールバック.
    /// UIToggleのOnChangeイベント登録で指定すると、トグルボタン操作をフックできる
    /// enableが有効な時のみコールバックする。
    /// </summary>
    public void Toggle()
    {
        if (enabled)
        {
            if (UIToggle.current.value)
            {
                if (DnDebugIndicator.HasInstance)
                {
                    DnDebugIndicator.Instance.gameObject.SetActive(false);
                }
                FacebookSDKFacade.Login("publish_actions", OnLoginComplete);
            }
            else
            {
                FacebookSDKFacade.Logout();
            }
        }
    }

    private void OnLoginComplete(FacebookSDKFacade.FACEBOOK_RESPONSE_STATE state, string userId = "")
    {
        Debug.Log("login result " + state);

        // Any state other than SUCCEEDED counts as failure. The alert uses the failed text only
        // for FAILED and the canceled text for every other state, and the toggle is reset to off.
        if (state != FacebookSDKFacade.FACEBOOK_RESPONSE_STATE.SUCCEEDED)
        {
            string message;
            if (state == FacebookSDKFacade.FACEBOOK_RESPONSE_STATE.FAILED)
            {
                message = DnLocalizationManager.Get("facebook_login_failed");
            }
            else
            {
                message = DnLocalizationManager.Get("facebook_login_canceled");
            }

            string[] labels = new string[] { DnLocalizationManager.Get("ok") };
            Dialog.OpenAlert(string.Empty, message, labels, null, true, null, transform.parent);

            UIToggle toggle = GetComponent<UIToggle>();
            toggle.value = false;
        }

        // Logger
        GoogleAnalyticsFacade.LogGoogleAnalyticsEvent("Facebook", "ConnectOnAtConfig",
            "FacebookConnectOnAtConfig", 0);

        // This runs whatever the login result, as does the analytics event above.
        if (DnDebugIndicator.HasInstance)
        {
            StartCoroutine(Timeout());
        }
    }

    /// <summary>
    /// Waits one frame before re-showing the debug indicator that Toggle hid before the login.
    /// </summary>
    private IEnumerator Timeout()
    {
        yield return null;
        DnDebugIndicator.Instance.gameObject.SetActive(true);
    }
}
