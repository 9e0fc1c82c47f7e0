/*
 * A screenshot share button. OnClick hides this button, the exit button and the particle camera,
 * captures the screen to a file, and restores them when the capture ends, whether it worked or
 * not. On success it opens a capture dialog for the cached image. The dialog's confirm action
 * passes a title, message, link and the image to a share chooser, and a finished share can unlock
 * a reward food. A non-null captureDialog blocks repeated clicks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class SsButton : MonoBehaviour
{
		public Transform exitButton;
		private CaptureDialog captureDialog = null;

		private string imageFileName = "screenshot.png";

		public void OnClick()
		{
				//NGUIButton.OnClickで複数回呼ばれるときがあるので抑止する
				if (captureDialog != null) {
						return;
				}

				SetVisible(false);
				exitButton.gameObject.SetActive(false);

				if (ParticleCamera.instance != null) {
						ParticleCamera.instance.gameObject.SetActive(false);
				}

				CaptureSsAndSaveOrPost((bool succeeded) =>
				{
						SetVisible(true);
						if (ParticleCamera.instance != null) {
								ParticleCamera.instance.gameObject.SetActive(true);
						}
						exitButton.gameObject.SetActive(true);
				});
		}

		public void SetVisible(bool isVisible)
		{
				// Switches isEnabled, enabled and the sprite together, so the button neither draws
				// nor reacts while hidden and stays out of the capture.
				gameObject.GetComponent<UIButton>().isEnabled = isVisible;
				gameObject.GetComponent<UIButton>().enabled = isVisible;
				gameObject.GetComponent<UISprite>().enabled = isVisible;
		}

		public void CaptureSsAndSaveOrPost(System.Action<bool> OnCaptureFinished)
		{
				CaptureSsAndSaveOrPost(DnLocalizationManager.Get("share_title"),
				                       DnLocalizationManager.Get("share_message"),
				                       "http://share.example/mashimashi_share",
				                       OnCaptureFinished);
		}

		public void CaptureSsAndSaveOrPost(string title, string message, string url, System.Action<bool> OnCaptureFinished)
		{
				Action<bool> OnCaptureScreenshotFinished = (bool timeout) =>
				{
						// The callback receives a timeout flag, so the flag is inverted to report
						// success to the caller.
						OnCaptureFinished(!timeout);
						if (!timeout) {
								string PATH = "Prefabs/UI/Capture Dialog";
								Transform captureDialogPrefab = Instantiate(Resources.Load(PATH, typeof(Transform))) as Transform;
								UIPanel parentPanel = gameObject.GetComponent<UIWidget>().panel;
								captureDialogPrefab.parent = parentPanel.transform;
								captureDialogPrefab.localScale = Vector3.one;
								captureDialogPrefab.localPosition = Vector3.zero;
								var widget = captureDialogPrefab.GetComponent<UIWidget>();
								//widgetの基本設定を親と同じ状態にしてくれる
								widget.SetAnchor(parentPanel.gameObject);
								captureDialog = captureDialogPrefab.GetComponent<CaptureDialog>();
								captureDialog.Setup(Application.temporaryCachePath + "/" + imageFileName,
								                    delegate(){
										PostMessageSNS.PostMessage2Chooser(
												title,
												message,
												url,
												Application.temporaryCachePath + "/" + imageFileName,
												delegate {
														//特殊「ウマ味ラーメン」初取得の場合の処理
														if (!UserDataModel.UnlockedFood.Contains(Const.SHARE_INCENTIVE_FOOD_ID)) {
																// The reward is granted only once, checked against
																// UnlockedFood, and its notice is placed as a
																// sibling of the capture dialog.
																UserDataModel.UnlockFood(Const.SHARE_INCENTIVE_FOOD_ID);
																//解除報告
																var unlockedList = new List<int>();
																unlockedList.Add(Const.SHARE_INCENTIVE_FOOD_ID);
																string PATH_UNLOCK = "Prefabs/UI/UnlockNotice";
																Transform unlock = Instantiate(Resources.Load(PATH_UNLOCK, typeof(Transform))) as Transform;
																unlock.parent = captureDialog.transform.parent;
																unlock.localScale = Vector3.one;
																unlock.GetComponent<UIWidget>().SetAnchor(captureDialog.transform.parent);
																UnlockNotice unlockNotice = unlock.GetComponent<UnlockNotice>();
																unlockNotice.Setup(unlockedList);
																unlockNotice.Open();
														}
														GoogleAnalyticsFacade.LogGoogleAnalyticsEvent("Capture", "SNSPosted", "CaptureSNSPosted", 0);
												});
								});
								captureDialog.Open();
						} else {
								Debug.Log("timeout");
								// Releases the touch guard that was raised before the capture.
								TouchGuard.Guard(false);
						}
				};

				TouchGuard.Guard(true);
				// Started by method name, with the callback as its single argument.
				StartCoroutine("CaptureScreenshot", OnCaptureScreenshotFinished);
		}

		IEnumerator CaptureScreenshot(System.Action<bool> onRendered)
		{
				// After the capture call, the code polls for the file under persistentDataPath
				// every 0.1 s for up to 5 s, which is at most 50 checks.
				float timeout = 5;
				string filePath = imageFileName;
				string fileFullPath = Application.persistentDataPath + "/" + imageFileName;
				string tmpFullPath = Application.temporaryCachePath + "/" + imageFileName;
				// Old files are deleted first, so an earlier screenshot cannot be taken for the
				// new one.
				if (File.Exists(fileFullPath)) {
						File.Delete(fileFullPath);
				}
				if (File.Exists(tmpFullPath)) {
						File.Delete(tmpFullPath);
				}
				Application.CaptureScreenshot(filePath);
				float t = 0;
				while (!File.Exists(fileFullPath) && t < timeout) {
						t += 0.1f;
						yield return new WaitForSeconds(0.1f);
				}
				if (t < timeout) {
						// On success, the file moves to the cache path that the dialog and the
						// share step read.
						File.Move(fileFullPath, tmpFullPath);
				}
				onRendered(t >= timeout);
		}
}
