/*
 * Drives the game through the host the way a player would. Each test starts on GameTest's fresh
 * engine, then loads a scene or plays a round through StartRound. It sends text commands (click,
 * tap, drag, scroll, back, alert, network, choose) through Run and moves simulated time on with
 * Host.Wait or Engine.Step. It then reads the screen back with Host.Look or the captured console.
 * The assertions check the GameCore found in the current scene and the static UserDataModel save
 * data, which all tests share; that is why the assembly turns off parallel test runs.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test a job, started from the host's scenes and driven as a player drives it.</summary>
public class JobTests : GameTest
{
	/// <summary>
	/// No Wait or Step follows the click, so the game scene and its GameCore must already be in
	/// place when Run returns.
	/// </summary>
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
		// The static flag is cleared so this round shows the how-to-play dialog after the cut-in;
		// StartRound would otherwise set it to true.
		SetTutorialShown(false);
		Load("title");
		Run("click StartButton");
		Host.Wait(4f);
		string cutIn = Host.Look();
		// After 4 s the cut-in shows customer 101's comment and its target of 1500 calories, the
		// figure RulesTests gives as that customer's rank-5 threshold. Input stays off
		// (UnControllable) until the cut-in is skipped.
		Assert.Contains(CustomerCutInCommentDataModel.Comment[101], cutIn);
		Assert.Contains("\"1500\"", cutIn);
		Assert.Equal(GameState.UnControllable, Core.GameState);

		Run("click SkipButton");
		Host.Wait(2f);
		// Skipping the cut-in and waiting 2 s more starts play: the main music is logged, the
		// tutorial dialog is up and the guilt gauge reads 0%.
		Assert.Equal(GameState.Playing, Core.GameState);
		Assert.Contains("[Audio] mashi_main", console.ToString());
		string screen = Host.Look();
		Assert.Contains("HowToPlayNextButton", screen);
		Assert.Contains(" tap ", screen);
		Assert.Contains("gaugeSprite [] 0%", screen);

		// A later cut-in shows its target calories too.
		GameUI ui = Object.FindObjectOfType<GameUI>();
		// StartGameStartCutIn is a coroutine, so it is started through StartCoroutine and advanced
		// by Host.Wait; calling the iterator alone would not run its body. The third argument is
		// the target shown on screen, here 2000.
		ui.StartCoroutine(ui.StartGameStartCutIn(101, "again", 2000));
		Host.Wait(4f);
		Assert.Contains("\"2000\"", Host.Look());
	}

	[Fact]
	public void TapThrowsTheNextFoodOntoThePile()
	{
		StartRound();
		// The food id is read into thrown before the taps, because a throw replaces NextFoodId
		// with the following food.
		Core.NextFoodId = 103;
		int thrown = Core.NextFoodId;
		// The second tap comes while the first food is still in flight. The asserts below expect
		// it to throw nothing: one food in the pile and ThrowNum 1.
		Run("tap 320 568");
		Run("tap 320 568");
		Host.Wait(1.5f);

		Assert.Single(Core.ThrowedFoodReferences);
		// The round's total starts at 500, so the throw adds only food 103's master calorie value
		// to it.
		Assert.Equal(500 + FoodDataModel.Foods[thrown].calorie, Core.GameData.TotalCalorie);
		Assert.Equal(1, Core.GameData.ThrowNum);
		Assert.True(Core.GameData.RamenHeight > 2.4f);
		// The food queued after the throw comes from the unlocked foods.
		Assert.Contains(Core.NextFoodId, UserDataModel.UnlockedFood);
	}

	[Fact]
	public void DragRotatesWithinPitchLimitsAndScrollZoomsWithinLimits()
	{
		StartRound();
		Transform pivot = Core.MainCameraPivot;
		// A 160-pixel horizontal drag turns the pivot about 25° in yaw. Each 2000-pixel vertical
		// drag tries to push the pitch far out of range, and in both directions it must stay
		// within the 10° to 50° limits, with a little slack.
		Run("drag 160 0");
		Assert.InRange(pivot.rotation.eulerAngles.y, 24f, 26f);
		Run("drag 0 2000");
		Assert.InRange(pivot.rotation.eulerAngles.x, 9.9f, 50.1f);
		Run("drag 0 -2000");
		Assert.InRange(pivot.rotation.eulerAngles.x, 9.9f, 50.1f);

		Transform camera = pivot.GetComponentInChildren<Camera>().transform;
		Run("scroll 4");
		// The camera starts 10 from the pivot, and a scroll of 4 brings it to 8. Two more scrolls
		// at that rate would reach 4, but the distance stops at the lower limit of 5. A scroll of
		// -30 would pass 20 and stops at 10, the upper limit at level 0.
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
		// Clicking the slot swaps the next food with the slot's first entry, so the first food
		// goes into the slot and what came out becomes next. A second click swaps them back.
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
		// Throws food 101 up to six times, stopping as soon as the first level is reached.
		for (int i = 0; i < 6 && Core.GameData.CurrentLevel == 0; i++)
		{
			Throw();
		}
		Assert.Equal(1, Core.GameData.CurrentLevel);
		// Reaching level 1 queues the oil (ABURA_ID) as the next food and raises the next target
		// to 150. The camera then sits 12 away: the zoom's upper limit of 10 plus 2 for the one
		// level.
		Assert.Equal(Const.ABURA_ID, Core.NextFoodId);
		Assert.Equal(150, Core.GameData.NextTargetHeight);
		Assert.Contains("50 cm", Host.Look());
		Assert.InRange(Core.MainCameraPivot.GetComponentInChildren<Camera>().transform.localPosition.magnitude, 11.9f, 12.1f);

		// Meeting the calorie target shows the finish arrow on the next frame without ending the
		// round.
		Core.GameData.TotalCalorie = Core.GameData.TargetCalorie;
		Engine.Step();
		Assert.Contains("finishArrowSprite", Host.Look());

		// Forcing the pile to a height of 1000 ends the round within one Step.
		Core.SetFoodToSpecifiedHeightForDebug(1000f);
		Engine.Step();
		Assert.Equal(GameState.Gameover, Core.GameState);
	}

	[Fact]
	public void OilFreezesThePilePepperAddsCaloriesRecoveryLowersGuilt()
	{
		UserDataModel.UnlockFood(Scenes.PepperId);
		StartRound();
		Throw();
		// Throwing oil fixes the food already in the pile. The oil itself leaves no entry in
		// ThrowedFoodReferences.
		Throw(Const.ABURA_ID);
		Assert.True(Core.ThrowedFoodReferences[0].IsFixed);
		Assert.Single(Core.ThrowedFoodReferences);

		int calories = Core.GameData.TotalCalorie;
		Core.NextFoodId = Scenes.PepperId;
		// Pepper's effect is checked one frame after the tap, before the food lands. The total
		// rises by a tenth using integer division, so a total of 625 would become 625 + 62 = 687.
		Run("tap 320 568");
		Engine.Step();
		Assert.Equal(calories + calories / 10, Core.GameData.TotalCalorie);

		Host.Wait(1f);
		// Guilt is set to 50 by hand. Throwing food 102 then lowers it by that food's
		// recoverPoint.
		Core.GameData.GuiltyPoint = 50f;
		Throw(102);
		Assert.Equal(50f - FoodDataModel.Foods[102].recoverPoint, Core.GameData.GuiltyPoint);
	}

	[Fact]
	public void DropsRaiseGuiltAndAFullGaugeEndsTheRound()
	{
		StartRound();
		int food = Core.NextFoodId;
		// A tap at 0 0, far from the centre tap that aims at the bowl, makes the food miss. After
		// 4 s the guilt, which starts at 0, equals that food's guiltyPoint.
		Run("tap 0 0");
		Host.Wait(4f);
		Assert.Equal(FoodDataModel.Foods[food].guiltyPoint, Core.GameData.GuiltyPoint);

		// With guilt one point short of the limit, a second drop ends the round, and the gauge
		// stops at the limit rather than going past it.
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
		// The first give-up click only opens a confirmation. Cancelling closes it and leaves the
		// round playing.
		Run("click GiveUpButton");
		Host.Wait(0.5f);
		Assert.Contains("GiveUpExecuteButton", Host.Look());
		Run("click GiveUpCancelButton");
		Host.Wait(0.5f);
		Assert.DoesNotContain("GiveUpExecuteButton", Host.Look());
		Assert.Equal(GameState.Playing, Core.GameState);

		Run("click GiveUpButton");
		Host.Wait(0.5f);
		// Executing the give-up sets Gameover at once, with no wait. After 4 s the state is
		// Complete, and after 4 s more the complete text and the tap-to-next prompt are up.
		Run("click GiveUpExecuteButton");
		Assert.Equal(GameState.Gameover, Core.GameState);
		Assert.Contains("finishTextSprite", Host.Look());
		Host.Wait(4f);
		Assert.Equal(GameState.Complete, Core.GameState);
		Host.Wait(4f);
		string finish = Host.Look();
		Assert.Contains("completeTextSprite", finish);
		Assert.Contains("tapToNextText", finish);
	}

	[Fact]
	public void ResultShowsPointsSavesTheRoundAndReplays()
	{
		StartRound();
		Throw();
		GameCore core = Core;
		// The score is read before the round ends. The core is kept so the test can later check
		// that the replay replaced it.
		int score = core.GameData.Score;
		ResultDialog result = FinishRound();

		// The dialog shows that same score. The round is saved as the first play and as the high
		// score, and an ad popup is logged.
		Assert.Contains("PointLabel \"" + score + "\"", Host.Look());
		Assert.Equal(1, UserDataModel.PlayCount);
		Assert.Equal(score, UserDataModel.HighScore);
		Assert.Contains("ShowAdPopupDialog", console.ToString());
		Run("click RankingButton");
		Assert.Contains("Ranking 2D Layout", Host.Look());
		Run("click CloseButton");
		Run("click ShareButton");
		Assert.Contains("[Share]", console.ToString());
		// Set up again for a lower rank, it shows only that rank's stars.
		result.Setup(new GameDataModel(100000, Const.MAX_GUILTY_POINT, Const.FIRST_GIVE_ABURA_HEIGHT, 101, 0), new PlayResults());
		result.Setup(new GameDataModel(500, Const.MAX_GUILTY_POINT, Const.FIRST_GIVE_ABURA_HEIGHT, 101, 0), new PlayResults());
		Assert.Equal(0, result.rankStars.Count(star => star.gameObject.activeSelf));
		Run("click ReplayButton");
		// Relies on the engine's Object equality, which compares a destroyed object equal to null;
		// Assert.Null would check only the reference.
		Assert.True(core == null);
		Assert.NotNull(Core);
	}

	[Fact]
	public void EveryFifthPlayAsksForAReviewAndTheLastCustomerThanksForPlaying()
	{
		// With every food already unlocked, the round can unlock nothing more. PlayCount 4 makes
		// this the fifth play, and the last customer is current.
		foreach (int food in FoodDataModel.Foods.Keys)
		{
			UserDataModel.UnlockFood(food);
		}
		UserDataModel.PlayCount = 4;
		UserDataModel.CurrentCustomer = Const.LAST_CUSTOMER_ID;
		StartRound();
		// Reaching the target calories with the last customer brings the thanks dialog first, then
		// the review popup. Answering the popup with alert button 2 turns it off, and
		// CurrentCustomer falls to 0.
		Core.GameData.TotalCalorie = Core.GameData.TargetCalorie;
		FinishRound();

		Assert.Contains("Thank4Playing", Host.Look());
		Run("click Thank4PlayingCloseButton");
		Assert.Contains(DnLocalizationManager.Get("review_popup_title"), Host.Look());
		Run("alert 2");
		Assert.False(UserDataModel.ShowReviewPopup);
		Assert.Equal(0, UserDataModel.CurrentCustomer);
	}

	[Fact]
	public void ResultOffersFacebookLoginAlertsOnFailureThenShowsTheRanking()
	{
		// Starting logged out makes the result dialog offer its login button.
		FacebookSDKFacade.Logout();
		StartRound();
		Throw();
		FinishRound();
		Assert.Contains("LoginButton", Host.Look());

		// With the network off the login fails and an alert shows the localized failure text;
		// alert 0 closes it.
		Run("network off");
		Run("click LoginButton");
		Assert.Contains(DnLocalizationManager.Get("facebook_login_failed"), Host.Look());
		Run("alert 0");

		Run("network on");
		// With the network back, a login replaces the button with the ranking within 2 s. The
		// ranking shows the high score, and the pending upload flag is cleared.
		Run("click LoginButton");
		Host.Wait(2f);
		string screen = Host.Look();
		Assert.DoesNotContain("LoginButton", screen);
		Assert.Contains("RankingCell1", screen);
		Assert.Contains(DnLocalizationManager.Get("x_points", UserDataModel.HighScore), screen);
		Assert.False(UserDataModel.NeedToUploadFacebookHighScore);

		// The facade is compared across the replay: the scene change must keep the same instance.
		FacebookSDKFacade facade = FacebookSDKFacade.Instance;
		Run("click ReplayButton");
		Host.Wait(0.1f);
		Assert.Same(facade, FacebookSDKFacade.Instance);
	}

	[Fact]
	public void ViewingModeCapturesSavesAndPostsThenReturnsToTheResult()
	{
		StartRound();
		Throw();
		FinishRound();
		Run("click ViewButton");
		Assert.Equal(GameState.Viewing, Core.GameState);
		Run("drag 160 0");
		Run("click ScreenshotButton");
		Host.Wait(1f);
		// After the screenshot, saving writes exactly one file into the external pictures folder,
		// and an alert reports it.
		Run("click SaveButton");
		Assert.Contains("Saved to", Host.Look());
		Assert.Single(Directory.GetFiles(DnNativeFunc.GetExternalStragePath() + Const.ANDROID_PICTURE_PATH));
		Run("alert 0");

		// Posting logs a share, unlocks the share-incentive food and shows its unlock notice.
		// Closing the notice, then the capture dialog, then viewing mode returns to Complete with
		// the result buttons.
		Run("click PostButton");
		Assert.Contains("[Share]", console.ToString());
		Assert.Contains(Const.SHARE_INCENTIVE_FOOD_ID, UserDataModel.UnlockedFood);
		Assert.Contains("UnlockNotice", Host.Look());
		Run("click UnlockNoticeCloseButton");
		Run("click CaptureDialogCloseButton");
		Run("click ExitViewingButton");
		Assert.Equal(GameState.Complete, Core.GameState);
		Assert.Contains("ResultButtons", Host.Look());
	}

	[Fact]
	public void SettingsToggleAndSaveAndTheConfigButtonsCallThePlatform()
	{
		Load("title");
		Run("click ConfigButton");
		Host.Wait(0.5f);
		// The settings open with BGM on. Unticking BGM and SE sets the UI sound volume to 0, and
		// ticking Facebook logs in within 0.5 s.
		Assert.Contains("CheckboxBGM [button_green_circle_p] on", Host.Look());
		Run("click CheckboxBGM");
		Run("click CheckboxSE");
		Assert.Equal(0f, NGUITools.soundVolume);
		Run("click CheckboxFacebook");
		Host.Wait(0.5f);
		Assert.True(FacebookSDKFacade.IsLoggedIn());
		// ConfigCloseButton comes before OpenMobageButton in this list. The log expects the
		// community UI from that last click, made after the settings are closed.
		foreach (string button in new[] { "ContactUsButton", "OpenPolicyButton", "MobageLogoutButton", "ConfigCloseButton", "OpenMobageButton" })
		{
			Run("click " + button);
		}
		string log = console.ToString();
		Assert.Contains("[Mobage] OpenDocument", log);
		Assert.Contains("[URL] http://sp.mbga.jp/_pf_privacy_policy", log);
		Assert.Contains("[Mobage] ShowLogoutDialog", log);
		Assert.Contains("[Mobage] ShowCommunityUI", log);
		// Afterwards no touch guard remains and the settings dialog is gone from the screen.
		Assert.False(TouchGuard.IsGuarded);
		Assert.DoesNotContain("CheckboxBGM", Host.Look());

		// Reloading the save files shows that both switches were stored, not only changed in
		// memory.
		UserDataModel.LoadData();
		Assert.False(UserDataModel.BgmEnabled);
		Assert.False(UserDataModel.SeEnabled);
		FacebookSDKFacade.Logout();
	}

	[Fact]
	public void SaveDataOutlivesARestartUntilTheDebugSceneResetsIt()
	{
		StartRound();
		Throw();
		FinishRound();
		int best = UserDataModel.HighScore;

		// These four calls repeat GameTest's setup on the same data folder, as a new run of the
		// program would. Only what was written to files survives.
		Engine.Reset();
		Engine.SetDataPath(dataPath);
		Scenes.Register();
		UserDataModel.LoadData();
		Assert.Equal(1, UserDataModel.PlayCount);
		Assert.Equal(best, UserDataModel.HighScore);

		Load("title");
		// The debug scene's reset clears the save files, and LoadData then reads them back empty.
		Run("click DebugSceneButton");
		Run("click ResetUserDataButton");
		UserDataModel.LoadData();
		Assert.Equal(0, UserDataModel.PlayCount);
		Assert.Empty(UserDataModel.HighScores);
	}

	[Fact]
	public void GameDebugPanelCheatsAndModes()
	{
		StartRound();
		Run("click DebugButton");
		Host.Wait(0.1f);
		// With NoGuilty on, a drop adds no guilt. TheWorld sets the time scale to 0, and Benchmark
		// hides the debug indicator.
		Run("click NoGuiltyToggle");
		Run("tap 0 0");
		Host.Wait(4f);
		Assert.Equal(0f, Core.GameData.GuiltyPoint);
		Run("click NoGuiltyToggle");
		Run("click TheWorldToggle");
		Assert.Equal(0f, Time.timeScale);
		Run("click TheWorldToggle");
		Run("click BenchmarkToggle");
		Assert.False(Object.FindObjectOfType<DnDebugIndicator>().show);

		// Run returns the screen, which already shows food 104 as the next food.
		Assert.Contains("NextFoodSprite [104]", Run("choose FoodList 104"));
		Assert.Equal(104, Core.NextFoodId);
		// The total starts at 500: +100 gives 600, and doubling gives 1200.
		Run("click 100kcalButton");
		Run("click CalorieDoubleButton");
		Assert.Equal(1200, Core.GameData.TotalCalorie);
		// The 10 cm button raises the pile to a height of at least 3.
		Run("click 10cmButton");
		Host.Wait(0.1f);
		Assert.True(Core.GameData.RamenHeight >= 3f);

		// Food keeps falling during the 1 s the toggle is on, leaving at least two foods in the
		// pile; purging then empties it.
		Run("click FallFoodsToggle");
		Host.Wait(1f);
		Run("click FallFoodsToggle");
		Assert.True(Core.ThrowedFoodReferences.Count >= 2);
		Run("click PurgeAllFoodsButton");
		Host.Wait(0.1f);
		Assert.Empty(Core.ThrowedFoodReferences);
		// isNoGuiltyMode is false here because NoGuiltyToggle was clicked twice above.
		Assert.False(GameDebugPanel.isNoGuiltyMode);
		// With no extra master chosen, the built-in food master loads. A copy of the build's
		// master saved in the data folder as 000.json then appears in the list and loads under its
		// file name.
		Run("click ExtraFoodMasterLoadButton");
		Assert.Contains("Loaded FoodMaster: Built-in", console.ToString());
		File.Copy(Path.Combine(masterPath, "FoodMaster.json"), Path.Combine(dataPath, "000.json"));
		Run("choose ExtraFoodMasterList 000");
		Run("click ExtraFoodMasterLoadButton");
		Assert.Contains("Loaded FoodMaster:000.json", console.ToString());
		Run("click DebugPanelCloseButton");
		Assert.DoesNotContain("Debug Panel", Host.Look());
	}

	[Fact]
	public void DebugSceneEditsSaveDataAndPreviewsDialogs()
	{
		Load("title");
		// Opening the debug scene returns a screen that shows this test's own data folder.
		Assert.Contains("DataPath: " + dataPath, Run("click DebugSceneButton"));
		Run("click UnlockAllFoodButton");
		Assert.Equal(FoodDataModel.Foods.Count, UserDataModel.UnlockedFood.Count);
		Run("choose CustomerList 103");
		Run("click SelectCustomerButton");
		Assert.Equal(103, UserDataModel.CurrentCustomer);
		// Calorie +1 then x10 gives 1 × 10 = 10, and ThrowCount +1 counts one throw of food 101.
		Run("click Calorie:+1");
		Run("click Calorie:x10");
		Run("click PlayCount:+1");
		Run("click ThrowCount:+1");
		Assert.Equal(10L, UserDataModel.TotalCalorie);
		Assert.Equal(1, UserDataModel.PlayCount);
		Assert.Equal(1, UserDataModel.ThrowCounts[101]);
		Run("click MobageLogoutButton");
		Assert.Contains("[Mobage] ShowLogoutDialog", console.ToString());

		// Each preview button opens its dialog; the capture and result dialogs are checked after 1
		// s. A further 12 s then pass before leaving, the same wait FinishRound gives a result
		// dialog.
		Run("click OpenUnlockDialogButton");
		Assert.Contains("UnlockNotice(Clone)", Host.Look());
		Run("click OpenCaptureDialogButton");
		Host.Wait(1f);
		Assert.Contains("Capture Dialog(Clone)", Host.Look());
		Run("click OpenResultDialogButton");
		Host.Wait(1f);
		Assert.Contains("ResultDialog(Clone)", Host.Look());
		Host.Wait(12f);

		Run("click BackButton");
		Assert.Equal("title", Application.loadedLevelName);
		// In a release build, the debug scene gives way to the title on the first frame after it
		// loads.
		Engine.ReleaseBuild = true;
		Load("debug");
		Engine.Step();
		Assert.Equal("title", Application.loadedLevelName);
	}

	[Fact]
	public void BackKeyCancelsDialogsPagesTutorialLeavesResultAndClosesTheGame()
	{
		Load("title");
		Run("click ConfigButton");
		Host.Wait(0.5f);
		// Back closes the settings dialog on the title screen.
		Run("back");
		Assert.DoesNotContain("Config(Clone)", Host.Look());

		StartRound(tutorialShown: false);
		Assert.Contains("HowToPlayDialog", Host.Look());
		// In a round, the first back closes the how-to-play. A second back, with nothing left to
		// close, asks the program to quit.
		Run("back");
		Assert.DoesNotContain("HowToPlayDialog", Host.Look());
		Run("back");
		Assert.True(Engine.QuitRequested);

		Throw();
		FinishRound();
		// On the result screen, back returns to the title after one more frame.
		Run("back");
		Engine.Step();
		Assert.Equal("title", Application.loadedLevelName);
	}

	[Fact]
	public void OtherFacebookCallsAnswer()
	{
		var answers = new System.Collections.Generic.List<string>();
		// Each callback adds a line, and the final assert expects the lines in call order, login
		// first. The 0.2 s wait lets the login answer before UserId is read.
		FacebookSDKFacade.Login("publish_actions", (state, id) => answers.Add("login " + state));
		Host.Wait(0.2f);
		string me = FacebookSDKFacade.UserId();
		FacebookSDKFacade.OpenInviteFriends("Come and eat", "Invite", (state, from, to) => answers.Add("invite " + state));
		FacebookSDKFacade.PostOnFeed("http://example.com", "Ramen", "Tall", (state, id) => answers.Add("feed " + state));
		FacebookSDKFacade.PostScore(321, ok => answers.Add("post " + ok));
		// PlayerScore reads back the 321 posted just before, and the picture texture has the
		// requested width of 64.
		FacebookSDKFacade.PlayerScore(me, (state, score) => answers.Add("score " + score));
		FacebookSDKFacade.DeletePlayerScore(me, ok => answers.Add("delete " + ok));
		FacebookSDKFacade.GetName(me, (state, name) => answers.Add("name " + (name.Length > 0)));
		FacebookSDKFacade.GetPictureTexture(me, 64, 64, null, (ok, texture) => answers.Add("picture " + texture.width));
		Host.Wait(0.5f);
		FacebookSDKFacade.Logout();

		Assert.Equal(new[] { "login SUCCEEDED", "invite SUCCEEDED", "feed SUCCEEDED", "post True", "score 321", "delete True", "name True", "picture 64" }, answers);
	}

	[Fact]
	public void SmallPartsOfTheScenesWork()
	{
		Load("title");
		// A tap on the title spawns a touch particle, and the start click plays the button2 sound;
		// StartRound then loads the title again.
		Run("tap 100 100");
		Assert.NotNull(Host.Find("TouchParticle(Clone)"));
		Run("click StartButton");
		Assert.Contains("[Audio] button2", console.ToString());
		StartRound();

		Throw();
		// Two seconds after a throw, the HeightChecker marker sits within half a unit of the
		// pile's height. The throw path drawn by the core's LineRenderer passes within 0.5 of
		// ThrowObjectParent.
		Transform marker = Host.Find("HeightChecker").transform;
		Host.Wait(2f);
		Assert.InRange(marker.position.y, Core.GameData.RamenHeight - 0.5f, Core.GameData.RamenHeight + 0.5f);
		LineRenderer path = Core.GetComponent<LineRenderer>();
		Assert.Contains(path.positions, p => (p - Core.ThrowObjectParent.position).magnitude < 0.5f);

		GameUI ui = Object.FindObjectOfType<GameUI>();
		// Two comments shown back to back are queued: the first is up after 1 s, the second after
		// 4 s more, and the second is gone after another 4 s.
		ui.ShowCustomerComment("first");
		ui.ShowCustomerComment("second");
		Host.Wait(1f);
		Assert.Contains("\"first\"", Host.Look());
		Host.Wait(4f);
		Assert.Contains("\"second\"", Host.Look());
		Host.Wait(4f);
		Assert.DoesNotContain("\"second\"", Host.Look());
		// At height 30 the cloud's renderer is off and the sky background is on screen.
		Core.SetFoodToSpecifiedHeightForDebug(30f);
		Host.Wait(0.1f);
		Assert.False(Host.Find("Cloud").renderer.enabled);
		Assert.Contains("BgSky", Host.Look());
	}

	[Fact]
	public void SmallPartsOutsideTheScenesWork()
	{
		// A weight hangs one unit below a kinematic anchor by a fixed joint with a break force of
		// 55. After 1 s, PhysicsTest has logged "Breaked: 6" and the joint is gone.
		var anchor = new GameObject("Anchor", typeof(Rigidbody), typeof(BoxCollider));
		anchor.rigidbody.isKinematic = true;
		var weight = new GameObject("Weight", typeof(Rigidbody));
		weight.transform.position = Vector3.down;
		FixedJoint joint = weight.AddComponent<FixedJoint>();
		joint.connectedBody = anchor.rigidbody;
		joint.breakForce = 55f;
		new GameObject("PhysicsTest").AddComponent<PhysicsTest>().target = weight.transform;

		// The ball is registered as an asset with gravity off, for ParticleTest to spawn. Its
		// clone must be beyond z 1 after 4 s in all.
		GameObject ball = Engine.Asset(new GameObject("Ball", typeof(Rigidbody)));
		ball.rigidbody.useGravity = false;
		new GameObject("ParticleTest").AddComponent<ParticleTest>().particlePrefab = ball.transform;

		// The record label is shown and then set to alpha 0. It must be back near full alpha after
		// 1 s.
		var record = new GameObject("Record", typeof(UILabel)).AddComponent<BreakingRecordIndicator>();
		record.widget = record.label = record.GetComponent<UILabel>();
		record.SetText("NEW RECORD", true);
		record.widget.alpha = 0f;

		var image = new GameObject("Image", typeof(UI2DSprite)).AddComponent<UI2DSpriteImage>();
		image.GetComponent<UI2DSprite>().sprite2D = Sprite.Create(new Texture2D(300, 200), new Rect(0f, 0f, 300f, 200f), Vector2.zero);
		// AdjustSize sets the widget to half the sprite's 300 × 200 pixels, giving 150 × 100.
		image.AdjustSize();
		Assert.Equal((150, 100), (image.GetComponent<UI2DSprite>().width, image.GetComponent<UI2DSprite>().height));

		// A toggle with sprites of its own keeps them when switched.
		var custom = new GameObject("CustomToggle", typeof(UIToggle));
		// The object is inactive while the component is added and its private useCustomSprite flag
		// is set by reflection. Its start-up therefore runs only at SetActive(true), with the flag
		// already on. A sprite name set afterwards must survive switching the toggle on.
		custom.SetActive(false);
		MashiMashiToggle toggle = custom.AddComponent<MashiMashiToggle>();
		typeof(MashiMashiToggle).GetField("useCustomSprite", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(toggle, true);
		custom.SetActive(true);
		Engine.Step();
		custom.GetComponent<UISprite>().spriteName = "own";
		custom.GetComponent<UIToggle>().value = true;
		Assert.Equal("own", custom.GetComponent<UISprite>().spriteName);

		Host.Wait(1f);
		Assert.InRange(record.widget.alpha, 0.9f, 1f);
		Assert.Contains("Breaked: 6", console.ToString());
		Assert.Null(weight.GetComponent<FixedJoint>());
		Host.Wait(3f);
		Assert.True(Host.Find("Ball(Clone)").transform.position.z > 1f);
	}
}
