// Stand-in for the HOTween tween library (Holoville.HOTween): not HOTween, a plain replacement.
// Its enums; every ease is played linear.
namespace Holoville.HOTween
{
	public enum EaseType
	{
		Linear,
		EaseInSine, EaseOutSine, EaseInOutSine,
		EaseInQuad, EaseOutQuad, EaseInOutQuad,
		EaseInCubic, EaseOutCubic, EaseInOutCubic,
		EaseInQuart, EaseOutQuart, EaseInOutQuart,
		EaseInQuint, EaseOutQuint, EaseInOutQuint,
		EaseInExpo, EaseOutExpo, EaseInOutExpo,
		EaseInCirc, EaseOutCirc, EaseInOutCirc,
		EaseInElastic, EaseOutElastic, EaseInOutElastic,
		EaseInBack, EaseOutBack, EaseInOutBack,
		EaseInBounce, EaseOutBounce, EaseInOutBounce,
		AnimationCurve
	}

	// TimeScaleIndependentUpdate ignores Time.timeScale; the others all run once a frame.
	public enum UpdateType { Update, LateUpdate, FixedUpdate, TimeScaleIndependentUpdate }

	// Incremental is played as Restart.
	public enum LoopType { Restart, Yoyo, Incremental }
}
