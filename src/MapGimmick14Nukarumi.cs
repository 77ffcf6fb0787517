/*
 * Sets its height from m_BaseHeightHigh and, on creation, clears NpcDeny on its cell; it has no
 * per-frame behaviour.
 */
using UnityEngine;

public class MapGimmick14Nukarumi : MapGimmickBase
{
	protected override void onInit()
	{
		this.m_Height = this.m_BaseHeightHigh;
	}

	protected override void onCreate()
	{
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.SetMapAtrFlagsOff(this.m_AtrID, GameMapAtr.AtrFlags.NpcDeny);
	}

	protected override void onUpdate()
	{
	}
}
