/*
 * A map gimmick with no behaviour of its own: every override is empty.
 */
using UnityEngine;

public class MapGimmick10Ibara : MapGimmickBase
{
	protected override void onInit()
	{
	}

	protected override void onCreate()
	{
	}

	protected override void onUpdate()
	{
	}

	public override void AnimPlay(int AnimNo = 0)
	{
	}
}
