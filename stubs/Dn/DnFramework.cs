// Stand-in for the maker's framework (Dn): not the original, a working replacement.
// The framework's hidden dispatcher: one DontDestroyOnLoad object whose Update reads the back key
// and new touches and hands them on (scripts' own Update hides a base-class one, so the framework
// cannot use DnMonoBehaviour.Update). Its death means the engine was reset: the framework's
// static state (observers, alerts, scene stack, touch guard) is cleared then.
using UnityEngine;

internal static class DnFramework
{
	static DnFrameworkDispatcher dispatcher;

	// Notices a reset engine: the dispatcher only dies with Engine.Reset.
	internal static void Sync()
	{
		if ((object)dispatcher == null || dispatcher != null) return;
		dispatcher = null;
		DnMonoBehaviour.ClearBackKeyObservers();
		DnCameraController.ClearTouchObservers();
		DnNativeDialogManager.Clear();
		DnSceneManager.Clear();
		TouchGuard.Clear();
	}

	// Called wherever framework state is set, so that a later reset can be noticed.
	internal static void Ensure()
	{
		Sync();
		if (dispatcher != null) return;
		var go = new GameObject("DnFramework");
		go.hideFlags = HideFlags.HideAndDontSave;
		Object.DontDestroyOnLoad(go);
		dispatcher = go.AddComponent<DnFrameworkDispatcher>();
	}
}

internal class DnFrameworkDispatcher : MonoBehaviour
{
	void Update()
	{
		// A native alert is above everything: it takes the back key first.
		if (Input.GetKeyDown(KeyCode.Escape) && !DnNativeDialogManager.BackKey())
			DnMonoBehaviour.DispatchBackKey();
		if (Input.GetMouseButtonDown(0))
			DnCameraController.DispatchTouch(Input.mousePosition);
	}
}
