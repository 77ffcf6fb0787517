// Stand-in for the NGUI plug-in: TweenAlpha fades the widget or panel on its object.
using UnityEngine;

/// <summary>
/// Tweens the alpha of the UIRect (widget or panel) on the same object from from to to.
/// </summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void Sample(float factor)
	{
		UIRect rect = GetComponent<UIRect>();
		if (rect != null)
		{
			rect.alpha = from + (to - from) * factor;
		}
	}
}
