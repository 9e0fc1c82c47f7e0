using UnityEngine;

/// <summary>
/// Dialog.
/// </summary>
public class Dialog
{
    /// <summary>
    /// Opens the alert.
    /// </summary>
    /// <returns>Dialog ID.</returns>
    /// <param name="title">Title.</param>
    /// <param name="message">Message.</param>
    /// <param name="labels">Labels.</param>
    /// <param name="onButtonClick">Callback from clicked button.</param>
    /// <param name="cancelable">
    /// If set to <c>true</c> cancelable, you can close this dialog by 'Back Key' on Android.
    /// </param>
    public static int OpenAlert(
        string title,
        string message,
        string[] labels,
        System.Action<int> onButtonClick = null,
        bool cancelable = true,
        System.Action onCancel = null,
        Transform parent = null)
    {
        int id = 0;
        // The parent argument is not passed on; the id returned here is the one CloseAlert
        // expects.
        id = DnNativeDialogManager.OpenAlertDialog(title, message, labels, onButtonClick, cancelable, onCancel);
        return id;
    }

    /// <summary>
    /// Closes the alert dialog.
    /// </summary>
    /// <param name="id">The alert's id.</param>
    public static void CloseAlert(int id)
    {
        // Takes the id returned by OpenAlert.
        DnNativeDialogManager.CloseAlertDialog(id);
    }
}
