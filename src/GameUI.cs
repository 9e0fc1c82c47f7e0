/*
 * Runs the in-game HUD, which other code drives through its public methods. It forwards stock-slot
 * clicks and the give-up action as events, updates the score labels, and plays tween-based effects
 * and text banners. Each effect tags its tweens with the target sprite's instance id and completes
 * that id before restarting, so a repeated call snaps the earlier animation to its end instead of
 * stacking. The IEnumerator methods are meant to run as coroutines and finish only when their
 * animation ends, or, for the cut-in, when the skip button is pressed.
 */
using System;
using System.Collections;
using UnityEngine;
using Holoville.HOTween;

public class GameUI : MonoBehaviour
{
		/// <summary>
		/// Both events start as empty lambdas, so raising them with no subscribers never throws.
		/// </summary>
		public event Action <int> OnFoodStockSlotClicked = (a) => {};
		public event Action OnGiveUpButtonClicked = () => {};
		
		[SerializeField]
		private UILabel currentCalorieIndicator;
		[SerializeField]
		private UILabel currentHeightIndicator;
		[SerializeField]
		private UILabel targetHeightIndicator;
		[SerializeField]
		private FoodIndicator nextFoodIndicator;
		[SerializeField]
		private FoodIndicator[] stockFoodIndicators;
		[SerializeField]
		private GuiltyCountIndicator guiltyCountIndicator;
		[SerializeField]
		private CustomerCommentIndicator customerCommentIndicator;
		[SerializeField]
		private UISprite guiltyEffectSprite;
		[SerializeField]
		private UISprite gameoverTextSprite;
		[SerializeField]
		private UISprite finishTextSprite;
		[SerializeField]
		private UISprite completeTextSprite;
		[SerializeField]
		private UISprite tapToNextText;
		[SerializeField]
		private Transform container;
		[SerializeField]
		private Transform buttonsContainer;
		[SerializeField]
		private Transform cutinContainer;
		[SerializeField]
		private UIWidget cutinTargetCalorieIndicator;
		[SerializeField]
		private UILabel cutinTargetCalorie;
		[SerializeField]
		private Transform cutinSkipButton;
		[SerializeField]
		private Transform targetHeightLabelGroup;
		public GiveUpButton giveUpButtonGroup;

		[SerializeField]
		private AudioClip se_guilty;

		public Tutorial tutorial;

		private GameStartCutIn cutIn;
		private bool isGameOvered = false;
		private bool isBreakingRecord = true;

		private bool cutinSkipped;

		void Start()
		{
				// Subscribes to its own event so that ShowGuiltyEffect stops playing after a
				// give-up.
				OnGiveUpButtonClicked += () => {
						isGameOvered = true;
				};

				if (stockFoodIndicators.Length < 1) {
						Debug.LogWarning("Lack StockSpriteHolders");
				}

				// Each slot learns its array index and passes it back on click; for example, a
				// click on stockFoodIndicators[2] raises OnFoodStockSlotClicked(2). The lambda
				// uses the index sent by the slot, not the loop variable i.
				for (int i = 0; i < stockFoodIndicators.Length; i++) {
						stockFoodIndicators [i].buttonIndex = i;
						stockFoodIndicators [i].onButtonClicked += (buttonIndex) => {
								OnFoodStockSlotClicked(buttonIndex);
						};
				}
		}

		public void GiveUpButtonClicked()
		{
				OnGiveUpButtonClicked();
		}

		public void DebugButtonClicked()
		{
				// Runs only in development builds.
				if (Debug.isDebugBuild) {
						Transform panel = Instantiate(Resources.Load<Transform>("Prefabs/UI/Debug Panel")) as Transform;
						panel.GetComponent<UIWidget>().SetAnchor(gameObject);
				}
		}

		public void SetNextFoodSprite(int foodId)
		{
				nextFoodIndicator.SetStockSprite(foodId);
		}

		public void SetStockSprite(int index, int foodId)
		{
				// index is used directly, so it must be a slot index numbered in Start.
				stockFoodIndicators[index].SetStockSprite(foodId);
		}

		public void UpdateGuiltyIndicatorValue(float percent)
		{
				guiltyCountIndicator.UpdateValue(percent);
		}

		public void UpdateScoreDisplay(GameDataModel gameData)
		{
				// Requires a CountupUILabel on the calorie label. Restarting the count-up only
				// when the target has changed keeps a running count from being reset on every
				// update.
				var countupLabel = currentCalorieIndicator.gameObject.GetComponent<CountupUILabel>();
				if (countupLabel.TargetValue != gameData.TotalCalorie){
						countupLabel.SetValue(gameData.TotalCalorie ,true);
				}
				currentHeightIndicator.text = gameData.RamenHeightForDisplay;
				// Formats with no decimals; for example, 12.6 becomes "13".
				targetHeightIndicator.text = gameData.NextTargetHeight.ToString("0");
		}

		public void ShowCustomerComment(string comment)
		{
				// Activates the indicator first, because a coroutine cannot start on an inactive
				// object and its OnDisable clears isPlaying.
				customerCommentIndicator.gameObject.SetActive(true);
				customerCommentIndicator.AppendComment(comment);
		}

		public void ShowGuiltyEffect()
		{
				//ゲーム終了時はギルティエフェクトは表示しない
				if (isGameOvered) {
						return;
				}
				guiltyEffectSprite.gameObject.SetActive(true);
				int tweenId = guiltyEffectSprite.GetInstanceID();

				HOTween.Complete(tweenId);

				guiltyEffectSprite.alpha = 1;
				guiltyEffectSprite.transform.localScale = Vector3.one * 0.1f;

				// Scale grows from 0.1 over 1 s while alpha fades from 1 to 0 between 0.5 s and 1
				// s, so both tweens end together.
				HOTween.To(guiltyEffectSprite.transform, 1, new TweenParms().IntId(tweenId).Prop("localScale", Vector3.one).Ease(EaseType.EaseOutElastic));
				HOTween.To(guiltyEffectSprite, 0.5f, new TweenParms().IntId(tweenId).Prop("alpha", 0).Delay(0.5f).Ease(EaseType.Linear));

				NGUITools.PlaySound(se_guilty);
		}

		public IEnumerator ShowFinishTextImage()
		{
				finishTextSprite.gameObject.SetActive(true);
				int tweenId = finishTextSprite.GetInstanceID();
				HOTween.Complete(tweenId);

				finishTextSprite.transform.localScale = Vector3.one * 0.1f;
				finishTextSprite.alpha = 1;

				var seq = new Sequence();
				// The sequence is a 1 s scale-up, a 2 s hold and a 0.3 s fade, then deactivation,
				// about 3.3 s in all; the loop below polls isComplete every frame.
				seq.Append(HOTween.To(finishTextSprite.transform, 1, new TweenParms().IntId(tweenId).Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack)));
				seq.AppendInterval(2);
				seq.Append(HOTween.To(finishTextSprite, 0.3f, new TweenParms().IntId(tweenId).Prop("alpha", 0).Ease(EaseType.Linear)));
				seq.AppendCallback(() =>
				{
						finishTextSprite.gameObject.SetActive(false);
				});

				seq.Play();

				while (!seq.isComplete){
						yield return null;
				}
		}

		public IEnumerator ShowGameOverTextImage()
		{
				gameoverTextSprite.gameObject.SetActive(true);
				int tweenId = gameoverTextSprite.GetInstanceID();

				HOTween.Complete(tweenId);

				gameoverTextSprite.alpha = 0;

				var seq = new Sequence();
				// The From tween starts the text 50 units below its resting place and raises it
				// back while it fades in; both tweens are inserted at time 0, so they share the
				// same 1 s.
				var fromPosition = gameoverTextSprite.transform.localPosition - new Vector3(0, 50, 0);

				seq.Insert(0.0f, HOTween.From(gameoverTextSprite.transform, 1, new TweenParms().IntId(tweenId).Prop("localPosition", fromPosition).Ease(EaseType.EaseOutBack)));
				seq.Insert(0.0f, HOTween.To(gameoverTextSprite, 1, new TweenParms().IntId(tweenId).Prop("alpha", 1).Ease(EaseType.Linear)));

				seq.AppendInterval(2);

				seq.Append(HOTween.To(gameoverTextSprite, 0.5f, new TweenParms().IntId(tweenId).Prop("alpha", 0).Ease(EaseType.Linear)));
				seq.Play();

				while (!seq.isComplete) {
						yield return null;
				}

				gameoverTextSprite.gameObject.SetActive(false);
		}

		public void ShowCompleteTextImage()
		{
				completeTextSprite.gameObject.SetActive(true);
				tapToNextText.gameObject.SetActive(true);
				int tweenId = completeTextSprite.GetInstanceID();

				HOTween.Complete(tweenId);

				completeTextSprite.alpha = 0;
				tapToNextText.alpha = 0;

				HOTween.To(completeTextSprite, 1, new TweenParms().IntId(tweenId).Prop("alpha", 1).Ease(EaseType.Linear));
				// Loops forever as a yoyo after a 3s delay, until HideCompleteTextImage kills it.
				HOTween.To(tapToNextText, 1, new TweenParms().IntId(tweenId).Prop("alpha", 1).Ease(EaseType.EaseOutCubic).Delay(3).Loops(-1, LoopType.Yoyo));
		}

		public void HideCompleteTextImage()
		{
				completeTextSprite.gameObject.SetActive(false);
				tapToNextText.gameObject.SetActive(false);
				HOTween.Kill(tapToNextText);
		}

		public void HideAll()
		{
				HideButtons();
				container.gameObject.SetActive(false);
		}

		public void ShowAll()
		{
				ShowButtons();
				container.gameObject.SetActive(true);
		}

		public void HideButtons()
		{
				buttonsContainer.gameObject.SetActive(false);
		}

		public void ShowButtons()
		{
				buttonsContainer.gameObject.SetActive(true);
		}

		public IEnumerator StartGameStartCutIn(int customerId, string serif, int targetCalorie)
		{
				cutinContainer.gameObject.SetActive(true);
				cutinTargetCalorieIndicator.gameObject.SetActive(true);
				// The target calorie badge starts invisible at triple size and shrinks to 1 after
				// the cut-in's Play finishes.
				cutinTargetCalorieIndicator.transform.localScale = Vector3.one * 3;
				cutinTargetCalorie.text = targetCalorie.ToString();
				cutinTargetCalorieIndicator.alpha = 0;

				// The prefab path is the folder path with the customer id appended, so a prefab
				// must exist for each customer id.
				Transform cutin = Instantiate(Resources.Load<Transform>(Const.CUTIN_PREFABS_FOLDER_PATH + customerId)) as Transform;
				cutin.parent = cutinContainer;
				cutin.localScale = Vector3.one;
				cutin.GetComponent<UIWidget>().SetAnchor(cutinContainer);
				cutIn = cutin.GetComponent<GameStartCutIn>();

				// Cleared here so that an earlier skip click does not end this cut-in early.
				cutinSkipped = false;

				yield return new WaitForSeconds(1);

				yield return StartCoroutine(cutIn.Play(serif));

				cutinTargetCalorieIndicator.alpha = 1;
				HOTween.To(cutinTargetCalorieIndicator.transform, 0.2f,
					new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.Linear).OnComplete(() =>
					{
						// The skip button appears only after the badge finishes shrinking; the
						// loop below then waits for CutInSkipButtonClicked.
						cutinSkipButton.gameObject.SetActive(true);
					})
				);

				while (!cutinSkipped) {
						yield return null;
				}
				cutinSkipButton.gameObject.SetActive(false);

				cutinTargetCalorieIndicator.gameObject.SetActive(false);

				yield return StartCoroutine(cutIn.End());

				// Keeps waiting until the cut-in reports Complete, even after End has returned.
				while (cutIn.GameStartCutInState != GameStartCutInState.Complete) {
						yield return null;
				}

				yield return new WaitForSeconds(1);

				// Destroys the instance created above, so the next call starts from a fresh
				// prefab.
				Destroy(cutin.gameObject);

				cutinContainer.gameObject.SetActive(false);
		}

		public void CutInSkipButtonClicked()
		{
				cutinSkipped = true;
		}

		public void CloseGiveUpConfirmButtons()
		{
				// The give-up group hides the confirm buttons only if they have finished opening.
				giveUpButtonGroup.OnClickGiveUpCancelButton();
		}

		public void ShowTutorial()
		{
				tutorial.gameObject.SetActive(true);
		}

		public void HideTargetHeightLabels()
		{
				targetHeightLabelGroup.gameObject.SetActive(false);
		}
}
