// Stand-in for the NGUI plug-in: TweenRotation turns its object from one set of angles to another.
using UnityEngine;

/// <summary>
/// Tweens transform.localRotation between the Euler angles from and to.
/// </summary>
public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float factor)
	{
		transform.localRotation = Quaternion.Euler(from + (to - from) * factor);
	}
}
