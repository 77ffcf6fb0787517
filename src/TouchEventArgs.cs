/*
 * Event arguments carrying a single touch's screen position.
 */
using UnityEngine;
using System;

public class TouchEventArgs : EventArgs {

	public Vector3 ScreenPosition;
	
	public TouchEventArgs(Vector3 screenPosition) {
		this.ScreenPosition = screenPosition;
	}
}
