/*
 * Starts a Facebook login with the configured permission scope on click, and only logs the
 * returned state and user id.
 */
using UnityEngine;

public class FBLoginButton : MonoBehaviour {
	public void OnClick() {
		FacebookSDKFacade.Login(Const.FACEBOOK_SCOPE, OnLoginComplete);
	}
	
	void OnLoginComplete(FacebookSDKFacade.FACEBOOK_RESPONSE_STATE state, string userId = ""){
		Debug.Log("FB Login state:" + state + " userId:" + userId);
	}
}
