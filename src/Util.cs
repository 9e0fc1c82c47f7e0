using UnityEngine;

/// <summary>
/// Small helpers shared by the scripts. SetX/SetY/SetZ return a copy of the vector with one
/// component replaced and can be called as v.SetY(y) or Util.SetY(v, y).
/// </summary>
public static class Util
{
	public static Vector3 SetX(this Vector3 v, float x)
	{
		v.x = x;
		return v;
	}

	public static Vector3 SetY(this Vector3 v, float y)
	{
		v.y = y;
		return v;
	}

	public static Vector3 SetZ(this Vector3 v, float z)
	{
		v.z = z;
		return v;
	}

	/// <summary>
	/// Each component is drawn from its own range, ends included.
	/// </summary>
	public static Vector3 GenerateRandomVector3(float minX, float maxX, float minY, float maxY, float minZ, float maxZ)
	{
		return new Vector3(Random.Range(minX, maxX), Random.Range(minY, maxY), Random.Range(minZ, maxZ));
	}

	/// <summary>
	/// Opens the game's store page: the App Store on iOS, the Play Store app on Android and the
	/// Play Store web page anywhere else.
	/// </summary>
	public static void OpenReviewPage()
	{
		string url;
		switch (Application.platform)
		{
		case RuntimePlatform.IPhonePlayer:
			url = "itms-apps://itunes.apple.com/app/id" + Const.APP_STORE_ID;
			break;
		case RuntimePlatform.Android:
			url = "market://details?id=" + Const.GOOGLE_PLAY_ID;
			break;
		default:
			url = "https://play.google.com/store/apps/details?id=" + Const.GOOGLE_PLAY_ID;
			break;
		}
		Application.OpenURL(url);
	}

	public static void SetLayerRecursively(GameObject obj, int layer)
	{
		obj.layer = layer;
		foreach (Transform child in obj.transform)
		{
			SetLayerRecursively(child.gameObject, layer);
		}
	}
}
