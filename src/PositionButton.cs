/*
 * Moves a button up 15 units on press and back on release with the TweenPosition on the same
 * object, relative to the local position captured in Start.
 */
using UnityEngine;

public class PositionButton : ButtonBase
{
	TweenPosition twpos;
	Vector3 basepos;
	protected override void Start()
	{
		twpos = gameObject.GetComponent<TweenPosition>();
		basepos = transform.localPosition;
		OnInit();
		SetTweener(twpos);
	}

	public override void push()
	{
		twpos.from = basepos;
		// The two-argument Vector3 constructor sets z to 0.
		twpos.to   = new Vector3(basepos.x,basepos.y + 15);

		twpos.enabled = true;
		twpos.ResetToBeginning();
		twpos.PlayForward();
	}

	public override void letgo()
	{
		twpos.from = new Vector3(basepos.x,basepos.y + 15);
		twpos.to   = basepos;
		twpos.enabled = true;
		twpos.ResetToBeginning();
		twpos.PlayForward();
	}
}
