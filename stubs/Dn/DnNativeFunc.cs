// Stand-in for the maker's framework (Dn): not the original, a working replacement.
// DnNativeFunc: the device's external storage (SD card) is the folder
// persistentDataPath/ExternalStorage; it is missing when that path cannot be a folder.
using System;
using System.IO;
using UnityEngine;

public enum DnSDCardStatus { SD_CARD_OK, SD_CARD_NOT_AVAILABLE }

public static class DnNativeFunc
{
	public static string GetExternalStragePath()
	{
		return Application.persistentDataPath + "/ExternalStorage";
	}

	public static DnSDCardStatus CheckSDCard()
	{
		try
		{
			Directory.CreateDirectory(GetExternalStragePath());
			return DnSDCardStatus.SD_CARD_OK;
		}
		catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
		{
			return DnSDCardStatus.SD_CARD_NOT_AVAILABLE;
		}
	}

	// Copies the file to destPath (folders created); callback(false) when the card or the copy
	// fails.
	public static void CopyToAlbum(string srcPath, Action<bool> callback, string destPath)
	{
		bool ok = false;
		if (CheckSDCard() == DnSDCardStatus.SD_CARD_OK)
		{
			try
			{
				Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(destPath)));
				File.Copy(srcPath, destPath, true);
				ok = true;
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
			{
				Debug.Log("CopyToAlbum failed: " + e.Message);
			}
		}
		if (callback != null) callback(ok);
	}
}
