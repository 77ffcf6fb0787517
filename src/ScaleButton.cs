/*
 * Grows a button to 1.1 times on x and y on press and back to unit scale on release, using the
 * TweenScale on the same object over 0.3 seconds.
 */
using UnityEngine;

public class ScaleButton : ButtonBase
{
	TweenScale twscale;

	protected override void Start()
	{
		twscale = gameObject.GetComponent<TweenScale>();
		OnInit();
		SetTweener(twscale);
	}

	public override void push()
	{
		twscale.from = Vector3.one;
		twscale.to   = new Vector3(1.1f,1.1f,1f);
		twscale.enabled = true;
		twscale.duration = 0.3f;
		twscale.ResetToBeginning();
		twscale.PlayForward();
	}

	public override void letgo()
	{
		twscale.from = new Vector3(1.1f,1.1f,1f);
		twscale.to   = Vector3.one;
		twscale.enabled = true;
		twscale.duration = 0.3f;
		twscale.ResetToBeginning();
		twscale.PlayForward();
	}
}
