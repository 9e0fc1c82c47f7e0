/*
 * A two-step give-up control. The first button slides out a confirm (execute) button next to a
 * cancel button, and only the execute button calls GameUI.GiveUpButtonClicked. whileOpenAnimation
 * is set once the open tween finishes; it blocks a second open and is required before a close.
 * isOpening stays true from the start of opening until the close finishes, and it suppresses the
 * finish arrow. All three buttons are disabled during each slide, so clicks cannot land
 * mid-animation.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;

public class GiveUpButton : MonoBehaviour
{
		[SerializeField]
		private GameUI gameui;
		[SerializeField]
		private UIButton giveupButton;
		[SerializeField]
		private UIButton giveupCancelButton;
		[SerializeField]
		private UIButton giveupExecuteButton;
		[SerializeField]
		private UISprite finishArrowSprite;

		private Tweener tween;
		private bool whileOpenAnimation;
		private bool isOpening;

		private void Awake()
		{
				giveupButton.gameObject.SetActive(true);
				giveupCancelButton.gameObject.SetActive(false);
				giveupExecuteButton.gameObject.SetActive(false);
				HideBlinkFinishArrow();

				whileOpenAnimation = false;
				isOpening = false;
		}

		public void OnClickGiveUpButton()
		{
				HideBlinkFinishArrow();

				if (!whileOpenAnimation) {
						StartCoroutine(ShowConfirmButtons());
				}
		}

		public void OnClickGiveUpCancelButton()
		{
				if (whileOpenAnimation) {
						StartCoroutine (HideConfirmButtons());
				}
		}

		public void OnClickGiveUpExecuteButton()
		{
				// Disabled first, so a second tap cannot raise the give-up event twice.
				DisableButtons();
				gameui.GiveUpButtonClicked();
		}

		IEnumerator ShowConfirmButtons()
		{
				isOpening = true;
				DisableButtons();

				giveupButton.gameObject.SetActive(false);
				giveupCancelButton.gameObject.SetActive(true);
				giveupExecuteButton.gameObject.SetActive(true);

				giveupExecuteButton.transform.localPosition = giveupButton.transform.localPosition;

				// NewProp with true makes the target relative, so the execute button moves 107
				// units along x from where the give-up button was.
				tween = HOTween.To(giveupExecuteButton.transform, 0.3f, new TweenParms().NewProp("localPosition", new Vector3(107, 0, 0), true));

				while(!tween.isComplete) {
						yield return null;
				}

				tween.Kill();
				tween = null;

				EnableButtons();

				whileOpenAnimation = true;
		}

		IEnumerator HideConfirmButtons()
		{
				whileOpenAnimation = false;

				DisableButtons();

				giveupExecuteButton.gameObject.SetActive(false);
				giveupButton.gameObject.SetActive(true);

				// The give-up button starts where the execute button sits, then slides over the
				// cancel button in 0.1 s.
				giveupButton.transform.localPosition = giveupExecuteButton.transform.localPosition;

				tween = HOTween.To(giveupButton.transform, 0.1f, new TweenParms().NewProp("localPosition", giveupCancelButton.transform.localPosition));

				while(!tween.isComplete) {
						yield return null;
				}

				tween.Kill();
				tween = null;

				giveupCancelButton.gameObject.SetActive(false);

				EnableButtons();

				isOpening = false;
		}

		private void EnableButtons()
		{
				giveupButton.enabled = true;
				giveupCancelButton.enabled = true;
				giveupExecuteButton.enabled = true;
		}

		private void DisableButtons()
		{
				giveupButton.enabled = false;
				giveupCancelButton.enabled = false;
				giveupExecuteButton.enabled = false;
		}

		public void StartBlinkFinishArrow()
		{
				//CancelButton押して少し待ってもどっちかに移るわけではないので
				//キャンセルから戻る時にまでブレイキングが点滅状態になってるのを解消
				if (!isOpening) {
						finishArrowSprite.gameObject.SetActive(true);
				}
		}

		public void HideBlinkFinishArrow()
		{
				finishArrowSprite.gameObject.SetActive(false);
		}
}
