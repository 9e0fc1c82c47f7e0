/*
 * Each method hides one hint sprite, either tap or rotate.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
		public UISprite tap;
		public UISprite rotate;

		public void Tapped()
		{
				tap.gameObject.SetActive(false);
		}

		public void Rotated()
		{
				rotate.gameObject.SetActive(false);
		}
}
