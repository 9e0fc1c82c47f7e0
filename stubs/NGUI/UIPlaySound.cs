// Stand-in for the NGUI UI plug-in's sound and animation triggers (UIPlaySound, UIPlayAnimation,
// ActiveAnimation, AnimationOrTween): not NGUI, a plain replacement reacting to UICamera's messages.
using UnityEngine;

namespace AnimationOrTween
{
	public enum Trigger { OnClick, OnHover, OnPress, OnHoverTrue, OnHoverFalse, OnPressTrue, OnPressFalse, OnActivate, OnActivateTrue, OnActivateFalse, OnDoubleClick, OnSelect, OnSelectTrue, OnSelectFalse }
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
	public enum EnableCondition { DoNothing = 0, EnableThenPlay, IgnoreDisabledState }
	public enum DisableCondition { DisableAfterReverse = -1, DoNotDisable = 0, DisableAfterForward = 1 }
}

public class UIPlaySound : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, Custom }

	public AudioClip audioClip;
	public Trigger trigger = Trigger.OnClick;
	public float volume = 1f;
	public float pitch = 1f;

	void OnClick() { if (enabled && trigger == Trigger.OnClick) Play(); }

	void OnPress(bool isPressed) { if (enabled && trigger == (isPressed ? Trigger.OnPress : Trigger.OnRelease)) Play(); }

	void Play() { NGUITools.PlaySound(audioClip, volume, pitch); }
}

public class UIPlayAnimation : MonoBehaviour
{
	public Animation target;
	public string clipName;
	public AnimationOrTween.Trigger trigger = AnimationOrTween.Trigger.OnClick;
	public AnimationOrTween.Direction playDirection = AnimationOrTween.Direction.Forward;
	public bool resetOnPlay;
	public AnimationOrTween.EnableCondition ifDisabledOnPlay = AnimationOrTween.EnableCondition.DoNothing;
	public AnimationOrTween.DisableCondition disableWhenFinished = AnimationOrTween.DisableCondition.DoNotDisable;

	void OnClick() { if (enabled && trigger == AnimationOrTween.Trigger.OnClick) Play(true); }

	// OnPress plays forward on press and back on release; OnPressTrue/False only on that edge.
	void OnPress(bool isPressed)
	{
		if (!enabled) return;
		if (trigger == AnimationOrTween.Trigger.OnPress || trigger == (isPressed ? AnimationOrTween.Trigger.OnPressTrue : AnimationOrTween.Trigger.OnPressFalse)) Play(isPressed);
	}

	public void Play(bool forward)
	{
		if (target == null) target = GetComponentInChildren<Animation>();
		if (target == null) return;
		AnimationOrTween.Direction dir = forward ? playDirection : (AnimationOrTween.Direction)(-(int)playDirection);
		ActiveAnimation.Play(target, clipName, dir, ifDisabledOnPlay, disableWhenFinished);
	}
}

// Plain: plays the clip on the Animation and takes it as finished at once (no clip is sampled
// here), applying the disable condition for that direction.
public class ActiveAnimation : MonoBehaviour
{
	public static ActiveAnimation Play(Animation anim, string clipName, AnimationOrTween.Direction playDirection, AnimationOrTween.EnableCondition enableBeforePlay, AnimationOrTween.DisableCondition disableCondition)
	{
		if (anim == null) return null;
		GameObject go = anim.gameObject;
		if (!go.activeInHierarchy)
		{
			if (enableBeforePlay != AnimationOrTween.EnableCondition.EnableThenPlay) return null;
			go.SetActive(true);
		}
		ActiveAnimation aa = go.GetComponent<ActiveAnimation>();
		if (aa == null) aa = go.AddComponent<ActiveAnimation>();
		if (string.IsNullOrEmpty(clipName)) anim.Play(); else anim.Play(clipName);
		if (disableCondition != AnimationOrTween.DisableCondition.DoNotDisable && (int)disableCondition == (int)playDirection) go.SetActive(false);
		return aa;
	}
}
