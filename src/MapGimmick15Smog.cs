/*
 * Smog that shrinks while item I_007 has a nonzero effect or GetFenbeNoFlag is set, and returns to
 * normal when neither holds. onUpdate polls both every frame, with m_GWGimmick.m_State 0 for
 * normal and 1 for small, and sends anim 1 or 0 only when the state changes.
 */
using UnityEngine;

public class MapGimmick15Smog : MapGimmickBase
{
	private enum STATE15
	{
		NORMAL,
		SMALL,
	}

	private enum ANIM15
	{
		TO_NORMAL,
		TO_SMALL,
	}

	protected override void onInit()
	{
		this.m_Height = 1f;
	}

	protected override void onCreate()
	{
		// The small pose is shown at once but m_State is left alone, so with state 0 onUpdate
		// plays anim 1 again and records state 1.
		if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.GetItemAffect(GameDef.ItemType.I_007) != 0)
		{
			this.AnimPlay(1);
		}
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.SetMapAtrFlagsOff(this.m_AtrID, GameMapAtr.AtrFlags.NpcDeny);
	}

	protected override void onUpdate()
	{
		switch (this.m_GWGimmick.m_State)
		{
		case 0:
			if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.GetItemAffect(GameDef.ItemType.I_007) != 0 || SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetFenbeNoFlag())
			{
				this.AnimPlay(1);
				this.m_GWGimmick.m_State = 1;
			}
			break;
		case 1:
			if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.GetItemAffect(GameDef.ItemType.I_007) == 0 && !SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetFenbeNoFlag())
			{
				this.AnimPlay(0);
				this.m_GWGimmick.m_State = 0;
			}
			break;
		}
	}

	public override void AnimPlay(int AnimNo = 0)
	{
		switch (AnimNo)
		{
		case 0:
			this.m_Animator.SetInteger("AnimState", 0);
			break;
		case 1:
			this.m_Animator.SetInteger("AnimState", 1);
			break;
		}
	}
}
