// Stand-in for the maker's framework (Dn): not the original, a working replacement.
// DnCameraController: touch observation on a camera; OnTouchBegan gets each new touch (mouse
// button 0 going down) at its screen position, unless TouchGuard is on and ignoreTouchGuard off.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class DnCameraController : DnMonoBehaviour
{
	static readonly List<DnCameraController> touchObservers = new List<DnCameraController>();
	public bool ignoreTouchGuard;

	public void StartObserveTouch()
	{
		DnFramework.Ensure();
		if (!touchObservers.Contains(this)) touchObservers.Add(this);
	}

	public void StopObserveTouch()
	{
		DnFramework.Sync();
		touchObservers.Remove(this);
	}

	public virtual void OnTouchBegan(Vector3 position)
	{
	}

	internal static void DispatchTouch(Vector3 position)
	{
		touchObservers.RemoveAll(o => o == null);
		foreach (var observer in touchObservers.ToArray())
			if (observer != null && (observer.ignoreTouchGuard || !TouchGuard.IsGuarded)) observer.OnTouchBegan(position);
	}

	internal static void ClearTouchObservers()
	{
		touchObservers.Clear();
	}
}
