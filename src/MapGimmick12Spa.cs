/*
 * A spot that withers for a few turns after an event and revives once its cell is empty, stored in
 * m_GWGimmick.m_State (0 enabled, 1 to 4 withered).
 */
using UnityEngine;

public class MapGimmick12Spa : MapGimmickBase
{
	public enum STATE12 : int
	{
		ENABLE,
		DISABLE_TURN_0,
		DISABLE_TURN_1,
		DISABLE_TURN_2,
		DISABLE_TURN_3,
	}

	public enum AnimType : int
	{
		RIVIVAL,
		WITHER,
	}

	protected override void onInit()
	{
	}

	protected override void onCreate()
	{
		switch (this.m_GWGimmick.m_State)
		{
		case 0:
			this.AnimPlay(0);
			break;
		case 1:
		case 2:
		case 3:
		case 4:
			this.AnimPlay(1);
			break;
		}
	}

	protected override void onUpdate()
	{
	}

	protected override void onProgress()
	{
		switch (this.m_GWGimmick.m_State)
		{
		case 0:
			return;
		case 1:
		case 2:
		case 3:
			// Example: an event sets 1, three progress calls reach 4, and the next call with
			// nobody on the cell resets to 0 and revives.
			this.m_GWGimmick.m_State++;
			return;
		case 4:
			if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.GetCharaNum(this.m_AtrID) <= 0)
			{
				this.m_GWGimmick.m_State = 0;
				this.AnimPlay(0);
			}
			return;
		default:
			return;
		}
	}

	protected override void onEvent(int eventNo = 0)
	{
		this.m_GWGimmick.m_State = 1;
		this.AnimPlay(1);
	}

	public override void AnimPlay(int AnimNo = 0)
	{
		this.m_Animator.SetInteger("AnimState", AnimNo);
	}
}
