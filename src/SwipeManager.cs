/*
 * Detects mouse swipes: it records the press position and, on release, sorts any move of at least
 * minSwipeLength into the closest of eight directions, then raises the static OnSwipeDetected
 * event.
 */
using System;
using UnityEngine;

public enum Swipe { None, Up, Down, Left, Right, UpLeft, UpRight, DownLeft, DownRight }

public class SwipeManager : MonoBehaviour {

	public float minSwipeLength = 50f;
	public static event Action<Swipe> OnSwipeDetected;

	Vector2 pressPos;
	// In the order of Swipe, after None.
	static Vector2[] directions = { CardinalDirection.Up, CardinalDirection.Down, CardinalDirection.Left, CardinalDirection.Right, CardinalDirection.UpLeft, CardinalDirection.UpRight, CardinalDirection.DownLeft, CardinalDirection.DownRight };

	void Update () {
		if (Input.GetMouseButtonDown (0)) {
			pressPos = Input.mousePosition;
		}
		if (Input.GetMouseButtonUp (0)) {
			Vector2 move = (Vector2)Input.mousePosition - pressPos;
			// Short moves, or no listeners, end the check before any direction is computed.
			if (move.magnitude < minSwipeLength || OnSwipeDetected == null) {
				return;
			}
			Swipe swipe = Swipe.None;
			float best = -2f;
			// The largest dot product of unit vectors wins; the start of -2 is below any possible
			// dot product (at least -1), and ties keep the earlier direction. Index i + 1 skips
			// None.
			for (int i = 0; i < directions.Length; i++) {
				float dot = Vector2.Dot (move.normalized, directions [i].normalized);
				if (dot > best) {
					best = dot;
					swipe = (Swipe)(i + 1);
				}
			}
			OnSwipeDetected (swipe);
		}
	}
}
