/*
 * Queues comment strings and plays them one at a time in a speech bubble. AppendComment enqueues a
 * comment and starts the ShowComment coroutine only when none is running. The coroutine empties
 * the queue, building a tween sequence for each comment and waiting for it to end before taking
 * the next. isPlaying is the shared flag that stops a second coroutine from starting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

public class CustomerCommentIndicator : MonoBehaviour
{
		[SerializeField]
		private UISprite commentFrame;
		[SerializeField]
		private UILabel commentLabel;
		private bool isPlaying = false;

		private const string SE_SHOW_COMMENT = "reach_target";

		private Queue<string> messages = new Queue<string>();

		public void Awake()
		{
		}

		public void AppendComment(string comment)
		{
				messages.Enqueue(comment);
				if (!isPlaying) {
						StartCoroutine(ShowComment());
				}
		}

		// Deactivation stops the coroutine, so the next comment starts it again.
		void OnDisable()
		{
				isPlaying = false;
		}

		private IEnumerator ShowComment()
		{
				isPlaying = true;
				while (messages.Count > 0) {
						string comment = messages.Dequeue();
						var seq = new Sequence(new SequenceParms().IntId(transform.GetInstanceID()));

						commentLabel.text = comment;
						commentLabel.width = commentFrame.width - 10; //吹き出し幅と釣り合わないので-10している
						commentLabel.height = commentFrame.height;

						commentFrame.alpha = 1;
						// The frame opens from zero height while the label slides in from one
						// frame width to the left.
						commentFrame.transform.localScale = Util.SetY(Vector3.one, 0);

						commentLabel.transform.localPosition = Util.SetX(Vector3.zero, -commentFrame.width);

						seq.Append(HOTween.To(commentFrame.transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.Linear)));
						seq.Append(HOTween.To(commentLabel.transform, 0.3f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.Linear)));
						seq.AppendInterval(3);
						// The label leaves one frame width to the right, then the frame collapses
						// and is hidden with alpha 0.
						seq.Append(HOTween.To(commentLabel.transform, 0.3f, new TweenParms().Prop("localPosition", Util.SetX(Vector3.zero, commentFrame.width)).Ease(EaseType.Linear)));
						seq.Append(HOTween.To(commentFrame.transform, 0.3f, new TweenParms().Prop("localScale", Util.SetY(Vector3.one, 0)).Ease(EaseType.Linear)));
						seq.AppendCallback(() =>
						{
								commentFrame.alpha = 0;
						});
						seq.Play();
						NGUITools.PlaySound(Resources.Load<AudioClip>(Const.SE_FOLDER_PATH + SE_SHOW_COMMENT));
						// Blocks until the sequence ends, about 4.2 s (four 0.3 s tweens plus a 3
						// s hold), so comments never overlap.
						yield return StartCoroutine(seq.WaitForCompletion());
				}
				isPlaying = false;
		}
}
