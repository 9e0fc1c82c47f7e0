// Stand-in for the HOTween tween library (Holoville.HOTween): not HOTween, a plain replacement.
// HOTween: creates, kills and completes tweens; as in HOTween, a hidden DontDestroyOnLoad object
// carrying this component advances them every frame (by unscaled time for
// TimeScaleIndependentUpdate). Destroying that object (as Engine.Reset does) drops every tween.
using System.Collections.Generic;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween
{
	public class HOTween : MonoBehaviour
	{
		static readonly List<ABSTweenComponent> tweens = new List<ABSTweenComponent>();
		static HOTween driver;

		public static Tweener To(object target, float duration, TweenParms parms) { return Create(target, duration, parms, false); }

		// From the given values to the current ones; the target takes the given values at once.
		public static Tweener From(object target, float duration, TweenParms parms) { return Create(target, duration, parms, true); }

		static Tweener Create(object target, float duration, TweenParms parms, bool isFrom)
		{
			EnsureDriver();
			Tweener tw = new Tweener(target, duration, parms ?? new TweenParms(), isFrom);
			tweens.Add(tw);
			return tw;
		}

		internal static void Add(ABSTweenComponent tw) { EnsureDriver(); tweens.Add(tw); }

		internal static void Remove(ABSTweenComponent tw) { tweens.Remove(tw); }

		// Kills the tweens of the target, those in sequences included; returns how many.
		public static int Kill(object target)
		{
			int n = 0;
			foreach (ABSTweenComponent tw in tweens.ToArray())
			{
				Tweener t = tw as Tweener;
				if (t != null && t.target == target) { t.Kill(); n++; }
				else if (tw is Sequence) n += ((Sequence)tw).KillTarget(target);
			}
			return n;
		}

		// Jumps the tweens and sequences of that id to their end, running their OnComplete.
		public static int Complete(int intId)
		{
			int n = 0;
			foreach (ABSTweenComponent tw in tweens.ToArray()) if (tw.intId == intId && !tw.killed && !tw.complete) { tw.Complete(); n++; }
			return n;
		}

		static void EnsureDriver()
		{
			if (driver != null) return;
			tweens.Clear();
			GameObject go = new GameObject("HOTween");
			DontDestroyOnLoad(go);
			driver = go.AddComponent<HOTween>();
		}

		void Update()
		{
			if (this != driver) return;
			foreach (ABSTweenComponent tw in tweens.ToArray())
				tw.Update(tw.updateType == UpdateType.TimeScaleIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
		}

		void OnDestroy()
		{
			if (this != driver) return;
			tweens.Clear();
			driver = null;
		}
	}
}
