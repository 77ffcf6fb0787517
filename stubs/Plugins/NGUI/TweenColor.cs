// Stand-in for the NGUI plug-in: TweenColor changes the colour of the widget on its object.
using UnityEngine;

/// <summary>
/// Tweens the colour of the UIWidget on the same object from from to to.
/// </summary>
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void Sample(float factor)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
		{
			widget.color = Color.Lerp(from, to, factor);
		}
	}
}
