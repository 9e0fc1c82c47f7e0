using System;
using System.Collections.Generic;
using System.Linq;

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
	/// Loads the app's scores (each a dictionary with "user" and "score"), highest first.
	/// </summary>
	public static void FriendScores(Action<bool, List<object>> callback)
	{
		FacebookSDKFacade.FriendScores(delegate(bool succeeded, List<object> scores) {
			// OrderByDescending is stable, so equal scores keep the service's order.
			if (succeeded && scores != null)
				scores = scores.OrderByDescending(ScoreOf).ToList();
			if (callback != null)
				callback(succeeded, scores);
		});
	}

	private static long ScoreOf(object entry)
	{
		Dictionary<string, object> dict = entry as Dictionary<string, object>;
		object score;
		long value;
		if (dict != null && dict.TryGetValue("score", out score) && score != null && long.TryParse(score.ToString(), out value))
			return value;
		return 0L;
	}
}
