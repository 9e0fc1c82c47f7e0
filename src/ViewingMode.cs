using UnityEngine;

/// <summary>
/// The parts shown over the free camera after a round: the screenshot button (SsButton, which
/// hides the exit button while it captures) and the exit button, wired to OnClickExitButton.
/// </summary>
public class ViewingMode : MonoBehaviour
{
	public delegate void OnViewingModeExited();

	public event OnViewingModeExited onViewingModeExited;

	private bool isExited = false;

	/// <summary>
	/// Raises onViewingModeExited once; the listener removes these parts.
	/// </summary>
	public void OnClickExitButton()
	{
		if (isExited)
			return;

		isExited = true;
		if (onViewingModeExited != null)
			onViewingModeExited();
	}
}
