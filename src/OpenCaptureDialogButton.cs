/*
 * On click, captures the screen to a fixed file in the temporary cache and, once that file
 * appears, opens a capture dialog for it under uiRoot.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class OpenCaptureDialogButton : DnMonoBehaviour
{
#pragma warning disable 0649
	[SerializeField]
	Transform dialogPrefab;
	[SerializeField]
	Transform uiRoot;
#pragma warning restore 0649

	public void OnClick()
	{
		StartCoroutine(OpenDialog());
	}

	IEnumerator OpenDialog()
	{
		string filePath = Application.temporaryCachePath + "/debug_screenshot.png";

		// Deleting first makes the File.Exists check wait for the new capture rather than finding
		// an older file.
		File.Delete(filePath);
		Application.CaptureScreenshot(filePath);

		float t = 0f;
		float timeout = 5f;
		// 0.1 s is added per 0.1 s wait. If the capture is never written, no dialog opens.
		while(!File.Exists(filePath) && t < timeout)
		{
			t += 0.1f;
			yield return new WaitForSeconds(0.1f);
		}
		// t reaches timeout only when the loop ran out of time without seeing the file.
		if(t < timeout)
		{
			Transform instance = Instantiate(dialogPrefab) as Transform;
			instance.parent = uiRoot;
			instance.localScale = Vector3.one;
			instance.GetComponent<UIWidget>().SetAnchor(uiRoot);
			var dialog = instance.gameObject.GetComponent<CaptureDialog>();
			dialog.Setup(filePath, null);
			dialog.Open();
		}
	}
}
