using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test on a clean engine with the host's scenes and prefabs registered, the save data
/// in a folder of its own and the console captured.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "mashi-test-" + Guid.NewGuid().ToString("N"));
	protected readonly StringWriter console = new StringWriter();
	/// <summary>The game's master data as the build copies it.</summary>
	protected static readonly string masterPath = Path.Combine(AppContext.BaseDirectory, "Resources", "Master");
	readonly TextWriter standardOutput = Console.Out;

	protected GameTest()
	{
		Console.SetOut(console);
		Engine.Reset();
		Engine.SetDataPath(dataPath);
		Scenes.Register();
		UserDataModel.LoadData();
		GameDebugPanel.isFoodFallMode = GameDebugPanel.isNoGuiltyMode = GameDebugPanel.isTheWorld = false;
	}

	public void Dispose()
	{
		Console.SetOut(standardOutput);
		Engine.Reset();
		if (Directory.Exists(dataPath))
		{
			Directory.Delete(dataPath, true);
		}
	}

	protected static GameCore Core
	{
		get { return UnityEngine.Object.FindObjectOfType<GameCore>(); }
	}

	/// <summary>Loads a scene (at the end of a frame, as the engine does) and runs its first frame.</summary>
	protected static void Load(string scene)
	{
		Application.LoadLevel(scene);
		Engine.Step();
		Engine.Step();
	}

	protected static string Run(string command)
	{
		return Host.Run(command);
	}

	/// <summary>From the title to a round in play: start, wait for the cut-in, skip it.</summary>
	protected static void StartRound(bool tutorialShown = true)
	{
		SetTutorialShown(tutorialShown);
		Load("title");
		Run("click StartButton");
		Host.Wait(4f);
		Run("click SkipButton");
		Host.Wait(2f);
	}

	/// <summary>GameCore shows the how-to-play once per app run, through a static flag.</summary>
	protected static void SetTutorialShown(bool shown)
	{
		typeof(GameCore).GetField("isAlreadyShowTutorial", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, shown);
	}

	/// <summary>Throws the food (101 unless given) with a tap at the screen's centre, which aims at the bowl, and waits for it to land.</summary>
	protected static void Throw(int food = 101)
	{
		Core.NextFoodId = food;
		Run("tap 320 568");
		Host.Wait(1.5f);
	}

	/// <summary>Gives up, waits for the finish sequence, taps and waits for the result dialog.</summary>
	protected static ResultDialog FinishRound()
	{
		Run("click GiveUpButton");
		Host.Wait(0.5f);
		Run("click GiveUpExecuteButton");
		Host.Wait(6f);
		Run("tap 320 568");
		Host.Wait(12f);
		return UnityEngine.Object.FindObjectOfType<ResultDialog>();
	}
}
