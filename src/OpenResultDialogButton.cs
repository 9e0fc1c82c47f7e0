/*
 * Test button that opens a result dialog filled with random play data, rotating through customer
 * ids on each click, and logs back-key events while it exists.
 */
using UnityEngine;

public class OpenResultDialogButton : DnMonoBehaviour
{
#pragma warning disable 0649
	[SerializeField]
	Transform dialogPrefab;
	[SerializeField]
	Transform uiRoot;
#pragma warning restore 0649

	/// <summary>
	/// Static, so the rotation continues across instances and clicks; past LAST_CUSTOMER_ID it
	/// wraps to FIRST_CUSTOMER_ID.
	/// </summary>
	static int chara = Const.FIRST_CUSTOMER_ID;
	public void OnClick()
	{
		Transform instance = Instantiate(dialogPrefab) as Transform;
		instance.parent = uiRoot;
		instance.localScale = Vector3.one;
		instance.GetComponent<UIWidget>().SetAnchor(uiRoot);

		var gameData = new GameDataModel();
		// Integer Random.Range excludes its upper bound, so guilty points are 0 to 10, calorie 500
		// to 4999 and each throw count 0 to 29.
		gameData.GuiltyPoint = Random.Range(0, 11);
		gameData.TotalCalorie = Random.Range(500, 5000);
		gameData.CustomerID = chara;
		chara++;
		if (chara > Const.LAST_CUSTOMER_ID) { chara = Const.FIRST_CUSTOMER_ID; }
		gameData.RamenHeight = Random.Range(50, 200);
		gameData.AddThrowCount(101, Random.Range(0, 30));
		gameData.AddThrowCount(104, Random.Range(0, 30));
		gameData.AddThrowCount(106, Random.Range(0, 30));
		// The results are saved before the dialog is set up, and the returned value is passed to
		// Setup.
		var play = gameData.SavePlayResults();


		var dialog = instance.gameObject.GetComponent<ResultDialog>();
		dialog.closeHandler += (bool viewMode, ResultDialog resultDialog) =>
		{
			Debug.Log("dialog closed:" + (viewMode ? "view mode" : "play again"));
		};
		dialog.Setup(gameData, play);
		dialog.Open();
	}

	void Start()
	{
		Debug.Log("Start observe back key on scene");
		// Paired with StopObserveBackKey in OnDestroy.
		StartObserveBackKey();
	}

	void OnDestroy()
	{
		Debug.Log("Stop observe back key on scene");
		StopObserveBackKey();
	}

	public override void OnBackKey()
	{
		Debug.Log("back key on scene");
	}
}
