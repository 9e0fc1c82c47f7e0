using UnityEngine;

/// <summary>
/// The backdrop behind the finished ramen; its sprite follows the round's rank.
/// </summary>
public class Background : MonoBehaviour
{
	private const string COMPLETE_SPRITE_PREFIX = "bg_complete_";

	[SerializeField]
	private UISprite sprite;

	/// <summary>
	/// Shows "bg_complete_0" to "bg_complete_5"; ranks outside are clamped.
	/// </summary>
	public void SetupForComplete(int rank)
	{
		sprite.spriteName = COMPLETE_SPRITE_PREFIX + Mathf.Clamp(rank, 0, Const.CUSTOMER_UNLOCK_RANK);
	}
}
