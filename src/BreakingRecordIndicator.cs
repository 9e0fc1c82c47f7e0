/*
 * Shows a label on a widget, either fully opaque or blinking. A blink is two one-second linear
 * alpha tweens, to 1 and then to 0, each starting the other when it completes, so it runs until
 * SetText is called again.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class BreakingRecordIndicator : MonoBehaviour
{
		public UIWidget widget;
		public UILabel label;
		private int instanceID;
		private bool flg = false;
		private Tweener tweener;

		void Awake()
		{
				instanceID = this.GetInstanceID();
		}

		public void SetText(string str, bool isBlinking)
		{
				// Only the live tween needs killing, because each blink step replaces tweener with
				// the next one; without this, a new call would stack a second blink loop.
				if (tweener != null){
						tweener.Kill();
						tweener = null;
				}

				label.text = str;

				if (isBlinking) {
						ShowAnim();
				} else {
						widget.alpha = 1.0f;
				}
		}

		private void ShowAnim()
		{
				tweener = HOTween.To(widget, 1.0f, new TweenParms().IntId(instanceID).Prop("alpha", 1).Ease(EaseType.Linear).AutoKill(true).OnComplete(()=>{
						HideAnim();
				}));
		}

		private void HideAnim()
		{
				tweener = HOTween.To(widget, 1.0f, new TweenParms().IntId(instanceID).Prop("alpha", 0).Ease(EaseType.Linear).AutoKill(true).OnComplete(()=>{
						ShowAnim();
				}));
		}
}
