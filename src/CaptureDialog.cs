/*
 * Shows a screenshot file in a dialog and lets the player copy it to the device album or pass it
 * to a sharing callback. Setup must run first: it keeps the file path and the optional callback,
 * then loads the file into the dialog's texture and closes the dialog if the bytes don't decode.
 * Save blocks touch input, and every path through it releases the block again. OnClose destroys
 * both the texture and the dialog object, so each instance shows one screenshot.
 */
using UnityEngine;
using MobageProfileApplication_2_3_0;
using System.IO;
using System;

public class CaptureDialog : DialogBase {

	[SerializeField]
	UITexture screenshot;

	string filePath;

	/// <summary>
	/// Optional; stays null when Setup is called without it, and Post then does nothing.
	/// </summary>
	Action postToSns;

	[SerializeField]
	GameObject[] buttons;

	public void Setup(string path, Action postToSns = null){
		filePath = path;
		Debug.Log("path:" + filePath);
		this.postToSns = postToSns;
		LoadImage(path);
	}

	protected override void OnOpen()
	{
		// Every entry in the serialized buttons array is made visible again each time the dialog
		// opens.
		foreach(GameObject g in buttons){
			g.SetActive(true);
		}
	}
	
	/// <summary>
	/// File.ReadAllBytes throws if the file is missing, so a bad path fails before the texture is
	/// touched.
	/// </summary>
	void LoadImage(string path){
		byte[] bytes = File.ReadAllBytes(path);

		if(screenshot.mainTexture == null){
			// A 1x1 texture is only a placeholder, because Texture2D.LoadImage resizes it to the
			// decoded image; a texture already assigned is reused and overwritten.
			Texture2D texture = new Texture2D(1, 1);
			screenshot.mainTexture = texture;
		}

		bool loaded = ((Texture2D)screenshot.mainTexture).LoadImage(bytes);
		
		if(!loaded){
			Debug.Log("load screenshot failed");
			// Closing on a decode failure runs OnClose, which destroys the dialog.
			Close();
		}
	}

	public void Save(){
		// 保存中は操作を受け付けない
		TouchGuard.Guard(true);

		string targetPath = filePath.Substring(0, filePath.LastIndexOf(".")) + "_2.png";
		string[] okLabel = new string[] { DnLocalizationManager.Get("ok") };

		// The SD-card check runs after input is blocked, so its failure branch must release the
		// guard itself before returning.
		DnSDCardStatus status = DnNativeFunc.CheckSDCard ();
		
		// アクセスできなかったら
		if (status != DnSDCardStatus.SD_CARD_OK) {
			// ダイアログ表示
			Dialog.OpenAlert(
				string.Empty,
				DnLocalizationManager.Get("sd_not_available"),
				okLabel
			);
			// ガード解除
			TouchGuard.Guard(false);
			return;
		}

		DateTime timeStamp = DateTime.Now;

		// The destination is the external storage path, then the picture folder, then
		// "ScreenShot_" and a local timestamp in yyyyMMdd_HHmmss form. The same string is passed
		// to CopyToAlbum and shown in the success alert.
		targetPath = DnNativeFunc.GetExternalStragePath () + Const.ANDROID_PICTURE_PATH + "ScreenShot_" + timeStamp.ToString("yyyyMMdd_HHmmss") + ".png";
		// Touch input stays blocked until the native copy reports back through this callback,
		// which releases it on both success and failure.
		DnNativeFunc.CopyToAlbum(filePath, (bool success) => {
			// ガード解除
			TouchGuard.Guard(false);
			if(success) {
				// ダイアログ表示
				Dialog.OpenAlert(
					string.Empty,
					DnLocalizationManager.Get("file_saved_to", targetPath),
					okLabel
				);
				GoogleAnalyticsFacade.LogGoogleAnalyticsEvent("Capture", "LocalSaved", "CaptureLocalSaved", 0);
			}
			else {
				// ダイアログ表示
				Dialog.OpenAlert(
					string.Empty,
					DnLocalizationManager.Get("file_save_failed"),
					okLabel
				);
			}
		}, targetPath);
	}

	public void Post(){
		if(postToSns != null){
			postToSns();
		}
	}

	protected override void OnClose()
	{
		// The dialog is used once: closing it destroys the object and its screenshot texture.
		Destroy(screenshot.mainTexture);
		Destroy(gameObject);
	}
}
