// Stand-in for the HOTween tween library (Holoville.HOTween): not HOTween, a plain replacement.
// Its enums; every ease is played linear.
namespace Holoville.HOTween
{
	public enum EaseType
	{
		Linear,
		EaseInCubic, EaseOutCubic,
		EaseOutExpo,
		EaseOutCirc,
		EaseInElastic, EaseOutElastic,
		EaseOutBack,
		EaseInBounce, EaseOutBounce
	}

	// TimeScaleIndependentUpdate ignores Time.timeScale; both run once a frame.
	public enum UpdateType { Update, TimeScaleIndependentUpdate }

	public enum LoopType { Restart, Yoyo }
}
