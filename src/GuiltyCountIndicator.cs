using UnityEngine;

/// <summary>
/// The guilt gauge: a filled sprite showing GuiltyPoint / LimitGuiltyPoint.
/// </summary>
public class GuiltyCountIndicator : MonoBehaviour
{
	[SerializeField]
	private UISprite gaugeSprite;

	/// <summary>
	/// percent is a ratio from 0 (empty) to 1 (full); values outside are clamped.
	/// </summary>
	public void UpdateValue(float percent)
	{
		gaugeSprite.fillAmount = Mathf.Clamp01(percent);
	}
}
