// Stand-in for the HOTween tween library (Holoville.HOTween): not HOTween, a plain replacement.
// Tweener: moves fields and properties (float, Vector3, Quaternion, Color) of its
// target, found by reflection (public or not, base classes included), linearly over the duration.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween
{
	public class Tweener : ABSTweenComponent
	{
		internal readonly object target;
		readonly float duration, delay;
		readonly bool isFrom;
		readonly List<PropTween> props = new List<PropTween>();
		bool started;

		internal Tweener(object target, float duration, TweenParms parms, bool isFrom)
		{
			this.target = target; this.duration = duration; this.isFrom = isFrom; delay = parms.delay;
			parms.ApplyTo(this);
			foreach (TweenParms.PropData d in parms.props)
			{
				PropTween p = PropTween.Find(target, d);
				if (p != null) props.Add(p);
				else Debug.LogWarning("HOTween: " + (target == null ? "null" : target.GetType().Name) + " has no tweenable field or property " + d.name);
			}
			// A From tween shows its start at once, its delay notwithstanding.
			if (isFrom) { Startup(); foreach (PropTween p in props) p.Set(0f); }
		}

		internal override float fullDuration { get { return loops < 0 ? float.PositiveInfinity : delay + duration * loops; } }

		bool TargetGone { get { UnityEngine.Object o = target as UnityEngine.Object; return (object)o != null && o == null; } }

		void Startup()
		{
			started = true;
			foreach (PropTween p in props) p.Startup(isFrom);
		}

		// A tween on a destroyed object is dropped (a sequenced one skipped).
		protected override void Apply(float t)
		{
			if (TargetGone) { if (!isSequenced) Kill(); return; }
			if (t < delay) return;
			if (!started) Startup();
			int loop = 0;
			float frac = 1f;
			if (loops >= 0 && t >= fullDuration) loop = Mathf.Max(loops, 1) - 1;
			else if (duration > 0f)
			{
				float x = (t - delay) / duration;
				loop = (int)x;
				frac = x - loop;
			}
			float pos = loopType == LoopType.Yoyo && loop % 2 == 1 ? 1f - frac : frac;
			foreach (PropTween p in props) p.Set(pos);
		}

		class PropTween
		{
			object target, value, from, to;
			bool relative;
			Type type;
			PropertyInfo prop;
			FieldInfo field;

			/// <summary>
			/// HOTween's plugins also tween types such as int, Vector2, Vector4, Rect and string;
			/// here a field or property of any other type is skipped with a warning.
			/// </summary>
			static readonly Type[] Types = { typeof(float), typeof(Vector3), typeof(Quaternion), typeof(Color) };
			const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

			public static PropTween Find(object target, TweenParms.PropData d)
			{
				for (Type t = target != null ? target.GetType() : null; t != null; t = t.BaseType)
				{
					PropertyInfo pi = t.GetProperty(d.name, Flags);
					if (pi != null && pi.CanRead && pi.CanWrite && Array.IndexOf(Types, pi.PropertyType) >= 0)
						return new PropTween { target = target, value = d.value, relative = d.relative, type = pi.PropertyType, prop = pi };
					FieldInfo fi = t.GetField(d.name, Flags);
					if (fi != null && Array.IndexOf(Types, fi.FieldType) >= 0)
						return new PropTween { target = target, value = d.value, relative = d.relative, type = fi.FieldType, field = fi };
				}
				return null;
			}

			object Get() { return prop != null ? prop.GetValue(target) : field.GetValue(target); }

			// To: from the current value to the given one; From: the other way round.
			public void Startup(bool isFrom)
			{
				object current = Get();
				object v = type == typeof(float) ? Convert.ToSingle(value) : value;
				if (relative) v = Add(current, v);
				from = isFrom ? v : current;
				to = isFrom ? current : v;
			}

			public void Set(float p)
			{
				object v = Lerp(from, to, p);
				if (prop != null) prop.SetValue(target, v); else field.SetValue(target, v);
			}

			static object Add(object a, object b)
			{
				return (Vector3)a + (Vector3)b;
			}

			static object Lerp(object a, object b, float p)
			{
				if (a is float) return (float)a + ((float)b - (float)a) * p;
				if (a is Vector3) { Vector3 x = (Vector3)a, y = (Vector3)b; return new Vector3(x.x + (y.x - x.x) * p, x.y + (y.y - x.y) * p, x.z + (y.z - x.z) * p); }
				if (a is Quaternion) return Quaternion.Slerp((Quaternion)a, (Quaternion)b, p);
				Color c = (Color)a, d = (Color)b;
				return new Color(c.r + (d.r - c.r) * p, c.g + (d.g - c.g) * p, c.b + (d.b - c.b) * p, c.a + (d.a - c.a) * p);
			}
		}
	}
}
