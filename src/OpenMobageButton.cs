/*
 * Click handler that blocks touches through TouchGuard until the Mobage community UI calls back,
 * then releases them.
 */
using UnityEngine;
using DialogCompleteCallBackLib;

/// <summary>
/// Open mobage button.
/// </summary>
public class OpenMobageButton : MonoBehaviour
{
	public void OnClick()
	{
        TouchGuard.Guard(true);
        MobageSDKFacade.ShowCommunityUI(delegate (){
            TouchGuard.Guard(false);
        });
		Debug.Log ("Mobage");
	}
}
