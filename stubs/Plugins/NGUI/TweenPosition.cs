// Stand-in for the NGUI plug-in: TweenPosition moves its object's local position from one point to another.
using UnityEngine;

/// <summary>
/// Tweens transform.localPosition from from to to.
/// </summary>
public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float factor)
	{
		transform.localPosition = from + (to - from) * factor;
	}
}
