using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test a job, started from the host's scenes and driven as a player drives it.</summary>
public class JobTests : GameTest
{
	[Fact]
	public void TitleStartPushesTheGameScene()
	{
		Load("title");
		Assert.Contains("StartButton", Host.Look());
		Run("click StartButton");
		Assert.Equal("game", Application.loadedLevelName);
		Assert.NotNull(Core);
	}

	[Fact]
	public void RoundStartsWithCutInThenTutorial()
	{
		typeof(GameCore).GetField("isAlreadyShowTutorial", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
		Load("title");
		Run("click StartButton");
		Host.Wait(4f);
		string cutIn = Host.Look();
		Assert.Contains(CustomerCutInCommentDataModel.Comment[101], cutIn);
		Assert.Contains("\"1500\"", cutIn);
		Assert.Equal(GameState.UnControllable, Core.GameState);

		Run("click SkipButton");
		Host.Wait(2f);
		Assert.Equal(GameState.Playing, Core.GameState);
		Assert.Contains("[Audio] mashi_main", console.ToString());
		string screen = Host.Look();
		Assert.Contains("HowToPlayNextButton", screen);
		Assert.Contains(" tap ", screen);
	}

	[Fact]
	public void TapThrowsTheNextFoodOntoThePile()
	{
		StartRound();
		int thrown = Core.NextFoodId;
		Run("tap 320 568");
		Run("tap 320 568");
		Host.Wait(1.5f);

		Assert.Single(Core.ThrowedFoodReferences);
		Assert.Equal(500 + FoodDataModel.Foods[thrown].calorie, Core.GameData.TotalCalorie);
		Assert.Equal(1, Core.GameData.ThrowNum);
		Assert.True(Core.GameData.RamenHeight > 2.4f);
		Assert.Contains(Core.NextFoodId, UserDataModel.UnlockedFood);
	}

	[Fact]
	public void DragRotatesWithinPitchLimitsAndScrollZoomsWithinLimits()
	{
		StartRound();
		Transform pivot = Core.MainCameraPivot;
		Run("drag 160 0");
		Assert.InRange(pivot.rotation.eulerAngles.y, 24f, 26f);
		Run("drag 0 2000");
		Assert.InRange(pivot.rotation.eulerAngles.x, 9.9f, 50.1f);
		Run("drag 0 -2000");
		Assert.InRange(pivot.rotation.eulerAngles.x, 9.9f, 50.1f);

		Transform camera = pivot.GetComponentInChildren<Camera>().transform;
		Run("scroll 4");
		Assert.InRange(camera.localPosition.magnitude, 7.9f, 8.1f);
		Run("scroll 4");
		Run("scroll 4");
		Assert.InRange(camera.localPosition.magnitude, 4.9f, 5.1f);
		Run("scroll -30");
		Assert.InRange(camera.localPosition.magnitude, 9.9f, 10.1f);
	}

	[Fact]
	public void StockSlotSwapsTheNextFood()
	{
		StartRound();
		int first = Core.NextFoodId;
		Run("click StockSlot");
		Assert.Equal(first, Core.StockFoodIdList[0]);
		int second = Core.NextFoodId;
		Run("click StockSlot");
		Assert.Equal(first, Core.NextFoodId);
		Assert.Equal(second, Core.StockFoodIdList[0]);
	}

	[Fact]
	public void TargetHeightsLevelUpAndTheCapEndsTheRound()
	{
		StartRound();
		for (int i = 0; i < 6 && Core.GameData.CurrentLevel == 0; i++)
		{
			Throw();
		}
		Assert.Equal(1, Core.GameData.CurrentLevel);
		Assert.Equal(Const.ABURA_ID, Core.NextFoodId);
		Assert.Equal(150, Core.GameData.NextTargetHeight);
		Assert.Contains("50 cm", Host.Look());
		Assert.InRange(Core.MainCameraPivot.GetComponentInChildren<Camera>().transform.localPosition.magnitude, 11.9f, 12.1f);

		Core.GameData.TotalCalorie = Core.GameData.TargetCalorie;
		Engine.Step();
		Assert.Contains("finishArrowSprite", Host.Look());

		Core.SetFoodToSpecifiedHeightForDebug(1000f);
		Engine.Step();
		Assert.Equal(GameState.Gameover, Core.GameState);
	}

	[Fact]
	public void OilFreezesThePilePepperAddsCaloriesRecoveryLowersGuilt()
	{
		UserDataModel.UnlockFood(Scenes.PepperId);
		StartRound();
		Core.NextFoodId = 101;
		Throw();
		Core.NextFoodId = Const.ABURA_ID;
		Throw();
		Assert.True(Core.ThrowedFoodReferences[0].IsFixed);
		Assert.Single(Core.ThrowedFoodReferences);

		int calories = Core.GameData.TotalCalorie;
		Core.NextFoodId = Scenes.PepperId;
		Run("tap 320 568");
		Engine.Step();
		Assert.Equal(calories + calories / 10, Core.GameData.TotalCalorie);

		Host.Wait(1f);
		Core.GameData.GuiltyPoint = 50f;
		Core.NextFoodId = 102;
		Throw();
		Assert.Equal(50f - FoodDataModel.Foods[102].recoverPoint, Core.GameData.GuiltyPoint);
	}

	[Fact]
	public void DropsRaiseGuiltAndAFullGaugeEndsTheRound()
	{
		StartRound();
		int food = Core.NextFoodId;
		Run("tap 0 0");
		Host.Wait(4f);
		Assert.Equal(FoodDataModel.Foods[food].guiltyPoint, Core.GameData.GuiltyPoint);

		Core.GameData.GuiltyPoint = Core.GameData.LimitGuiltyPoint - 1f;
		Run("tap 0 0");
		Host.Wait(4f);
		Assert.Equal(GameState.Gameover, Core.GameState);
		Assert.Equal(Core.GameData.LimitGuiltyPoint, Core.GameData.GuiltyPoint);
	}

	[Fact]
	public void GiveUpAsksForConfirmationThenFinishes()
	{
		StartRound();
		Run("click GiveUpButton");
		Host.Wait(0.5f);
		Assert.Contains("GiveUpExecuteButton", Host.Look());
		Run("click GiveUpCancelButton");
		Host.Wait(0.5f);
		Assert.DoesNotContain("GiveUpExecuteButton", Host.Look());
		Assert.Equal(GameState.Playing, Core.GameState);

		Run("click GiveUpButton");
		Host.Wait(0.5f);
		Run("click GiveUpExecuteButton");
		Assert.Equal(GameState.Gameover, Core.GameState);
		Assert.Contains("finishTextSprite", Host.Look());
		Host.Wait(4f);
		Assert.Equal(GameState.Complete, Core.GameState);
	}

	[Fact]
	public void ResultShowsPointsSavesTheRoundAndReplays()
	{
		StartRound();
		Throw();
		GameCore core = Core;
		int score = core.GameData.Score;
		ResultDialog result = FinishRound();

		Assert.Contains("PointLabel \"" + score + "\"", Host.Look());
		Assert.Equal(1, UserDataModel.PlayCount);
		Assert.Equal(score, UserDataModel.HighScore);
		Assert.Contains("ShowAdPopupDialog", console.ToString());
		Run("click RankingButton");
		Assert.Contains("Ranking 2D Layout", Host.Look());
		Run("click CloseButton");
		Run("click ShareButton");
		Assert.Contains("[Share]", console.ToString());
		Run("click ReplayButton");
		Assert.True(core == null);
		Assert.NotNull(Core);
	}

	[Fact]
	public void EveryFifthPlayAsksForAReviewAndTheLastCustomerThanksForPlaying()
	{
		foreach (int food in FoodDataModel.Foods.Keys)
		{
			UserDataModel.UnlockFood(food);
		}
		UserDataModel.PlayCount = 4;
		UserDataModel.CurrentCustomer = Const.LAST_CUSTOMER_ID;
		StartRound();
		Core.GameData.TotalCalorie = Core.GameData.TargetCalorie;
		FinishRound();

		Assert.Contains("Thank4Playing", Host.Look());
		Run("click Thank4PlayingCloseButton");
		Assert.Contains(DnLocalizationManager.Get("review_popup_title"), Host.Look());
		Run("alert 2");
		Assert.False(UserDataModel.ShowReviewPopup);
		Assert.Equal(0, UserDataModel.CurrentCustomer);
	}
}
