// Stand-in for the NGUI plug-in: TweenScale changes its object's local scale from one size to another.
using UnityEngine;

/// <summary>
/// Tweens transform.localScale from from to to.
/// </summary>
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Sample(float factor)
	{
		transform.localScale = from + (to - from) * factor;
	}
}
