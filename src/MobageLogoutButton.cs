using UnityEngine;

/// <summary>
/// Mobage logout button.
/// </summary>
public class MobageLogoutButton : DnMonoBehaviour
{
	public void OnClick()
    {
        // The SDK's own dialog handles confirmation.
        MobageSDKFacade.ShowLogoutDialog();
	}
}
