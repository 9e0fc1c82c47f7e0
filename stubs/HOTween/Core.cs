// Stand-in for the HOTween tween library (Holoville.HOTween.Core): not HOTween, a plain replacement.
// What tweens and sequences share: ids, loops, completion, kill, waiting for the end.
using System.Collections;

namespace Holoville.HOTween.Core
{
	public static class TweenDelegate
	{
		public delegate void TweenCallback();
	}

	public abstract class ABSTweenComponent
	{
		internal int intId = -1, loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal UpdateType updateType = UpdateType.Update;
		internal bool autoKillOnComplete = true;
		internal TweenDelegate.TweenCallback onComplete;
		internal bool isSequenced, paused, killed, complete;
		internal float elapsed;

		public bool isComplete { get { return complete; } }

		// The whole time, delay and loops included (infinite for endless loops).
		internal abstract float fullDuration { get; }

		// Shows the state at time t of the whole.
		protected abstract void Apply(float t);

		protected virtual void OnKill() { }

		public void Play() { paused = false; }

		public void Kill()
		{
			if (killed) return;
			killed = true;
			HOTween.Remove(this);
			OnKill();
		}

		// Ends when complete, or when killed before that.
		public IEnumerator WaitForCompletion()
		{
			while (!complete && !killed) yield return null;
		}

		internal void Update(float deltaTime)
		{
			if (!paused && !killed && !complete) GoTo(elapsed + deltaTime);
		}

		// Moves to time t; reaching the end completes it: OnComplete, then AutoKill.
		internal void GoTo(float t)
		{
			float full = fullDuration;
			bool end = t >= full - 0.0001f;
			elapsed = end ? full : t;
			Apply(elapsed);
			if (killed || !end || complete) return;
			complete = true;
			if (onComplete != null) onComplete();
			if (autoKillOnComplete && !isSequenced) Kill();
		}

		// Jumps to the end; endless loops can't be completed.
		internal void Complete()
		{
			if (!killed && !complete && loops >= 0 && !float.IsInfinity(fullDuration)) GoTo(fullDuration);
		}
	}
}
