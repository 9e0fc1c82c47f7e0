/*
 * Opens an unlock notice listing one or two food ids, taken in turn from a static counter that
 * cycles 101 to 115.
 */
using UnityEngine;
using System.Collections.Generic;

public class OpenUnlockDialogButton : DnMonoBehaviour
{
#pragma warning disable 0649
	[SerializeField]
	Transform dialogPrefab;
	[SerializeField]
	Transform uiRoot;
#pragma warning restore 0649

	static int food = 101;
	public void OnClick()
	{
		Transform instance = Instantiate(dialogPrefab) as Transform;
		instance.parent = uiRoot;
		instance.localScale = Vector3.one;
		instance.GetComponent<UIWidget>().SetAnchor(uiRoot);

		var unlockFoodIds = new List<int>();
		// Upper bound excluded, so unlockNum is 1 or 2.
		int unlockNum = Random.Range(1, 3);
		for(int i = 0; i < unlockNum; i++)
		{
			unlockFoodIds.Add(food);
			food++;
			// E.g. after 115 is added the counter wraps to 101, so the next click starts there.
			if (food > 115) { food = 101; }
		}

		var dialog = instance.gameObject.GetComponent<UnlockNotice>();
		dialog.Setup(unlockFoodIds);
		dialog.Open();
	}
}
