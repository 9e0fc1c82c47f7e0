/*
 * Tracks overlap for HeightChecker: OnTriggerStay sets the flag on every physics step, and any
 * single exit clears it until the next stay.
 */
using UnityEngine;

public class HeightCheckerCollider : MonoBehaviour {

	public bool isColliding;

	void OnTriggerStay(Collider collider) {
		isColliding = true;
	}

	void OnTriggerExit(Collider collider) {
		isColliding = false;
	}
}
