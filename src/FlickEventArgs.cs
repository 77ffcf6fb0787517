/*
 * Event arguments for a flick, holding its start and end screen positions and the elapsed time,
 * all set by the constructor.
 */
using UnityEngine;
using System;

public class FlickEventArgs : EventArgs {

	public Vector3 FlickStartScreenPosition;
	public Vector3 FlickEndScreenPosition;
	public float ElapsedTime;
	
	public FlickEventArgs(Vector3 flickStartScreenPosition, Vector3 flickEndScreenPosition, float elapsedTime) {
		this.FlickStartScreenPosition = flickStartScreenPosition;
		this.FlickEndScreenPosition = flickEndScreenPosition;
		this.ElapsedTime = elapsedTime;
	}
}
