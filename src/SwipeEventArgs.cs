/*
 * Event arguments for a swipe; the constructor converts its Vector3 inputs to Vector2, dropping z.
 */
using UnityEngine;
using System;

public class SwipeEventArgs : EventArgs {

	public Vector2 ScreenPosition;
	public Vector2 MovedScreenDistance;
	
	public SwipeEventArgs(Vector3 screenPosition, Vector3 movedScreenDistance) {
		this.ScreenPosition = screenPosition;
		this.MovedScreenDistance = movedScreenDistance;
	}
}
