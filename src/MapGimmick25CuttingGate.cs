/*
 * Gate that snaps shut on its cell and then reopens. onProgress closes an open, enabled gate when
 * IsLineExist reports a line through the cell. onUpdate then waits for the close animation to pass
 * 0.75 of its length and reports the hit to the character manager. On a later frame, when no
 * character is acting, it plays the open animation and stores the open state again. IsActProgress
 * stays true from the close until that reopen.
 */
using UnityEngine;
using System.Collections;

public class MapGimmick25CuttingGate : MapGimmickBase
{
	public enum ANIM25
	{
		DEFAULT,
		TO_CLOSE,
		TO_OPEN,
		TO_FALSE,
	}

	public enum STATE25
	{
		CLOSE,
		OPEN,
		DISABLE,
	}

	[SerializeField]
	private STATE25 m_State25;
	public STATE25 State25 { get { return m_State25; } }
	[SerializeField]
	private ANIM25 m_Anim25;
	public ANIM25 Anim25 { get { return m_Anim25; } }

	[SerializeField]
	private int[] m_AnimatorHash;

	protected override void onInit()
	{
		m_Height = 0.05f;

		m_Dir4 = GameDef.MapObjDir.Up;
		// This overwrites the stored state with 1 (open), so every creation starts open whatever
		// was saved.
		m_GWGimmick.m_State = 1;
		m_State25 = STATE25.OPEN;
		m_Anim25 = ANIM25.DEFAULT;

		// The enum has no NUM entry, so TO_FALSE + 1 gives the four slots.
		m_AnimatorHash = new int[ (int)ANIM25.TO_FALSE + 1 ];
		m_AnimatorHash[(int)ANIM25.DEFAULT]  = Animator.StringToHash( "Base Layer.OpenStay" );
		m_AnimatorHash[(int)ANIM25.TO_CLOSE] = Animator.StringToHash( "Base Layer.GA_025_Close" );
		m_AnimatorHash[(int)ANIM25.TO_OPEN]  = Animator.StringToHash( "Base Layer.GA_025_Open" );
		m_AnimatorHash[(int)ANIM25.TO_FALSE] = Animator.StringToHash( "Base Layer.GA_025_False" );
	}

	protected override void onCreate()
	{

	}

	protected override void onUpdate()
	{
		// This block is checked before the TO_CLOSE block, so a reopen requested this frame
		// happens no earlier than the next frame. AnimPlay sets m_Anim25 to TO_OPEN, which is why
		// DEFAULT is assigned afterwards so the block runs once.
		if(m_Anim25 == ANIM25.TO_OPEN)
		{
			if(!GameMainData.Instance.GetCharaManager().IsAct())
			{
				AnimPlay((int)ANIM25.TO_OPEN);
				m_GWGimmick.m_State = 1;
				m_State25 = STATE25.OPEN;
				m_Anim25 = ANIM25.DEFAULT;
			}
		}
		// Neither step checks m_Function, so a close that has already started still finishes and
		// reopens if the gate is disabled meanwhile.
		if(m_Anim25 == ANIM25.TO_CLOSE)
		{
			if(!IsAnimPlaying((int)ANIM25.TO_CLOSE))
			{
				GameMainData.Instance.GetCharaManager().NotifyHitGimmick(m_AtrID);
				// This marks a pending reopen without starting any animation.
				m_Anim25 = ANIM25.TO_OPEN;
			}
		}
	}

	protected override void onProgress()
	{
		if(m_Function == FUNCTION.ENABLE)
		{
			if(GameMainData.Instance.m_GameMapAtr.IsLineExist(m_AtrID))
			{
				if(m_GWGimmick.m_State == 1)
				{
					if(m_Anim25 != ANIM25.TO_CLOSE)
					{
						m_GWGimmick.m_State = 0;
						m_State25 = STATE25.CLOSE;
						AnimPlay((int)ANIM25.TO_CLOSE);
					}
				}
			}
		}
	}

	public override bool IsActProgress()
	{
		if(m_State25 == STATE25.CLOSE)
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
		else
		if(!sw && m_Function == FUNCTION.ENABLE)
		{
			// Disabling sets the TO_FALSE animation value but leaves m_Anim25 and m_State25 as
			// they were.
			m_Animator.SetInteger( "AnimState", (int)ANIM25.TO_FALSE );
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
			m_Animator.SetInteger( "AnimState", (int)ANIM25.DEFAULT );
			m_Function = FUNCTION.ENABLE;
		}

	}

	public override void AnimPlay( int AnimNo = 0 )
	{
		m_GmObj.SetActive(true);
		m_Animator.SetInteger( "AnimState", AnimNo );

		m_Anim25 = (ANIM25)AnimNo;
	}

	public override bool IsAnimPlaying( int AnimNo = 0 )
	{
		// Each case counts as playing while the animator is in any other state. TO_CLOSE ends at
		// 0.75 of its clip and TO_OPEN at 0.9, and DEFAULT is done once OpenStay is current.
		switch(AnimNo)
		{
		case (int)ANIM25.DEFAULT:
			{
				if(m_Animator != null)
				{
					AnimatorStateInfo animninfo = m_Animator.GetCurrentAnimatorStateInfo( 0 );
					if(animninfo.fullPathHash == m_AnimatorHash[AnimNo])
					{
						return false;
					}
					else
					{
						return true;
					}
				}
			}
			break;
		case (int)ANIM25.TO_CLOSE:
			{
				if(m_Animator != null)
				{
					AnimatorStateInfo animninfo = m_Animator.GetCurrentAnimatorStateInfo( 0 );
					if(animninfo.fullPathHash == m_AnimatorHash[AnimNo])
					{
						if( animninfo.normalizedTime < 0.75f )
						{
							return true;
						}
					}
					else
					{
						return true;
					}
				}
			}
			break;
		case (int)ANIM25.TO_OPEN:
			{
				if(m_Animator != null)
				{
					AnimatorStateInfo animninfo = m_Animator.GetCurrentAnimatorStateInfo( 0 );
					if(animninfo.fullPathHash == m_AnimatorHash[AnimNo])
					{
						if( animninfo.normalizedTime < 0.9f )
						{
							return true;
						}
					}
					else
					{
						return true;
					}
				}
			}
			break;
		}

		return false;
	}
}
