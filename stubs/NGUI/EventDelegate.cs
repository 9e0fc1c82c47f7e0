// Stand-in for the NGUI UI plug-in's event delegate (EventDelegate): not NGUI, a plain replacement.
// As in NGUI, a delegate to a method of a MonoBehaviour is kept as target and method name (so a
// clone of a prefab calls its own copy of the target); any other delegate is kept as it is.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	[NonSerialized] Callback mRawCallback;

	public EventDelegate(Callback call)
	{
		MonoBehaviour mb = call != null ? call.Target as MonoBehaviour : null;
		if (mb != null) { mTarget = mb; mMethodName = call.Method.Name; }
		else mRawCallback = call;
	}

	public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

	// Runs the callback (a parameterless method, public or not); a destroyed target is skipped.
	public void Execute()
	{
		if (mRawCallback != null) { mRawCallback(); return; }
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return;
		for (Type t = mTarget.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (m != null && m.ReturnType == typeof(void)) { ((Callback)m.CreateDelegate(typeof(Callback), mTarget))(); return; }
		}
		Debug.LogError("EventDelegate: " + mTarget.GetType().Name + " has no method " + mMethodName + "()");
	}

	bool Matches(Callback call)
	{
		if (mRawCallback != null) return mRawCallback == call;
		return call != null && (object)call.Target == (object)mTarget && call.Method.Name == mMethodName;
	}

	// Runs the list's delegates in order (a callback may change the list).
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray()) if (del != null) del.Execute();
	}

	// Adds a delegate for the callback unless the list already has one; returns it.
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		foreach (EventDelegate d in list) if (d != null && d.Matches(callback)) return d;
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}
}
