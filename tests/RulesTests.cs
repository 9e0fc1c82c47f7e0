/*
 * Checks the game's rules mostly without a scene. Round builds a GameDataModel and saves it
 * through SavePlayResults, which updates the static UserDataModel save data that the asserts read.
 * Because of this, rounds saved in one test build on each other in order. Play loads the game
 * scene and skips the cut-in for the tests that need a live GameCore. Restart reloads the save
 * data from the test's own folder to check what was really stored.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The game's rules: scoring, saved results, unlocks, draws, guilt and the camera.</summary>
public class RulesTests : GameTest
{
	/// <summary>Saves one round of the customer's with these calories (no height, so score = calories).</summary>
	static PlayResults Round(int customerId, int calories, int foodId = 0, int throws = 0)
	{
		// Throws, when given, are added before saving, so unlock conditions on throw counts see
		// them.
		var round = new GameDataModel(calories, Const.MAX_GUILTY_POINT, Const.FIRST_GIVE_ABURA_HEIGHT, customerId, 0);
		if (throws > 0)
		{
			round.AddThrowCount(foodId, throws);
		}
		return round.SavePlayResults();
	}

	/// <summary>Loads the game scene and skips the cut-in until the round is being played.</summary>
	static GameCore Play()
	{
		Load("game");
		GameCore core = Object.FindObjectOfType<GameCore>();
		// Tries up to 300 times, 0.1 s apart (30 s of simulated time), clicking SkipButton until
		// play begins.
		for (int i = 0; i < 300 && core.GameState != GameState.Playing; i++)
		{
			Host.Wait(0.1f);
			Host.Click("SkipButton");
		}
		Assert.Equal(GameState.Playing, core.GameState);
		return core;
	}

	[Fact]
	public void RankIsTheHighestResultCommentThresholdTheCaloriesReach()
	{
		// Customer 101's thresholds: rank 1 at 700 ... rank 5 at 1500.
		Assert.Equal(0, new GameDataModel(699, 100f, 50, 101, 0).Rank);
		// 700 reaches rank 1, 1499 stays at rank 4 and anything from 1500 up is rank 5. Customer
		// 999 has no thresholds and gives rank 0.
		Assert.Equal(1, new GameDataModel(700, 100f, 50, 101, 0).Rank);
		Assert.Equal(4, new GameDataModel(1499, 100f, 50, 101, 0).Rank);
		Assert.Equal(5, new GameDataModel(99999, 100f, 50, 101, 0).Rank);
		Assert.Equal(0, new GameDataModel(99999, 100f, 50, 999, 0).Rank);
	}

	[Fact]
	public void ScoreIsCaloriesTimesOnePlusHeightInMetresToATenthRoundedDown()
	{
		var round = new GameDataModel(999, 100f, 50, 101, 0);
		round.RamenHeight = 12.6f; // 126 cm
		// Float equality here is exact, so HeightBonusFactor must yield exactly 2.3f.
		Assert.Equal(2.3f, round.HeightBonusFactor);
		Assert.Equal(2297, round.Score); // 999 × 2.3 = 2297.7
	}

	[Fact]
	public void SavedResultsKeepTheFiveHighestScoresAndFlagOnlyANewBest()
	{
		// A save reports isHighScore only when it beats the best so far: 100, 300 and 500 do,
		// while 200 and 400 do not. All five still enter the list, kept highest first.
		Assert.True(Round(101, 100).isHighScore);
		Assert.True(Round(101, 300).isHighScore);
		Assert.False(Round(101, 200).isHighScore);
		Assert.True(Round(101, 500).isHighScore);
		Assert.False(Round(101, 400).isHighScore);
		Assert.Equal(new[] { 500, 400, 300, 200, 100 }, UserDataModel.HighScores.Select(s => s.score));

		// A score equal to the lowest of five entries does not enter the list. One equal to the
		// best enters, pushing out 100, but it is not a new best and leaves the upload flag off.
		// Seven rounds make PlayCount 7 and TotalCalorie 100+300+200+500+400+100+500 = 2100.
		PlayResults tieWithLowest = Round(101, 100);
		Assert.False(tieWithLowest.isInHighScores);
		Assert.Equal(new[] { 500, 400, 300, 200, 100 }, UserDataModel.HighScores.Select(s => s.score));

		UserDataModel.NeedToUploadFacebookHighScore = false;
		PlayResults tieWithBest = Round(101, 500);
		Assert.True(tieWithBest.isInHighScores);
		Assert.False(tieWithBest.isHighScore);
		Assert.False(UserDataModel.NeedToUploadFacebookHighScore);
		Assert.Equal(new[] { 500, 500, 400, 300, 200 }, UserDataModel.HighScores.Select(s => s.score));
		Assert.Equal(7, UserDataModel.PlayCount);
		Assert.Equal(2100L, UserDataModel.TotalCalorie);
	}

	[Fact]
	public void FoodsUnlockByTheirMasterConditionsAndNeverFood108()
	{
		Assert.Equal(new[] { 101, 102, 103, 104, 105, 106 }, UserDataModel.UnlockedFood.OrderBy(id => id));

		UserDataModel.TotalCalorie = 2998;
		// With TotalCalorie at 2998, a round of 1 makes 2999 and unlocks nothing.
		Assert.Empty(Round(101, 1).unlockedFoods);
		Assert.Equal(new[] { 107 }, Round(101, 1).unlockedFoods);   // 3000 kcal in total
		Assert.Equal(new[] { 109 }, Round(101, 0).unlockedFoods);   // the 3rd play
		// The fourth play, with 99 throws of food 101, unlocks nothing; one more throw brings the
		// count to 100.
		Assert.Empty(Round(101, 0, 101, 99).unlockedFoods);
		Assert.Equal(new[] { 111, 112 }, Round(101, 0, 101, 1).unlockedFoods); // bean sprouts thrown 100 times; the 5th play

		UserDataModel.TotalCalorie = 1000000;
		UserDataModel.PlayCount = 100;
		// With totals far past every condition, 50 throws of food 103 unlock the remaining foods
		// except 108, which no condition unlocks.
		Assert.Equal(new[] { 110, 113, 114, 115 }, Round(101, 0, 103, 50).unlockedFoods);
		Assert.DoesNotContain(108, UserDataModel.UnlockedFood);
	}

	[Fact]
	public void RankFiveWithTheCurrentCustomerBringsTheNextOneAndTheLastClearsAll()
	{
		Assert.Equal(101, UserDataModel.CurrentCustomer);
		// 1499 stays below rank 5, and rank 5 with a customer other than the current one changes
		// nothing. Only 1500 with customer 101 moves the game on to 102.
		Round(101, 1499);
		Assert.Equal(101, UserDataModel.CurrentCustomer);
		Round(102, 2000);
		Assert.Equal(101, UserDataModel.CurrentCustomer);
		Assert.False(Round(101, 1500).isAllClear);
		Assert.Equal(102, UserDataModel.CurrentCustomer);

		UserDataModel.CurrentCustomer = 108;
		// Rank 5 with customer 108 as current reports all clear and sets CurrentCustomer to 0.
		Assert.True(Round(108, 5000).isAllClear);
		Assert.Equal(0, UserDataModel.CurrentCustomer);
	}

	[Theory]
	[InlineData("s", "t", true, "s?tag=t&encrypt=true&password=p")]
	[InlineData("s", "t", false, "s?tag=t")]
	[InlineData("s", "", true, "s?encrypt=true&password=p")]
	[InlineData("s", "", false, "s")]
	public void SaveKeysNameTheFileTagAndEncryption(string file, string tag, bool encrypt, string key)
	{
		// The tag and the encryption password are appended as query parameters, and an empty tag
		// is left out entirely.
		Assert.Equal(key, UserDataModel.MakeKey(file, tag, encrypt, "p"));
	}

	static void ChangeEverything()
	{
		UserDataModel.BgmEnabled = false;
		UserDataModel.SeEnabled = false;
		UserDataModel.UnlockFood(110);
		UserDataModel.CurrentCustomer = 105;
		UserDataModel.AddNewScore(1200, 300, 45.5f);
		UserDataModel.PlayCount = 7;
		// A total beyond the int range checks that TotalCalorie is saved as a 64-bit value.
		UserDataModel.TotalCalorie = 1234567890123L;
		UserDataModel.TotalScore = 9876543210L;
		// ThrowCounts is written directly and then stored by SaveThrowCountsData.
		UserDataModel.ThrowCounts[103] = 42;
		UserDataModel.SaveThrowCountsData();
		UserDataModel.NeedToUploadFacebookHighScore = true;
		UserDataModel.ShowReviewPopup = false;
	}

	/// <summary>A new run of the program on the same save data (after another save's, so that
	/// only the files can bring the values back).</summary>
	void Restart()
	{
		Engine.Reset();
		Engine.SetDataPath(dataPath + "/other");
		UserDataModel.LoadData();
		Engine.SetDataPath(dataPath);
		UserDataModel.LoadData();
	}

	[Fact]
	public void SaveDataPersistsAcrossARestart()
	{
		ChangeEverything();
		Restart();

		Assert.False(UserDataModel.BgmEnabled);
		Assert.False(UserDataModel.SeEnabled);
		Assert.Contains(110, UserDataModel.UnlockedFood);
		Assert.Equal(105, UserDataModel.CurrentCustomer);
		Assert.Equal("1200:300:45.5", UserDataModel.HighScores.Single().GetSerializedData());
		Assert.Equal(7, UserDataModel.PlayCount);
		Assert.Equal(1234567890123L, UserDataModel.TotalCalorie);
		Assert.Equal(9876543210L, UserDataModel.TotalScore);
		Assert.Equal(42, UserDataModel.ThrowCounts[103]);
		Assert.True(UserDataModel.NeedToUploadFacebookHighScore);
		Assert.False(UserDataModel.ShowReviewPopup);
	}

	[Fact]
	public void DeletingAllDataRestoresTheDefaultsNowAndAfterARestart()
	{
		ChangeEverything();
		UserDataModel.DeleteAllData();
		AssertDefaults();
		Restart();
		AssertDefaults();
	}

	static void AssertDefaults()
	{
		Assert.True(UserDataModel.BgmEnabled);
		Assert.True(UserDataModel.SeEnabled);
		Assert.Equal(new[] { 101, 102, 103, 104, 105, 106 }, UserDataModel.UnlockedFood.OrderBy(id => id));
		Assert.Equal(Const.FIRST_CUSTOMER_ID, UserDataModel.CurrentCustomer);
		Assert.Empty(UserDataModel.HighScores);
		Assert.Equal(0, UserDataModel.PlayCount);
		Assert.Equal(0L, UserDataModel.TotalCalorie);
		Assert.Equal(0L, UserDataModel.TotalScore);
		Assert.Empty(UserDataModel.ThrowCounts);
		Assert.False(UserDataModel.NeedToUploadFacebookHighScore);
		Assert.True(UserDataModel.ShowReviewPopup);
	}

	[Fact]
	public void RankingDataReadsBackWhatItWritesAndKeepsFieldsAShortStringLacks()
	{
		// Values written by GetSerializedData read back through the string constructor.
		// Deserialize given only a score changes the score and keeps the other fields.
		var read = new RankingData(new RankingData(1200, 300, 45.5f).GetSerializedData());
		Assert.Equal((1200, 300, 45.5f), (read.score, read.calorie, read.height));

		read.Deserialize("7");
		Assert.Equal((7, 300, 45.5f), (read.score, read.calorie, read.height));
	}

	/// <summary>Draws the next food n times through an emptied stock slot; the share of each food drawn.</summary>
	static Dictionary<int, float> Draw(GameCore core, int n)
	{
		var counts = new Dictionary<int, float>();
		for (int i = 0; i < n; i++)
		{
			// Zeroing the slot makes each swap draw a fresh food rather than take one back. Each
			// draw adds 1/n, so the shares sum to 1.
			core.StockFoodIdList[0] = 0;
			core.SwapCurrentFoodForStockFood(0);
			counts[core.NextFoodId] = counts.GetValueOrDefault(core.NextFoodId) + 1f / n;
		}
		return counts;
	}

	[Fact]
	public void NextFoodsAreDrawnFromUnlockedFoodsByRarityThenAppearRate()
	{
		Load("game");
		GameCore core = Object.FindObjectOfType<GameCore>();

		// Unlocked at the start: rarity 0 (appear rates 30+20+15+15+10) and 106 (rarity 1). With
		// no rarity 2 food unlocked, its 2 % falls to rarity 1: 10 %.
		Dictionary<int, float> share = Draw(core, 4000);
		Assert.Subset(new HashSet<int> { 101, 102, 103, 104, 105, 106 }, share.Keys.ToHashSet());
		Assert.InRange(share[106], 0.07f, 0.13f);
		Assert.InRange(share[101], 0.25f, 0.35f); // 30/90 of 90 %

		foreach (int id in FoodDataModel.Foods.Keys)
		{
			UserDataModel.UnlockFood(id);
		}
		// LoadFoodsData rebuilds the draw pool after the unlocks; 6000 draws then give each
		// rarity's share.
		core.LoadFoodsData();
		share = Draw(core, 6000);
		Assert.InRange(share[108] + share[115], 0.01f, 0.03f);                         // rarity 2: 2 %
		Assert.InRange(share[106] + share[110] + share[113] + share[114], 0.06f, 0.10f); // rarity 1: 8 %
	}

	[Fact]
	public void DropsWithinHalfASecondCountOnceWithTheLargestPointAndAFullGaugeEndsTheRound()
	{
		GameDebugPanel.isNoGuiltyMode = false;
		GameCore core = Play();

		// Drops of 10 and 30 open a half-second window. At 0.3 s nothing is counted yet, and a
		// third drop of 20 falls inside the same window. When the window closes, only the largest
		// point, 30, is added.
		core.AddGuiltyPoint(10f);
		core.AddGuiltyPoint(30f);
		Host.Wait(0.3f);
		core.AddGuiltyPoint(20f);
		Assert.Equal(0f, core.GameData.GuiltyPoint);
		Host.Wait(0.3f);
		Assert.Equal(30f, core.GameData.GuiltyPoint);

		// A drop of 20 on its own adds 20, making 50. A further 60 would make 110, but the gauge
		// stops at 100 and the round ends.
		core.AddGuiltyPoint(20f);
		Host.Wait(0.6f);
		Assert.Equal(50f, core.GameData.GuiltyPoint);
		Assert.Equal(GameState.Playing, core.GameState);

		core.AddGuiltyPoint(60f);
		Host.Wait(0.6f);
		Assert.Equal(100f, core.GameData.GuiltyPoint);
		Assert.Equal(GameState.Gameover, core.GameState);
	}

	[Fact]
	public void TheCameraPitchStaysWithinItsLimitsAndZoomWithinFiveToTenPlusTwoALevel()
	{
		GameCore core = Play();
		Transform camera = Host.Find("MainCamera").transform;
		float Pitch() => core.MainCameraPivot.eulerAngles.x;
		float Distance() => (camera.position - core.MainCameraPivot.position).magnitude;

		// Pitch starts at 30, and a y of -15 raises it to 45. A turn that would leave the 10° to
		// 50° range is refused whole rather than clamped: 55 leaves the pitch at 45, and 45 - 33 =
		// 12 followed by 9 leaves it at 12.
		Assert.Equal(30f, Pitch(), 3);
		core.RotateField(new Vector2(0f, -15f));
		Assert.Equal(45f, Pitch(), 3);
		core.RotateField(new Vector2(0f, -10f)); // 55: past the upper limit of 50
		Assert.Equal(45f, Pitch(), 3);
		core.RotateField(new Vector2(0f, 33f));
		Assert.Equal(12f, Pitch(), 3);
		core.RotateField(new Vector2(0f, 3f)); // 9: past the lower limit of 10
		Assert.Equal(12f, Pitch(), 3);

		// The distance starts at 10, and ZoomCamera(d) shortens it by d: 7, then 4 stopped at 5,
		// then 25 stopped at 10. At level 2 the upper limit is 10 + 2 × 2 = 14.
		Assert.Equal(10f, Distance(), 3);
		core.ZoomCamera(3f);
		Assert.Equal(7f, Distance(), 3);
		core.ZoomCamera(3f);
		Assert.Equal(5f, Distance(), 3);
		core.ZoomCamera(-20f);
		Assert.Equal(10f, Distance(), 3);
		core.GameData.CurrentLevel = 2;
		core.ZoomCamera(-20f);
		Assert.Equal(14f, Distance(), 3);
	}
}
