/*
 * Tests the Facebook facade against the service's one user, the capture dialog with the touch
 * guard and back key, and the paths that load extra food masters and comment masters when their
 * files are missing or broken. Everything goes through static state that outlives a test: the
 * facade's session and permission cache, the scores stored for that user,
 * `Application.internetReachability`, and the master files under `masterPath`. So each test resets
 * or restores what it touches. Frame-delayed work, such as the second login step or a dialog's
 * destruction, only finishes after `Engine.Step`.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using State = FacebookSDKFacade.FACEBOOK_RESPONSE_STATE;

/// <summary>The Facebook facade, dialogs and the back key, and the error paths the game checks.</summary>
public class ServiceTests : GameTest
{
	// The stand-in service's one user; its session and scores outlive a test, so each test starts
	// signed out and deletes what it posts.
	const string Me = Facebook.IOSFacebook.StandInUserId;

	static void SignedOut()
	{
		// `ready` stays null if the Init callback never fires, and `Assert.True` fails on null as
		// well as on false.
		bool? ready = null;
		FacebookSDKFacade.Initialize(ok => ready = ok);
		Engine.Step(); // the first FB.Init answers a frame later
		Assert.True(ready);
		FacebookSDKFacade.Logout();
		Assert.False(FacebookSDKFacade.IsLoggedIn());
	}

	static void SignedIn()
	{
		// The login's second step, which grants the scope, only completes on the next frame, so
		// `state` is checked after one step.
		SignedOut();
		State? state = null;
		FacebookSDKFacade.Login(Const.FACEBOOK_SCOPE, (s, id) => state = s);
		Engine.Step();
		Assert.Equal(State.SUCCEEDED, state);
	}

	static bool? Has(string scope)
	{
		// Returns null unless the callback runs before `HasPermissions` returns, so asserting true
		// or false here also requires a synchronous answer.
		bool? has = null;
		FacebookSDKFacade.HasPermissions(scope, ok => has = ok);
		return has;
	}

	[Fact]
	public void LoginTakesTwoStepsAndFillsThePermissionCache()
	{
		SignedOut();
		Assert.False(Has("publish_actions"));

		State? state = null;
		string user = null;
		FacebookSDKFacade.Login("email, publish_actions", (s, id) => { state = s; user = id; });
		Assert.True(FacebookSDKFacade.IsLoggedIn()); // step 1: a session with basic_info
		Assert.Null(state);
		Engine.Step();                               // step 2, a frame later: the scope
		Assert.Equal(State.SUCCEEDED, state);
		Assert.Equal(Me, user);

		// The first and last calls pass no callback, so only the middle call fills `granted`.
		// `Superset` accepts any extra permissions beyond these three.
		FacebookSDKFacade.GetPermissions(); // no callback: fetched and cached all the same
		HashSet<string> granted = null;
		FacebookSDKFacade.GetPermissions((ok, permissions) => granted = permissions);
		FacebookSDKFacade.GetPermissions();
		Assert.Superset(new HashSet<string> { "basic_info", "email", "publish_actions" }, granted);

		// Cached: answered with no network.
		Application.internetReachability = NetworkReachability.NotReachable;
		// The scope list is comma-separated. It is true only when every listed permission is in
		// the cache, so the unasked `user_birthday` makes the next line false.
		Assert.True(Has("publish_actions,email"));
		Assert.False(Has("publish_actions,user_birthday"));
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		// Signed in with the whole scope already: answered at once, no second login.
		state = null;
		// No `Engine.Step` runs before the assertion, so the callback must run inside `Login`
		// itself.
		FacebookSDKFacade.Login("publish_actions", (s, id) => state = s);
		Assert.Equal(State.SUCCEEDED, state);

		FacebookSDKFacade.Logout();
		// After logout the cached permissions no longer count, and the answer is still
		// synchronous.
		Assert.False(Has("publish_actions"));
	}

	[Fact]
	public void ScoresArePostedReadBackForThePlayerAndTheAppAndDeleted()
	{
		SignedIn();
		bool? posted = null, deleted = null;
		State? state = null;
		int score = 0;
		List<object> all = null;

		// The assertions follow with no frame step, so each of these three callbacks is expected
		// to have run before its call returns.
		FacebookSDKFacade.PostScore(1234, ok => posted = ok);
		FacebookSDKFacade.PlayerScore(Me, (s, value) => { state = s; score = value; });
		FacebookSDKFacade.FriendScores((ok, scores) => all = scores);
		Assert.True(posted);
		Assert.Equal((State.SUCCEEDED, 1234), (state, score));
		// `Single` requires exactly one entry, the one user's. The score is compared as a long, so
		// a boxed int would not be equal.
		var entry = (Dictionary<string, object>)all.Single();
		Assert.Equal(1234L, entry["score"]);
		Assert.Equal(Me, ((Dictionary<string, object>)entry["user"])["id"]);

		FacebookSDKFacade.DeletePlayerScore(Me, ok => deleted = ok);
		FacebookSDKFacade.PlayerScore(Me, (s, value) => state = s);
		FacebookSDKFacade.FriendScores((ok, scores) => all = scores);
		Assert.True(deleted);
		// A deleted score is reported as `NO_SCORE`, not `FAILED`.
		Assert.Equal(State.NO_SCORE, state);
		Assert.Empty(all);
		FacebookSDKFacade.Logout();
	}

	[Fact]
	public void NamesAndPicturesComeForKnownUsersAndPicturesAtTheAskedSize()
	{
		SignedIn();
		var names = new List<(State, string)>();
		// Results are kept in call order. The unknown id "999" gives `FAILED` with an empty
		// string, not null.
		FacebookSDKFacade.GetName(Me, (s, name) => names.Add((s, name)));
		FacebookSDKFacade.GetName("999", (s, name) => names.Add((s, name)));
		Assert.Equal(new[] { (State.SUCCEEDED, Facebook.IOSFacebook.StandInUserName), (State.FAILED, "") }, names);

		Texture2D picture = null;
		bool? unknown = null;
		// Width 80, height 60, with null for the fourth argument. The unknown id's call passes
		// only `callback`, leaving the rest at their defaults.
		FacebookSDKFacade.GetPictureTexture(Me, 80, 60, null, (ok, texture) => picture = texture);
		FacebookSDKFacade.GetPictureTexture("999", callback: (ok, texture) => unknown = ok);
		Assert.Equal((80, 60), (picture.width, picture.height));
		Assert.False(unknown);
		FacebookSDKFacade.Logout();
	}

	[Fact]
	public void WithoutANetworkEveryFacebookCallReportsFailure()
	{
		SignedOut();
		// The network is cut before the first call, so `Login` must fail too and leave no session
		// behind.
		Application.internetReachability = NetworkReachability.NotReachable;
		var results = new List<object>();
		FacebookSDKFacade.Login(Const.FACEBOOK_SCOPE, (s, id) => results.Add(s));
		FacebookSDKFacade.PostScore(1, ok => results.Add(ok));
		FacebookSDKFacade.FriendScores((ok, scores) => results.Add(ok));
		FacebookSDKFacade.PlayerScore(Me, (s, score) => results.Add(s));
		FacebookSDKFacade.GetName(Me, (s, name) => results.Add(s));
		FacebookSDKFacade.GetPictureTexture(Me, callback: (ok, texture) => results.Add(ok));
		FacebookSDKFacade.PostOnFeed("http://example.com", "link", "text", (s, id) => results.Add(s));
		FacebookSDKFacade.OpenInviteFriends("come", "invite", (s, from, to) => results.Add(s));
		Engine.Step();

		// One entry per call, in call order: state-reporting calls give `FAILED`, and
		// bool-reporting calls give `false`.
		Assert.Equal(new object[] { State.FAILED, false, false, State.FAILED, State.FAILED, false, State.FAILED, State.FAILED }, results);
		Assert.False(FacebookSDKFacade.IsLoggedIn());
	}

	static CaptureDialog CaptureDialogOf(string file)
	{
		// Returns a set-up but unopened dialog; the tests call `Open`, `Close` or `Save`
		// themselves.
		var dialog = (Transform)UnityEngine.Object.Instantiate(Resources.Load<Transform>("Prefabs/UI/Capture Dialog"));
		dialog.GetComponent<CaptureDialog>().Setup(file);
		return dialog.GetComponent<CaptureDialog>();
	}

	static string Screenshot()
	{
		// The path is returned straight after the capture is requested.
		string path = Application.temporaryCachePath + "/shot.png";
		Application.CaptureScreenshot(path);
		return path;
	}

	[Fact]
	public void ADialogReleasesTheTouchGuardWhenOpenAndRunsItsOnCloseWhenClosed()
	{
		CaptureDialog dialog = CaptureDialogOf(Screenshot());
		TouchGuard.Guard(true);
		dialog.Open();
		Assert.True(dialog.gameObject.activeSelf);
		// The guard stays on while the foreground scales in. After 0.4 s it is released and
		// `OnOpen` has shown `SaveButton`.
		Assert.True(TouchGuard.IsGuarded);
		Assert.Null(Host.Find("SaveButton"));
		Host.Wait(0.4f);
		Assert.False(TouchGuard.IsGuarded);
		Assert.NotNull(Host.Find("SaveButton")); // its OnOpen shows the buttons
		dialog.foreground = null;
		TouchGuard.Guard(true);
		dialog.Open();
		Assert.False(TouchGuard.IsGuarded); // with no foreground to scale in, at once

		// `Close` deactivates at once, but destruction lands a frame later. Unity's `==` only
		// reports the destroyed dialog as null after `Engine.Step`.
		dialog.Close();
		Assert.False(dialog.gameObject.activeSelf);
		Engine.Step();
		Assert.True(dialog == null); // its OnClose destroys it
	}

	[Fact]
	public void TheBackKeyCancelsAnOpenAlertFirstThenTheNewestDialog()
	{
		Load("title");
		// This builds a stack: Config opened from the title, the capture dialog above it, and the
		// alert on top. Each back press should remove only the topmost.
		Run("click ConfigButton");
		Config config = UnityEngine.Object.FindObjectOfType<Config>();
		CaptureDialog capture = CaptureDialogOf(Screenshot());
		capture.Open();
		bool cancelled = false;
		Dialog.OpenAlert("", "alert", new[] { "OK" }, onCancel: () => cancelled = true);

		// The first press cancels the alert and runs its `onCancel`, but leaves both dialogs open.
		Run("back");
		Assert.True(cancelled);
		Assert.Empty(DnNativeDialogManager.OpenAlerts);
		Assert.True(capture != null && config != null);
		Run("back");
		Assert.True(capture == null);
		Assert.True(config != null);
		Run("back");
		Assert.True(config == null);
	}

	[Fact]
	public void SavingAScreenshotWithNoStorageCardAlertsAndReleasesTheTouchGuard()
	{
		CaptureDialog dialog = CaptureDialogOf(Screenshot());
		// A plain file where the `ExternalStorage` folder would be makes the storage unusable.
		// Saving must then show the localized `sd_not_available` alert and release the touch
		// guard.
		File.WriteAllText(Application.persistentDataPath + "/ExternalStorage", "a file, not a folder");
		dialog.Save();

		Assert.Equal(DnLocalizationManager.Get("sd_not_available"), DnNativeDialogManager.OpenAlerts.Single().Message);
		Assert.False(TouchGuard.IsGuarded);
	}

	[Fact]
	public void ACaptureDialogGivenAFileThatIsNotAPngClosesItself()
	{
		Directory.CreateDirectory(dataPath);
		string file = Path.Combine(dataPath, "shot.png");
		// Text content under a .png name. `Setup` rejects it, so the dialog is inactive as soon as
		// it is created and destroyed after one step.
		File.WriteAllText(file, "not a picture");
		CaptureDialog dialog = CaptureDialogOf(file);
		Assert.False(dialog.gameObject.activeSelf);
		Engine.Step();
		Assert.True(dialog == null);
	}

	/// <summary>Loads an extra food master from the debug scene; the screen after it.</summary>
	static string LoadExtraFoodMaster(string path)
	{
		// Sets the debug scene's path field, then clicks load. `Run` returns the screen's text,
		// which the test searches for the load message.
		UnityEngine.Object.FindObjectOfType<MashiMashiDebug>().extraFoodMasterPathList.value = path;
		return Run("click ExtraFoodMasterLoadButton");
	}

	[Fact]
	public void ExtraFoodMastersAreReadFromTheDataFolderAndAMissingOrBrokenOneChangesNothing()
	{
		Load("debug");
		// This snapshot is compared in order after the two failed loads. `001.json` is a copy of
		// the main `FoodMaster.json`, so it loads cleanly.
		List<FoodData> foods = FoodDataModel.Foods.Values.ToList();
		Directory.CreateDirectory(dataPath);
		File.WriteAllText(Path.Combine(dataPath, "broken.json"), "[{\"foodId\": 1,");
		File.Copy(Path.Combine(masterPath, "FoodMaster.json"), Path.Combine(dataPath, "001.json"));

		Assert.Contains("LoadExtraFoodMaster failed", LoadExtraFoodMaster("missing.json"));
		Assert.Contains("ExtraFoodMaster parse error.", LoadExtraFoodMaster("broken.json"));
		Assert.Equal(foods, FoodDataModel.Foods.Values);
		Assert.Contains("Loaded FoodMaster:001.json", LoadExtraFoodMaster("001.json"));
	}

	[Fact]
	public void MissingCommentFilesAreReportedAndLeaveNoComments()
	{
		string[] files = { "CustomerCutInComment", "CustomerResultComment" };
		Type[] models = { typeof(CustomerCutInCommentDataModel), typeof(CustomerResultCommentDataModel) };
		foreach (string file in files)
		{
			// The files are renamed rather than deleted, so `finally` can put them back. It
			// reloads them even when an assertion fails, and later tests see the real comments.
			File.Move(Path.Combine(masterPath, file + ".json"), Path.Combine(masterPath, file + ".moved"));
		}
		try
		{
			Reload(models);
			Assert.Empty(CustomerCutInCommentDataModel.Comment);
			Assert.Empty(CustomerResultCommentDataModel.CustomerData);
			Assert.Contains("CustomerCutInComment.json Parse Error", console.ToString());
			Assert.Contains("CustomerResultComment.json Parse Error", console.ToString());
		}
		finally
		{
			foreach (string file in files)
			{
				File.Move(Path.Combine(masterPath, file + ".moved"), Path.Combine(masterPath, file + ".json"));
			}
			Reload(models);
		}
	}

	/// <summary>Makes the comment models load their files again on the next read.</summary>
	static void Reload(Type[] models)
	{
		foreach (Type model in models)
		{
			// Clearing the private static `isInitialized` flag makes the next read load the file
			// again. A model without that field gets null from `GetField`, and `SetValue` then
			// throws.
			model.GetField("isInitialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		}
	}
}
