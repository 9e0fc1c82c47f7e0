// Stand-in for the maker's framework (Dn): not the original, a working replacement.
// DnMonoBehaviour: the Android back key goes to the newest observer still observing.
using System.Collections.Generic;
using UnityEngine;

public class DnMonoBehaviour : MonoBehaviour
{
	static readonly List<DnMonoBehaviour> backKeyObservers = new List<DnMonoBehaviour>();

	// Observing again moves this to the top; it is never listed twice.
	public void StartObserveBackKey()
	{
		DnFramework.Ensure();
		backKeyObservers.Remove(this);
		backKeyObservers.Add(this);
	}

	public void StopObserveBackKey()
	{
		DnFramework.Sync();
		backKeyObservers.Remove(this);
	}

	public virtual void OnBackKey()
	{
	}

	internal static void DispatchBackKey()
	{
		backKeyObservers.RemoveAll(o => o == null);
		if (backKeyObservers.Count > 0) backKeyObservers[backKeyObservers.Count - 1].OnBackKey();
	}

	internal static void ClearBackKeyObservers()
	{
		backKeyObservers.Clear();
	}
}
