using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test on a clean engine with the host's scenes and prefabs registered and the save
/// data in a folder of its own.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "mashi-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Engine.Reset();
		Engine.SetDataPath(dataPath);
		Scenes.Register();
		UserDataModel.LoadData();
	}

	public void Dispose()
	{
		Engine.Reset();
		if (Directory.Exists(dataPath))
		{
			Directory.Delete(dataPath, true);
		}
	}

	/// <summary>Loads a scene and runs its first frame.</summary>
	protected static void Load(string scene)
	{
		Application.LoadLevel(scene);
		Engine.Step();
	}

	protected static string Run(string command)
	{
		return Host.Run(command);
	}
}
