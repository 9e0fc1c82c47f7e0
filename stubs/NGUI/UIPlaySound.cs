// Stand-in for the NGUI UI plug-in's sound and animation triggers (UIPlaySound, UIPlayAnimation,
// ActiveAnimation, AnimationOrTween): not NGUI, a plain replacement; UIPlayAnimation reacts to
// UICamera's messages, UIPlaySound only holds the settings its subclass in the scripts plays.
using UnityEngine;

namespace AnimationOrTween
{
	public enum Trigger { OnClick, OnPress }
	public enum Direction { Reverse = -1, Forward = 1 }
	public enum EnableCondition { DoNothing = 0 }
	public enum DisableCondition { DoNotDisable = 0 }
}

public class UIPlaySound : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease }

	public AudioClip audioClip;
	public Trigger trigger = Trigger.OnClick;
	public float volume = 1f;
	public float pitch = 1f;
}

public class UIPlayAnimation : MonoBehaviour
{
	public Animation target;
	public string clipName;
	public AnimationOrTween.Trigger trigger = AnimationOrTween.Trigger.OnClick;
	public bool resetOnPlay;

	void OnClick() { if (enabled && trigger == AnimationOrTween.Trigger.OnClick) Play(true); }

	// OnPress plays forward on press and back on release.
	void OnPress(bool isPressed)
	{
		if (!enabled) return;
		if (trigger == AnimationOrTween.Trigger.OnPress) Play(isPressed);
	}

	public void Play(bool forward)
	{
		if (target == null) target = GetComponentInChildren<Animation>();
		if (target == null) return;
		AnimationOrTween.Direction dir = forward ? AnimationOrTween.Direction.Forward : AnimationOrTween.Direction.Reverse;
		ActiveAnimation.Play(target, clipName, dir, AnimationOrTween.EnableCondition.DoNothing, AnimationOrTween.DisableCondition.DoNotDisable);
	}
}

// Plain: plays the clip on the Animation of an active object and takes it as finished at once (no
// clip is sampled here).
public class ActiveAnimation : MonoBehaviour
{
	public static ActiveAnimation Play(Animation anim, string clipName, AnimationOrTween.Direction playDirection, AnimationOrTween.EnableCondition enableBeforePlay, AnimationOrTween.DisableCondition disableCondition)
	{
		if (anim == null) return null;
		GameObject go = anim.gameObject;
		if (!go.activeInHierarchy) return null;
		ActiveAnimation aa = go.GetComponent<ActiveAnimation>();
		if (aa == null) aa = go.AddComponent<ActiveAnimation>();
		anim.Play(clipName);
		return aa;
	}
}
