using UnityEngine;

/// <summary>
/// Plays the background music on one looping AudioSource that survives scene changes. It is muted,
/// not stopped, while UserDataModel.BgmEnabled is off, so turning it on again resumes the music.
/// </summary>
public static class BgmManager
{
	private static AudioSource audioSource;
	private static string currentPath;
	private static bool isObservingSetting = false;

	private static AudioSource Source
	{
		get
		{
			// Made on first use and again if the object was destroyed.
			if (audioSource == null)
			{
				GameObject obj = new GameObject("_BgmManager");
				Object.DontDestroyOnLoad(obj);
				audioSource = obj.AddComponent<AudioSource>();
				audioSource.loop = true;
				currentPath = null;
			}
			if (!isObservingSetting)
			{
				isObservingSetting = true;
				UserDataModel.bgmEnabledHandle += OnBgmEnabled;
			}
			return audioSource;
		}
	}

	/// <summary>
	/// Plays the clip at the Resources path in a loop. The clip already playing keeps playing,
	/// with the new volume, unless restart is set.
	/// </summary>
	public static void Play(string path, bool restart, float volume)
	{
		AudioSource source = Source;
		source.mute = !UserDataModel.BgmEnabled;
		source.volume = volume;
		if (!restart && path == currentPath && source.isPlaying)
			return;

		source.Stop();
		source.clip = Resources.Load<AudioClip>(path);
		currentPath = path;
		source.Play();
	}

	public static void Stop()
	{
		if (audioSource != null)
			audioSource.Stop();
		currentPath = null;
	}

	private static void OnBgmEnabled(bool value)
	{
		if (audioSource != null)
			audioSource.mute = !value;
	}
}
