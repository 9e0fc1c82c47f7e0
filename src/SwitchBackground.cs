/*
 * Activates background i only when the height is above checkpoint i's world y, and deactivates it
 * otherwise; backgrounds needs at least as many entries as checkpoints.
 */
using UnityEngine;

public class SwitchBackground : MonoBehaviour
{
		public Transform[] backgrounds;
		public Transform[] checkpoints;

		public void Check(float currentHeight)
		{
				for (int i = 0; i < checkpoints.Length; i++) {
						if (currentHeight > checkpoints [i].position.y) {
								backgrounds [i].gameObject.SetActive (true);
						} else {
								backgrounds [i].gameObject.SetActive (false);
						}
				}
		}
}
