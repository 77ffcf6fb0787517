/*
 * Floor panel that rises to block its cell and lowers when a character stands on it or when the
 * stored state says down. The game-work m_State holds 0 to 3 in STATE24 order (DOWN, UP_NOW, UP,
 * DOWN_NOW). onProgress and EXPProgress push that value onto the animation, onUpdate advances the
 * *_NOW states once IsAnimPlaying reports the clip done, and UpdateAtr keeps the cell's Deny and
 * NpcDeny flags in step. While GetFenbeNoFlag is set the state is saved in m_EXPParam, where 4
 * means nothing is saved, and EXPProgress restores it once the flag clears.
 */
using UnityEngine;
using System.Collections;

public class MapGimmick24UpFloor : MapGimmickBase
{
	public enum ANIM24
	{
		NONE,
		DOWN,
		UP,
		DISABLE,
		DOWNSTAY,

		NUM,
	}

	public enum STATE24
	{
		DOWN,
		UP_NOW,
		UP,
		DOWN_NOW,
		NONE,
	}
	[SerializeField]
	private STATE24 m_State24;
	public STATE24 State24 { get { return m_State24; } }
	[SerializeField]
	private ANIM24 m_Anim24;
	public ANIM24 Anim24 { get { return m_Anim24; } }

	[SerializeField]
	private int[] m_AnimatorHash;

	protected override void onInit()
	{
		m_Height = 0.05f;

		m_Dir4 = GameDef.MapObjDir.Up;
		m_State24 = STATE24.UP;
		m_Anim24 = ANIM24.NONE;

		// The DISABLE and DOWNSTAY slots stay 0. IsAnimPlaying reads only the UP, DOWN and NONE
		// entries.
		m_AnimatorHash = new int[ (int)ANIM24.NUM ];
		m_AnimatorHash[(int)ANIM24.NONE]  = Animator.StringToHash( "Base Layer.Empty" );
		m_AnimatorHash[(int)ANIM24.UP] = Animator.StringToHash( "Base Layer.UpStay" );
		m_AnimatorHash[(int)ANIM24.DOWN]  = Animator.StringToHash( "Base Layer.GA_024_DownStay" );
	}

	protected override void onCreate()
	{
		// This runs before m_State24 is read, so the flags come from the UP set in onInit. A
		// stored state of 2 on an enabled floor blocks the cell, and anything else clears the
		// NpcDeny that Create just set.
		UpdateAtr();

		m_State24 = (STATE24)m_GWGimmick.m_State;
		if(m_State24 == STATE24.DOWN)
		{
			AnimPlay(1);
		}
		else
		{
			AnimPlay(2);
		}
	}

	protected override void onUpdate()
	{
		if(GameMainData.Instance.m_GameWorkGameStatus.GetFenbeNoFlag())
		{
			if(m_GWGimmick.m_EXPParam == 4)
			{
				// The state is saved once, when the flag turns on. A raised or rising floor (2 or
				// 1) is then re-driven through onProgress.
				m_GWGimmick.m_EXPParam = m_GWGimmick.m_State;
				if(m_GWGimmick.m_State == 2 || m_GWGimmick.m_State == 1)
				{
					onProgress();
				}
			}
		}
		else
		{
			if(m_GWGimmick.m_EXPParam != 4)
			{
				// This restores the saved state and replays it, then marks the slot empty with 4
				// so it runs once per flag period.
				m_GWGimmick.m_State = m_GWGimmick.m_EXPParam;
				EXPProgress();
				m_GWGimmick.m_EXPParam = 4;
			}
			switch(m_State24)
			{
			case STATE24.DOWN:
			break;
			case STATE24.UP_NOW:
				if(!IsAnimPlaying((int)ANIM24.UP))
				{
					m_State24 = STATE24.UP;
				}
			break;
			case STATE24.UP:
			break;
			case STATE24.DOWN_NOW:
				if(!IsAnimPlaying((int)ANIM24.DOWN))
				{
					if(m_Function == FUNCTION.DISABLE)
					{
						AnimPlay((int)ANIM24.DISABLE);
					}
					m_State24 = STATE24.DOWN;
				}
			break;
			}
		}

		if(m_State24 != STATE24.DOWN)
		{
			if(GameMainData.Instance.m_GameMapAtr.GetCharaNum(m_AtrID) != 0)
			{
				m_State24 = STATE24.DOWN_NOW;
				AnimPlay((int)ANIM24.DOWN);
				UpdateAtr();
			}
		}
	}

	protected override void onProgress()
	{
		if(m_Function == FUNCTION.ENABLE)
		{
			// Values 0 and 3 mean down or lowering. The m_Anim24 checks keep an animation that is
			// already heading the right way from being restarted.
			if(m_GWGimmick.m_State == 0 || m_GWGimmick.m_State == 3)
			{
				if(m_Anim24 != ANIM24.DOWN )
				{
					m_GWGimmick.m_State = 0;
					m_State24 = STATE24.DOWN_NOW;
					AnimPlay((int)ANIM24.DOWN);
				}
			}
			else
			{
				if(m_Anim24 != ANIM24.UP && GameMainData.Instance.m_GameMapAtr.GetCharaNum(m_AtrID) == 0 )
				{
					m_GWGimmick.m_State = 2;
					m_State24 = STATE24.UP_NOW;
					AnimPlay((int)ANIM24.UP);
				}
			}
		}
		UpdateAtr();
	}

	protected void EXPProgress()
	{
		if(m_Function == FUNCTION.ENABLE)
		{
			// Unlike onProgress, this ignores m_Anim24. If a character blocks the rise, the state
			// is left as restored.
			if(m_GWGimmick.m_State == 2 || m_GWGimmick.m_State == 1)
			{
				if(GameMainData.Instance.m_GameMapAtr.GetCharaNum(m_AtrID) == 0 )
				{
					m_GWGimmick.m_State = 2;
					m_State24 = STATE24.UP_NOW;
					AnimPlay((int)ANIM24.UP);
				}
			}
			else
			{
				m_GWGimmick.m_State = 0;
				m_State24 = STATE24.DOWN_NOW;
				AnimPlay((int)ANIM24.DOWN);
			}
		}
		UpdateAtr();
	}

	private void UpdateAtr()
	{
		if(m_State24 == STATE24.UP || m_State24 == STATE24.UP_NOW)
		{
			// Example: during DOWN_NOW, or with the floor disabled, both flags are cleared, so the
			// cell is walkable while the panel lowers.
			if(m_GWGimmick.m_State == 2 && m_Function == FUNCTION.ENABLE)
			{
				GameMainData.Instance.m_GameMapAtr.SetMapAtrFlagsOn(m_AtrID, GameMapAtr.AtrFlags.Deny | GameMapAtr.AtrFlags.NpcDeny);
				return;
			}
		}

		GameMainData.Instance.m_GameMapAtr.SetMapAtrFlagsOff(m_AtrID, GameMapAtr.AtrFlags.Deny | GameMapAtr.AtrFlags.NpcDeny);
	}

	public override bool IsActProgress()
	{
		if(m_State24 == STATE24.UP_NOW)
		{
			return true;
		}
		if(m_State24 == STATE24.DOWN_NOW)
		{
			return true;
		}
		return false;
	}

	public override void SetActive( bool sw )
	{
		bool workbool = false;

		if(sw && m_Function == FUNCTION.DISABLE)
		{
			StartCoroutine(ISetActive(sw));
			workbool = true;
		}
		else if(!sw && m_Function == FUNCTION.ENABLE)
		{
			// 3 and 4 are the DISABLE and DOWNSTAY animation values. Neither path changes
			// m_State24 or calls UpdateAtr.
			m_Animator.SetInteger( "AnimState", 3 );
			m_Function = FUNCTION.DISABLE;
		}

		Vector3 pos = GameMapAtr.AtrIDToPos(m_AtrID);
		if(workbool)
		{
			EffectManager.Instance.Create(GameDef.EffectType.E_025, 1f, pos);
		}

	}

	private IEnumerator ISetActive( bool sw )
	{

		yield return new WaitForSeconds(0.3f);
		if(sw)
		{
			m_Animator.SetInteger( "AnimState", 4 );
			m_Function = FUNCTION.ENABLE;
		}
	}

	public override void AnimPlay( int AnimNo = 0 )
	{
		m_Animator.SetInteger( "AnimState", AnimNo );

		m_Anim24 = (ANIM24)AnimNo;
	}

	public override bool IsAnimPlaying( int AnimNo = 0 )
	{
		if(m_Animator != null)
		{
			AnimatorStateInfo animninfo = m_Animator.GetCurrentAnimatorStateInfo( 0 );
			DebugCommon.Log(animninfo.fullPathHash);
			switch(AnimNo)
			{
			case (int)ANIM24.UP:
				{
					if(animninfo.fullPathHash == m_AnimatorHash[AnimNo])
					{
						// Reaching UpStay ends the rise unless normalizedTime is negative. Any
						// other current state counts as still rising.
						if( animninfo.normalizedTime < 0f)
						{
							return true;
						}
					}
					else
					{
						return true;
					}
				}
				break;
			case (int)ANIM24.DOWN:
				{
					if(animninfo.fullPathHash == m_AnimatorHash[AnimNo])
					{
						if( animninfo.normalizedTime < 0f)
						{
							return true;
						}
					}
					else
					{
						// For DOWN, both DownStay and Empty count as finished.
						if(animninfo.fullPathHash == m_AnimatorHash[(int)ANIM24.NONE])
						{
							break;
						}
						return true;
					}
				}
				break;
			}
		}

		return false;
	}
}
