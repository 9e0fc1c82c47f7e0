/*
 * Shows the end-of-game results. Setup fills the count-up labels, the customer sprite and comment,
 * the earned stars and the ad banner, and starts loading Facebook friend scores. Open runs
 * PlayEffects, a timed coroutine that reveals these pieces in order. Once the buttons appear,
 * PlayEffects calls back into Open, which may show a thank-you dialog before OnOpen picks an
 * unlock notice, a review prompt or an ad popup. The ranking area waits for canShowRankingArea, so
 * network results and animation may finish in either order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Mobage.Utils;
using Mobage.Scenes;
using Mobage.Ad;
using Holoville.HOTween;

/// <summary>
/// Setup reads isHighScore, isAllClear and unlockedFoods from this.
/// </summary>
public class PlayResults {

	public bool isHighScore = false;
	public bool isInHighScores = false;
	public bool isAllClear = false;
	public List<int> unlockedFoods = new List<int>();
}

public class ResultDialog : DialogBase {

	private const string SHOW_SERIF_SE = "show_serif";

	public delegate void OnCloseResultDialog(bool goToViewMode, ResultDialog resultDialog);

	/// <summary>
	/// May be null, so GoToViewMode and ReplayGame check it. They pass true and false respectively
	/// for goToViewMode.
	/// </summary>
	public event OnCloseResultDialog closeHandler;

	public CountupUILabel calorieLabel;
	public CountupUILabel basePointLabel;
	public CountupUILabel pointLabel;
	public CountupUILabel heightLabel;
	public CountupUILabel heightBonusLabel;
	public UISprite[] rankStars;
	public UIWidget highScore;

	/// <summary>
	/// The ad banner is anchored here, and it is returned here when the ranking overlay closes.
	/// </summary>
	public Transform adPos;

	private List<int> unlockedFoods;

	/// <summary>
	/// Reset in Setup so that the review prompt is offered at most once per Setup.
	/// </summary>
	private bool reviewDialogWasShown = false;
	private MobageAd ad;

	public Transform customer;
	public Transform customerBackground;
	public UISprite customerSprite;
	public UIWidget customerComment;
	public TypeWriterUILabel customerCommentText;
	public UIWidget rankObj;
	public UIWidget buttons;

	public UIWidget rankingArea;
	public ResultRankingCell[] rankingCells;
	public UILabel rankingLabel;

	public Transform login;

	/// <summary>
	/// Stored by OpenEffect and invoked by PlayEffects as soon as the buttons are shown.
	/// </summary>
	private System.Action onOpenEffectFinished;
	private bool isHighScore;

	/// <summary>
	/// Gate for revealing the ranking area. It is set once scores load, when loading fails, or when
	/// login is needed. A successful login clears it so that UpdateFBRanking waits for the fresh
	/// scores.
	/// </summary>
	private bool canShowRankingArea;

	private bool showAllClearDialog;

	public AudioClip se_scorecount;
	public AudioClip se_star;
	public AudioClip se_hiscore;

	/// <summary>
	/// Nothing to do here, because GoToViewMode and ReplayGame notify listeners themselves after
	/// Close.
	/// </summary>
	protected override void OnClose() {

	}

	public void Setup(GameDataModel model, PlayResults result) {

		reviewDialogWasShown = false;

		int starNum = model.Rank;
		int point = model.Score;

		calorieLabel.SetValue(model.TotalCalorie);
		basePointLabel.SetValue(model.TotalCalorie);
		heightLabel.SetValue(float.Parse(model.RamenHeightForDisplay));
		heightBonusLabel.SetValue(model.HeightBonusFactor);
		pointLabel.SetValue(point);

		// キャラクター読み込み
		string customerPrefabPath = "Atlas/CutIn/" + model.CustomerID;
		// The instantiated prefab supplies this customer's UIAtlas, and its path is built from
		// CustomerID.
		Transform customerAtlasPrefab = Instantiate(Resources.Load(customerPrefabPath, typeof(Transform))) as Transform;
		
		customerSprite.atlas = customerAtlasPrefab.GetComponent<UIAtlas>();
		customerSprite.spriteName = "chara_" + model.CustomerID;
		customerSprite.height = 290;
		UISpriteData info = customerSprite.GetAtlasSprite();
		// Scales the width to keep the sprite's padded aspect ratio at height 290. Multiplying
		// before dividing keeps the int truncation to one step. For example, a padded size of
		// 200×400 gives 290 * 200 / 400 = 145.
		customerSprite.width = customerSprite.height * (info.paddingLeft + info.width + info.paddingRight) / (info.paddingTop + info.height + info.paddingBottom);

		for (int i = 0; i < rankStars.Length; i++) {
			rankStars[i].gameObject.SetActive(i < starNum);
			// Earned stars are turned on but hidden, the others off; PlayEffects animates only the
			// active ones.
			rankStars[i].alpha = 0f;
		}

		// The table must hold an entry for this customer at index starNum.
		string comment = CustomerResultCommentDataModel.CustomerData[model.CustomerID][starNum].comment;
		customerCommentText.SetText(comment);

		isHighScore = result.isHighScore;
		unlockedFoods = result.unlockedFoods;
		showAllClearDialog = result.isAllClear;

		// 広告
		if (ad == null) {
			ad = this.transform.parent.gameObject.GetComponentInChildren<MobageAd>();
			if (ad == null) {
				string adPrefabPath = "Prefabs/UI/MobageAd";
				Transform adPrefab = Instantiate(Resources.Load(adPrefabPath, typeof(Transform))) as Transform;
				ad = adPrefab.GetComponent<MobageAd>();
			}
			Transform adObj = ad.transform;
			adObj.parent = adPos;
			adObj.localScale = Vector3.one;
			UIWidget adWidget = adObj.gameObject.GetComponent<UIWidget>();
			adWidget.SetAnchor(adPos);
		}

		// サーバからハイスコアを取得して一覧表示
		rankingLabel.gameObject.SetActive(false);
		// With publish permission, the high score is sent first and friend scores are then loaded
		// into OnLoadScores. Without it, the login button is shown and the ranking area may appear
		// with no cells.
		FacebookSDKFacade.HasPermissions("publish_actions", delegate(bool succeed) {
			if (succeed) {
				FacebookUtil.SendHighScore(delegate(bool succeeded) {
					Debug.Log("send highscore result " + succeeded);
					FacebookUtil.FriendScores(OnLoadScores);
				});
			} else {
				login.gameObject.SetActive(true);
				canShowRankingArea = true;	
			}
		});
	}

	/// <summary>
	/// On success, this fills min(cells, scores) cells; for example, 3 cells and 5 scores fill 3.
	/// The cells are activated but transparent, so ShowFBRanking can fade them in. On failure it
	/// shows the connection error text. Either way it opens the gate.
	/// </summary>
	private void OnLoadScores(bool succeeded, List<object> scores) {
		if (succeeded) {
			Debug.Log("Success to get high score list");
			if (scores != null) {
				for(int i = 0; i < rankingCells.Length && i < scores.Count; i++) {
					rankingCells[i].SetParams(scores[i]);
					rankingCells[i].gameObject.SetActive(true);
					rankingCells[i].gameObject.GetComponent<UIWidget>().alpha = 0f;
				}
			}
			canShowRankingArea = true;	
		} else {
			Debug.Log("Fail to get high score list");
			rankingLabel.gameObject.SetActive(true);
			rankingLabel.text = DnLocalizationManager.Get("connection_error");
			canShowRankingArea = true;
		}
	}

	/// <summary>
	/// Ignores repeated taps until OnLoginComplete runs.
	/// </summary>
	private bool tryingLogin = false;

	public void OnClickLoginButton() {
		if(tryingLogin) {
			return;
		}
		tryingLogin = true;

		// The debug indicator is hidden during login, and Timeout shows it again one frame after
		// the result arrives.
		if(DnSingletonDnMonoBehaviour<DnDebugIndicator>.HasInstance) {
			DnSingletonDnMonoBehaviour<DnDebugIndicator>.Instance.gameObject.SetActive(false);
		}

		FacebookSDKFacade.Login("publish_actions", OnLoginComplete);
	}

	private void OnLoginComplete(FacebookSDKFacade.FACEBOOK_RESPONSE_STATE state, string userId = "") {
		Debug.Log("fb login result " + state);
		// FAILED gets its own message, and every other non-success state is reported as a cancel.
		if(state != FacebookSDKFacade.FACEBOOK_RESPONSE_STATE.SUCCEEDED) {
			string message = "";
			if(state == FacebookSDKFacade.FACEBOOK_RESPONSE_STATE.FAILED) {
				message = DnLocalizationManager.Get("facebook_login_failed");
			} else {
				message = DnLocalizationManager.Get("facebook_login_canceled");
			}

			string[] buttonTitles = { DnLocalizationManager.Get("ok") };
			Dialog.OpenAlert(string.Empty, message, buttonTitles, null, true, null, this.transform);
			tryingLogin = false;
		} else {
			GoogleAnalyticsFacade.LogGoogleAnalyticsEvent("Facebook", "ConnectOnAtResult", "FacebookConnectOnAtResult", 0);
			login.gameObject.SetActive(false);
			tryingLogin = false;

			// Cleared so that UpdateFBRanking waits for this fresh OnLoadScores instead of firing
			// on the earlier true value.
			canShowRankingArea = false;
			FacebookUtil.SendHighScore(delegate(bool succeeded) {
				Debug.Log("send highscore result " + succeeded);
				FacebookUtil.FriendScores(OnLoadScores);
			});
			StartCoroutine(UpdateFBRanking());
		}

		if(DnSingletonDnMonoBehaviour<DnDebugIndicator>.HasInstance) {
			StartCoroutine(Timeout());
		}
	}

	private IEnumerator Timeout() {
		yield return null;
		DnSingletonDnMonoBehaviour<DnDebugIndicator>.Instance.gameObject.SetActive(true);
	}

	/// <summary>
	/// Picks exactly one follow-up. If foods were unlocked, it shows the unlock notice. Otherwise,
	/// on every 5th play (PlayCount 5, 10, …) with prompts enabled, it shows the review prompt.
	/// Otherwise it shows the ad popup. The touch guard raised in Open is released right away in
	/// the first two cases, and by the popup callbacks in the third, since the return skips the
	/// final release.
	/// </summary>
	protected override void OnOpen() {
		GoogleAnalyticsFacade.LogGoogleAnalytics("Result");
		if(unlockedFoods.Count > 0) {
			string unlockNoticePrefabPath = "Prefabs/UI/UnlockNotice";
			Transform unlockNoticePrefab = Instantiate(Resources.Load(unlockNoticePrefabPath, typeof(Transform))) as Transform;
			UnlockNotice unlockNotice = unlockNoticePrefab.GetComponent<UnlockNotice>();
			unlockNoticePrefab.parent = this.transform;
			unlockNoticePrefab.localScale = Vector3.one;
			unlockNoticePrefab.GetComponent<UIWidget>().SetAnchor(this.transform);
			unlockNotice.Setup(unlockedFoods);
			unlockNotice.Open();
		} else if (UserDataModel.ShowReviewPopup && UserDataModel.PlayCount > 0 && UserDataModel.PlayCount % 5 == 0 && !reviewDialogWasShown) {
			reviewDialogWasShown = true;
			string[] buttonTitles = { DnLocalizationManager.Get("yes"), DnLocalizationManager.Get("no"), DnLocalizationManager.Get("never_show_again"), };
			// Yes opens the review page and stops future prompts. No leaves the setting alone.
			// "Never show again" stops future prompts.
			Dialog.OpenAlert(DnLocalizationManager.Get("review_popup_title"), DnLocalizationManager.Get("review_popup_message"), buttonTitles, delegate(int index) {
				switch(index) {
				case 0:
					Util.OpenReviewPage();
					UserDataModel.ShowReviewPopup = false;
					break;
				case 1:
					break;
				case 2:
					UserDataModel.ShowReviewPopup = false;
					break;
				}
			});
		} else {
			MobageSDKFacade.ShowAdPopupDialog(FrameId.RESULT, (object sender, System.EventArgs e) => { 
				GoogleAnalyticsFacade.LogGoogleAnalyticsEvent("Ad", "PopupTappedFromResultDialog", "AdPopupTappedFromResultDialog", 0);
				TouchGuard.Guard(false);
			}, (object sender, System.EventArgs e) => { 
				GoogleAnalyticsFacade.LogGoogleAnalyticsEvent("Ad", "PopupCanceledFromResultDialog", "AdPopupCanceledFromResultDialog", 0);
				TouchGuard.Guard(false);
			});
			return;
		}
		TouchGuard.Guard(false);
	}

	public void GoToViewMode() {
		Close();
		if(closeHandler != null) {
			closeHandler(true, this);
		}
	}

	public void ShowRanking() {

		// リプレイ&ランキングの手前に表示するため、専用のカメラを作成する。
		string prefabPath = "Prefabs/UI/OverlaySceneCamera";
		Transform cam = Instantiate(Resources.Load(prefabPath, typeof(Transform))) as Transform;
		// Kept inactive while it is assembled, and activated at the end.
		cam.gameObject.SetActive(false);
		cam.parent = this.transform;
		cam.localScale = Vector3.one;
		cam.localPosition = Vector3.zero;

		// 作成したカメラ配下にMobageAd配置する。
		// 元々MobageAdがあったparentのUIPanelの中でUI描画しているため、parentの下にするとslotが変わる → 描画できない。
		ad.gameObject.transform.parent = cam;
		// ついでにlayerも更新
		int originalAdLayer = ad.gameObject.layer;
		// The ad's old layer is saved so that the close button can restore it.
		Util.SetLayerRecursively(ad.gameObject, cam.gameObject.layer);

		// リプレイ&ランキングパネルを作成
		string rankingPrefabPath = "Prefabs/UI/Ranking 2D Layout";
		Transform ranking = Instantiate(Resources.Load(rankingPrefabPath, typeof(Transform))) as Transform;

		// lauerを事前に更新
		Util.SetLayerRecursively(ranking.gameObject, cam.gameObject.layer);

		// カメラ配下に配置
		ranking.transform.parent = cam;
		ranking.transform.localScale = Vector3.one;
		ranking.transform.localPosition = Vector3.zero;

		// タイトルに戻るボタンがあるが、使わないのでボタンを改造して使う
		Transform backToTitleButton = ranking.FindChild("BackToTitleButton");
		backToTitleButton.gameObject.name = "CloseButton";
		// Removing the scene-change component and clearing onClick leaves only the handler below.
		// That handler moves the ad back to adPos with its old layer and destroys the camera,
		// which also destroys the ranking panel parented beneath it.
		Destroy(backToTitleButton.gameObject.GetComponent<SimpleSceneChangeButton>());
		UIButton closeButton = backToTitleButton.GetComponent<UIButton>();
		closeButton.onClick.Clear();
		closeButton.onClick.Add(new EventDelegate(delegate() {
			// MobageAdの親の設定をリセット
			ad.transform.parent = adPos;
			Util.SetLayerRecursively(ad.gameObject, originalAdLayer);
			Destroy(cam.gameObject);
		}));

		// 表示
		closeButton.gameObject.SetActive(true);
		cam.gameObject.SetActive(true);
	}

	public void ReplayGame() {
		Close();
		if(closeHandler != null) {
			closeHandler(false, this);
		}
	}

	/// <summary>
	/// Hangs the thank-you dialog under this dialog and anchors it there. onClosed runs when it
	/// closes, which lets OnOpen wait until the user dismisses it.
	/// </summary>
	private void OpenThank4PlayingDialog(System.Action onClosed) {
		string prefabPath = "Prefabs/UI/Thank4Playing";
		Transform dialogPrefab = Instantiate(Resources.Load(prefabPath, typeof(Transform))) as Transform;
		Thank4Playing dialog = dialogPrefab.GetComponent<Thank4Playing>();
		dialogPrefab.parent = this.transform;
		dialogPrefab.localScale = Vector3.one;
		dialogPrefab.GetComponent<UIWidget>().SetAnchor(this.transform);
		dialog.closeHandler += onClosed;
		dialog.Open();
	}

	public void Share() {
		PostMessageSNS.PostMessage2Chooser(DnLocalizationManager.Get("share_title"),
		                            DnLocalizationManager.Get("share_message"),
		                            "http://share.example/mashimashi_share",
		                            null,
		                            null);
	}

	protected override void OnCancel() {
		DnSceneManager.PopToRoot();
	}

	protected override void OnEnable() {
		StartObserveBackKey();
	}

	public override void Open() {
		// The guard stays up through the effects and is released at the end of whichever OnOpen
		// branch runs.
		TouchGuard.Guard(true);
		PrepareOpen();
		StartObserveBackKey();
		gameObject.SetActive(true);
		// When the run is all clear, the thank-you dialog comes before OnOpen.
		OpenEffect(() => {
			if (showAllClearDialog) {
				OpenThank4PlayingDialog(() => {
					OnOpen();
				});
			}
			else {
				OnOpen();
			}
		});
	}

	protected override void OpenEffect(System.Action onFinished) {
		onOpenEffectFinished = onFinished;
		StartCoroutine(PlayEffects());
	}

	/// <summary>
	/// Timeline: the dialog fades in over 1 s. The count-ups start with tick sounds. A high-score
	/// badge pops in, taking 0.5 s plus another 0.5 s if it has a child. The customer and comment
	/// slide in and the comment types out. Then the rank appears and the earned stars drop in. The
	/// buttons are shown and the open callback fires, and only after that does the ranking area
	/// wait for canShowRankingArea.
	/// </summary>
	private IEnumerator PlayEffects() {
		UIWidget self = GetComponent<UIWidget>();
		self.alpha = 0f;
		buttons.gameObject.SetActive(false);
		rankingArea.gameObject.SetActive(false);
		
		HOTween.Kill(self);
		HOTween.To(self, 1f, new TweenParms().Prop("alpha", 1f));
		yield return new WaitForSeconds(1f);
		calorieLabel.StartCountup();
		basePointLabel.StartCountup();
		heightLabel.StartCountup();
		heightBonusLabel.StartCountup();
		pointLabel.StartCountup();
		int playCount = 0;
		while (true) {
			NGUITools.PlaySound(se_scorecount);
			// Breaks on the 5th play before waiting, so the five ticks span 0.4 s.
			if (++playCount >= 5) break;
			yield return new WaitForSeconds(0.1f);
		}
		if (isHighScore) {
			highScore.alpha = 0f;
			highScore.transform.localScale = Vector3.zero;
			highScore.gameObject.SetActive(isHighScore);
			HOTween.To(highScore, 0.5f, new TweenParms().Prop("alpha", 1f));
			HOTween.To(highScore.transform, 0.5f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBounce).OnComplete(() => {
				NGUITools.PlaySound(se_hiscore);
			}));
			yield return new WaitForSeconds(0.5f);
			if (highScore.transform.childCount > 0) {
				highScore.transform.GetChild(0).gameObject.SetActive(true);
				yield return new WaitForSeconds(0.5f);
			}
		}

		customer.gameObject.SetActive(true);

		customerBackground.localScale = Vector3.one.SetY(0f);
		HOTween.To(customerBackground, 0.4f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutCirc));
		Vector3 originalPos = customerSprite.gameObject.transform.localPosition;
		// Starts the sprite one dialog width to the left of its layout position so that it slides
		// back in.
		customerSprite.gameObject.transform.localPosition -= Vector3.zero.SetX(self.width);
		HOTween.To(customerSprite.gameObject.transform, 0.4f, new TweenParms().Prop("localPosition", originalPos).Ease(EaseType.EaseOutCirc));

		customerComment.alpha = 0f;
		HOTween.To(customerComment, 0.4f, new TweenParms().Prop("alpha", 1f).Delay(0.3f));
		// From animates from zero scale up to the comment's current scale.
		HOTween.From(customerComment.gameObject.transform, 0.4f, new TweenParms().Prop("localScale", Vector3.zero).Delay(0.3f).Ease(EaseType.EaseOutBack));
		yield return new WaitForSeconds (0.7f);
		customerCommentText.StartTypeWrite();

		// Holds until the typewriter text has finished.
		yield return new WaitForSeconds (customerCommentText.TotalDuration());

		rankObj.alpha = 0f;
		rankObj.gameObject.SetActive (true);
		HOTween.To(rankObj, 0.4f, new TweenParms().Prop("alpha", 1f));

		yield return new WaitForSeconds(0.6f);

		// The wait is 0.3 s plus 0.2 s per earned star. Setup activates only the first starNum
		// stars, so with 3 stars the last one starts at 0.4 s, lands at 0.7 s, and the wait is 0.9
		// s.
		float starEffectTime = 0.3f;
		for (int i = 0; i < rankStars.Length; i++) {
			if (rankStars[i].gameObject.activeSelf) {
				rankStars[i].transform.localScale = Vector3.one * 5f;
				starEffectTime += 0.2f;
				HOTween.Kill(rankStars[i]);
				HOTween.To(rankStars[i].transform, 0.3f, new TweenParms().Prop ("localScale", Vector3.one).Ease(EaseType.EaseInCubic, 1.5f, 0.8f).Delay(i * 0.2f));
				HOTween.To(rankStars[i], 0.3f, new TweenParms().Prop ("alpha", 1f).Delay(i * 0.2f).OnComplete(() => {
					NGUITools.PlaySound(se_star);
				}));
			}
		}
		yield return new WaitForSeconds(starEffectTime);
		// After the stars land, the first child of each earned star is switched on.
		for (int i = 0; i < rankStars.Length; i++) {
			if (rankStars[i].gameObject.activeSelf && rankStars[i].gameObject.transform.childCount > 0) {
				rankStars[i].gameObject.transform.GetChild(0).gameObject.SetActive(true);
			}
		}
		yield return new WaitForSeconds(0.5f);

		buttons.gameObject.SetActive (true);
		// Fires before the ranking wait, so OnOpen never waits on the network.
		onOpenEffectFinished();

		while (!canShowRankingArea) {
			yield return null;	
		}
		rankingArea.gameObject.SetActive(true);
		HOTween.From(rankingArea, 0.5f, new TweenParms().Prop ("alpha", 0f));
		HOTween.From(rankingArea.gameObject.transform, 0.5f, new TweenParms().Prop("localScale", Vector3.zero).Ease(EaseType.EaseOutBack));
		yield return new WaitForSeconds(0.5f);
		ShowFBRanking();
	}

	/// <summary>
	/// Fades active cells in, staggered by 0.15 s per index. It returns when the last active cell
	/// finishes; for example, with cells 0 to 2 active that is 0.5 + 0.3 = 0.8 s.
	/// </summary>
	private float ShowFBRanking() {
		float waitTime = 0f;
		for (int i = 0; i < rankingCells.Length; i++) {
			if (rankingCells[i].gameObject.activeSelf) {
				UIWidget cell = rankingCells[i].gameObject.GetComponent<UIWidget>();
				cell.alpha = 0f;
				HOTween.To(cell, 0.5f, new TweenParms().Prop("alpha", 1f).Delay(i * 0.15f));
				waitTime = 0.5f + i * 0.15f;
			}
		}
		return waitTime;
	}

	/// <summary>
	/// Used after a login, to fade in the cells once the reloaded scores have arrived.
	/// </summary>
	private IEnumerator UpdateFBRanking() {
		while (!canShowRankingArea) {
			yield return null;	
		}
		ShowFBRanking();
	}

}
