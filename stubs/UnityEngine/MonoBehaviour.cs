// Stand-in for the Unity engine (UnityEngine): not the engine, a plain replacement that lets the
// game's scripts run in a console host. MonoBehaviour, coroutines and what they can wait for.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		// Life-cycle state kept by Runtime.
		internal bool awoken, started, onEnableCalled;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		/// <summary>Runs the routine at once up to its first yield, then on from frame to frame.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) { return Runtime.StartCoroutine(this, routine, null); }
		/// <summary>Starts the named method (private ones too; 0 or 1 argument) as a coroutine that
		/// StopCoroutine(name) can stop.</summary>
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			object result = Runtime.Invoke(this, methodName, value, true);
			if (!(result is IEnumerator routine)) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Runtime.StartCoroutine(this, routine, methodName);
		}
		public void StopCoroutine(string methodName) { foreach (Coroutine c in coroutines.ToArray()) if (c.methodName == methodName) c.Stop(); }
		public void StopAllCoroutines() { foreach (Coroutine c in coroutines.ToArray()) c.Stop(); }

		public static void print(object message) { Debug.Log(message); }
	}

	/// <summary>A running routine of a MonoBehaviour; yielding it waits until it ends.</summary>
	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		internal readonly string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingFor;     // what the routine yielded last
		internal int yieldFrame;        // the frame it yielded in
		internal double resumeTime;     // for WaitForSeconds
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner; this.methodName = methodName;
			stack.Push(routine);
		}
		internal void Stop() { done = true; owner.coroutines.Remove(this); }
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
