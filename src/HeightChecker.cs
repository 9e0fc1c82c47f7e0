/*
 * Keeps this object hovering at the surface of whatever its two trigger probes touch. When both
 * probes overlap something it rises 0.01 per frame, when neither does it sinks 0.01, and when only
 * one does it holds still. It snaps up to GameCore's TemporaryMaxHeight whenever it falls below
 * that value, and it skips any step that would leave y at or below zero.
 */
using UnityEngine;

public class HeightChecker : MonoBehaviour {

	[SerializeField]
	private HeightCheckerCollider upperCollider;

	[SerializeField]
	private HeightCheckerCollider lowerCollider;

	private float delta;
	private GameCore main;

	void Start() {
		main = FindObjectOfType<GameCore>();
	}

	void Update() {
		if (main.TemporaryMaxHeight > transform.position.y) {
			transform.position = transform.position.SetY(main.TemporaryMaxHeight);
			return;
		}

		if (upperCollider.isColliding != lowerCollider.isColliding) {
			delta = 0;
		} else if (upperCollider.isColliding && lowerCollider.isColliding) {
			delta = 0.01f;
		} else if (!upperCollider.isColliding && !lowerCollider.isColliding) {
			delta = -0.01f;
		}

		float y = transform.position.y + delta;
		if (y > 0) {
			transform.position = transform.position.SetY(y);
		}
	}
}
