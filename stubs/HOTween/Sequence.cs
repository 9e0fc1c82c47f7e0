// Stand-in for the HOTween tween library (Holoville.HOTween): not HOTween, a plain replacement.
// Sequence: tweens, intervals and callbacks on one timeline; it starts paused until Play. Tweens
// put in a sequence are run by it, no longer on their own.
using System.Collections.Generic;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	public class Sequence : ABSTweenComponent
	{
		class Item { public float time; public ABSTweenComponent tween; public TweenDelegate.TweenCallback callback; public bool done; }

		readonly List<Item> items = new List<Item>();
		float duration;

		public Sequence() : this(null) { }

		public Sequence(SequenceParms parms)
		{
			if (parms != null) parms.ApplyTo(this);
			paused = true;
			HOTween.Add(this);
		}

		internal override float fullDuration { get { return duration; } }

		public float Append(ABSTweenComponent tween) { return Insert(duration, tween); }

		public float Insert(float time, ABSTweenComponent tween)
		{
			HOTween.Remove(tween);
			tween.isSequenced = true;
			items.Add(new Item { time = time, tween = tween });
			duration = System.Math.Max(duration, time + tween.fullDuration);
			return duration;
		}

		public float AppendInterval(float seconds) { duration += seconds; return duration; }

		public float AppendCallback(TweenDelegate.TweenCallback callback) { return InsertCallback(duration, callback); }

		public float InsertCallback(float time, TweenDelegate.TweenCallback callback)
		{
			items.Add(new Item { time = time, callback = callback });
			duration = System.Math.Max(duration, time);
			return duration;
		}

		// Items whose time has come, in the order they were put in; each callback runs once.
		protected override void Apply(float t)
		{
			foreach (Item it in items.ToArray())
			{
				if (killed) return;
				if (t < it.time) continue;
				if (it.callback != null) { if (!it.done) { it.done = true; it.callback(); } }
				else if (!it.tween.killed && !it.tween.complete) it.tween.GoTo(t - it.time);
			}
		}

		protected override void OnKill()
		{
			foreach (Item it in items) if (it.tween != null) it.tween.Kill();
		}

		internal int KillTarget(object target)
		{
			int n = 0;
			foreach (Item it in items)
			{
				Tweener tw = it.tween as Tweener;
				if (tw != null && !tw.killed && tw.target == target) { tw.Kill(); n++; }
			}
			return n;
		}
	}
}
