// Stand-in for the HOTween tween library (Holoville.HOTween): not HOTween, a plain replacement.
// The parameters of a tween (TweenParms) and of a sequence (SequenceParms), chained as in HOTween.
using System.Collections.Generic;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	public class TweenParms
	{
		internal class PropData { public string name; public object value; public bool relative; }

		internal List<PropData> props = new List<PropData>();
		internal float delay;
		internal int loops = 1, intId = -1;
		internal LoopType loopType = LoopType.Restart;
		internal bool autoKill = true;
		internal Holoville.HOTween.UpdateType updateType = Holoville.HOTween.UpdateType.Update;
		internal TweenDelegate.TweenCallback onComplete;

		// A field or property of the target (public or not) to tween to (or, with From, from)
		// the value; relative: the value is added to the current one.
		public TweenParms Prop(string propName, object value) { return Prop(propName, value, false); }
		public TweenParms Prop(string propName, object value, bool isRelative)
		{
			props.Add(new PropData { name = propName, value = value, relative = isRelative });
			return this;
		}

		// As Prop, dropping the properties set before.
		public TweenParms NewProp(string propName, object value) { return NewProp(propName, value, false); }
		public TweenParms NewProp(string propName, object value, bool isRelative) { props.Clear(); return Prop(propName, value, isRelative); }

		public TweenParms Ease(EaseType easeType) { return this; }
		public TweenParms Ease(EaseType easeType, float amplitude, float period) { return this; }
		public TweenParms Delay(float seconds) { delay = seconds; return this; }
		public TweenParms Loops(int count, LoopType type) { loops = count; loopType = type; return this; }
		public TweenParms IntId(int value) { intId = value; return this; }
		public TweenParms AutoKill(bool value) { autoKill = value; return this; }
		public TweenParms UpdateType(UpdateType value) { updateType = value; return this; }
		public TweenParms OnComplete(TweenDelegate.TweenCallback callback) { onComplete = callback; return this; }

		internal void ApplyTo(ABSTweenComponent tw)
		{
			tw.intId = intId; tw.loops = loops; tw.loopType = loopType;
			tw.autoKillOnComplete = autoKill; tw.updateType = updateType; tw.onComplete = onComplete;
		}
	}

	public class SequenceParms
	{
		internal int intId = -1;
		internal Holoville.HOTween.UpdateType updateType = Holoville.HOTween.UpdateType.Update;

		public SequenceParms IntId(int value) { intId = value; return this; }
		public SequenceParms UpdateType(UpdateType value) { updateType = value; return this; }

		internal void ApplyTo(ABSTweenComponent tw)
		{
			tw.intId = intId; tw.updateType = updateType;
		}
	}
}
