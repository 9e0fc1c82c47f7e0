using UnityEngine;

/// <summary>
/// Open policy button.
/// </summary>
public class OpenPolicyButton : DnMonoBehaviour
{
    public void OnClick()
    {
        // app_id is a placeholder in the query string.
        Application.OpenURL("http://sp.mbga.jp/_pf_privacy_policy?app_id=YOUR_APP_ID");
    }
}
