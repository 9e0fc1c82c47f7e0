/*
 * A food slot. SetStockSprite first completes any running pop-in under this transform's tween id.
 * It then tweens the scale from 0.3 back to the current scale with an elastic ease that ignores
 * time scale, and swaps in the sprite named by the food id. A click reports buttonIndex to
 * listeners.
 */
using System;
using UnityEngine;
using Holoville.HOTween;

public class FoodIndicator : MonoBehaviour
{
		public event Action <int> onButtonClicked = (a) => {};
		
		[SerializeField]
		private UISprite foodSprite;
		private int tweenId;

		public int buttonIndex = 0;

		public void Awake()
		{
			tweenId = transform.GetInstanceID();
			// Stays hidden until the first SetStockSprite sets alpha to 1.
			foodSprite.alpha = 0;
		}

		public void SetStockSprite(int foodId)
		{
				HOTween.Complete(tweenId);

				HOTween.From(foodSprite.transform, 1, new TweenParms().IntId(tweenId).Prop("localScale", Vector3.one * 0.3f).Ease(EaseType.EaseOutElastic).UpdateType(UpdateType.TimeScaleIndependentUpdate));
				foodSprite.alpha = 1;

				foodSprite.spriteName = foodId.ToString();
		}

		private void OnClick()
		{
				onButtonClicked(buttonIndex);
				GetComponent<MashiMashiButton>().SetButtonType(MashiMashiButton.ButtonType.button_change);
		}
}
