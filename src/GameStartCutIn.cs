/*
 * Plays a two-phase cut-in on a UI widget. Play slides a background band and a silhouetted
 * character in, then shows the name and a speech bubble carrying the given text. End slides them
 * out again. GameStartCutInState moves BeforeStart → SlideIn → Wait → SlideOut → Complete. Each
 * coroutine exits at once unless the state is the one the previous phase left behind, so End does
 * nothing until a Play has finished. The seq field holds whichever HOTween sequence is currently
 * running.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

[RequireComponent (typeof(UIWidget))]
public class GameStartCutIn : MonoBehaviour {

	private const string SHOW_CHARACTER_SE = "show_character";
	private const string SHOW_SERIF_SE = "show_serif";

	[SerializeField]
	private UISprite bgSprite;
	[SerializeField]
	private UISprite characterSprite;
	[SerializeField]
	private UISprite bubbleSprite;
	[SerializeField]
	private UILabel serifLabel;
	[SerializeField]
	private UILabel nameLabel;
	private UIWidget widget;
	private Sequence seq;
	private float scaling;

	public GameStartCutInState GameStartCutInState { get; set; }

	/// <summary>
	/// Hides everything that Play fades or reveals, and arms the state so that Play will run.
	/// </summary>
	void Start() {
		widget = GetComponent<UIWidget>();
		characterSprite.alpha = 0;
		bgSprite.alpha = 0;
		bubbleSprite.alpha = 0;
		nameLabel.alpha = 0f;
		GameStartCutInState = GameStartCutInState.BeforeStart;
	}

	public IEnumerator Play(string serif) {
		if (GameStartCutInState != GameStartCutInState.BeforeStart) {
			yield break;
		}

		// The band is stretched to the widget width so that sliding it from x = -width to x = 0
		// covers the whole span.
		bgSprite.width = widget.width;

		// The character's laid-out position is captured as the tween target before the character
		// is moved off screen.
		Vector3 characterSpritePosition = characterSprite.transform.localPosition;
		serifLabel.text = serif;

		GameStartCutInState = GameStartCutInState.SlideIn;
		
		bgSprite.transform.localPosition = bgSprite.transform.localPosition.SetX(- widget.width);
		// NGUI widths are ints, so both halves use integer division. With a widget 640 wide and a
		// character 201 wide, x = -320 - 100 = -420, which puts the character just left of the
		// widget's left edge if the widget is centred.
		characterSprite.transform.localPosition = characterSprite.transform.localPosition.SetX(- widget.width / 2 - characterSprite.width / 2);
		// The character starts as a black silhouette and is tinted to white later in the sequence.
		characterSprite.color = Color.black;
		bgSprite.transform.localScale = Vector3.one.SetY(0.1f);
		characterSprite.alpha = 1f;
		bgSprite.alpha = 1f;
		bubbleSprite.transform.localScale = Vector3.one * 1.5f;

		// Timeline: from 0 to 1 s the character eases back to its saved position. From 0 to 0.3 s
		// the band slides to x = 0 at 10% height, then grows to full height by 0.8 s. From 0.8 to
		// 1.1 s the character turns white. From 1.0 to 1.3 s the name fades in. At 1.5 s the
		// bubble appears with its sound and springs from 1.5 to 1 scale, so the sequence ends at
		// 2.5 s.
		seq = new Sequence();
		seq.Insert(0, HOTween.To(characterSprite.transform, 1f, new TweenParms().NewProp("localPosition", characterSpritePosition).Ease(EaseType.EaseOutExpo)));
		seq.Insert(0, HOTween.To(bgSprite.transform, 0.3f, new TweenParms().NewProp("localPosition", bgSprite.transform.localPosition.SetX(0f)).Ease(EaseType.EaseOutCirc)));
		seq.Insert(0.3f, HOTween.To(bgSprite.transform, 0.5f, new TweenParms().NewProp("localScale", Vector3.one).Ease(EaseType.EaseOutCirc)));
		seq.Insert(0.8f, HOTween.To(characterSprite, 0.3f, new TweenParms().NewProp("color", Color.white).Ease(EaseType.Linear)));
		seq.Insert(1f, HOTween.To(nameLabel, 0.3f, new TweenParms().NewProp("alpha", 1).Ease(EaseType.Linear)));
		seq.InsertCallback(1.5f, () => {
			bubbleSprite.alpha = 1f;
			NGUITools.PlaySound(Resources.Load<AudioClip>(Const.SE_FOLDER_PATH + SHOW_SERIF_SE));
		});
		seq.Insert(1.5f, HOTween.To(bubbleSprite.transform, 1f, new TweenParms().NewProp("localScale", Vector3.one).Ease(EaseType.EaseOutElastic)));

		// This sound plays immediately, not as part of the sequence timeline.
		NGUITools.PlaySound(Resources.Load<AudioClip>(Const.SE_FOLDER_PATH + SHOW_CHARACTER_SE));

		seq.Play();

		// The coroutine polls once per frame, and the sequence is killed only after completion, so
		// the state flips to Wait only when every tween has ended.
		while(!seq.isComplete) {
			yield return null;
		}
		seq.Kill();
		GameStartCutInState = GameStartCutInState.Wait;
	}

	public IEnumerator End() {
		if (GameStartCutInState != GameStartCutInState.Wait) {
			yield break;
		}

		GameStartCutInState = GameStartCutInState.SlideOut;

		// The name is hidden instantly instead of being faded with the rest.
		nameLabel.alpha = 0f;
		seq = new Sequence();
		// All three tweens run together for 0.3 s. The character moves to the mirror of its start
		// offset, past the right edge. The band flattens to zero height. The bubble fades out.
		seq.Insert(0, HOTween.To(characterSprite.transform, 0.3f, new TweenParms().NewProp("localPosition", characterSprite.transform.localPosition.SetX(widget.width / 2 + characterSprite.width / 2)).Ease(EaseType.Linear)));
		seq.Insert(0, HOTween.To(bgSprite.transform, 0.3f, new TweenParms().NewProp("localScale", Vector3.one.SetY(0f)).Ease(EaseType.Linear)));
		seq.Insert(0, HOTween.To(bubbleSprite, 0.3f, new TweenParms().NewProp("alpha", 0).Ease(EaseType.Linear)));

		seq.Play();

		while(!seq.isComplete) {
			yield return null;
		}
		seq.Kill();
		GameStartCutInState = GameStartCutInState.Complete;
	}
}
