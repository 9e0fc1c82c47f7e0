using System;

/// <summary>
/// The game's Facebook score calls on top of FacebookSDKFacade.
/// </summary>
public static class FacebookUtil
{
	/// <summary>
	/// Posts UserDataModel.HighScore when NeedToUploadFacebookHighScore is set and clears the flag
	/// once the post succeeds. Answers true at once when nothing needs sending.
	/// </summary>
	public static void SendHighScore(Action<bool> callback)
	{
		if (!UserDataModel.NeedToUploadFacebookHighScore)
		{
			if (callback != null)
				callback(true);
			return;
		}

		FacebookSDKFacade.PostScore(UserDataModel.HighScore, delegate(bool succeeded) {
			if (succeeded)
				UserDataModel.NeedToUploadFacebookHighScore = false;
			if (callback != null)
				callback(succeeded);
		});
	}

	/// <summary>
	/// Loads the app's scores, each a dictionary with "user" and "score".
	/// </summary>
	public static void FriendScores(FacebookSDKFacade.OnLoadScores callback)
	{
		FacebookSDKFacade.FriendScores(callback);
	}
}
