/*
 * Toggle switch whose ON/OFF value lives in the game-work record's m_Param. An event is accepted
 * only while the switch is enabled and idle in DEFAULT: it starts the toggle animation and flips
 * m_Param. onUpdate returns the animator to DEFAULT once IsAnimPlaying reports the toggle done,
 * which lets the switch take events again. SetActive disables at once but re-enables only after a
 * 0.3 s delay.
 */
using UnityEngine;
using System.Collections;

public class MapGimmick23Switch : MapGimmickBase
{
	public enum ANIM23
	{
		DEFAULT,
		TO_CHANGE,
		TO_FALSE,

		NUM,
	}

	public enum STATE23
	{
		ON,
		OFF,
		DISABLE,
	}

	[SerializeField]
	private STATE23 m_State23;
	public STATE23 State23 { get { return m_State23; } }
	[SerializeField]
	private ANIM23 m_Anim23;
	public ANIM23 Anim23 { get { return m_Anim23; } }

	[SerializeField]
	private int[] m_AnimatorHash;

	protected override void onInit()
	{
		m_Height = 0.05f;

		m_Dir4 = GameDef.MapObjDir.Up;
		m_State23 = STATE23.ON;
		m_Anim23 = ANIM23.DEFAULT;

		// The array is sized by NUM (3). The DEFAULT slot stays 0 because IsAnimPlaying looks up
		// only the TO_CHANGE entry.
		m_AnimatorHash = new int[ (int)ANIM23.NUM ];
		m_AnimatorHash[(int)ANIM23.TO_CHANGE] = Animator.StringToHash( "Base Layer.GA_023_Toggle" );
		m_AnimatorHash[(int)ANIM23.TO_FALSE]  = Animator.StringToHash( "Base Layer.GA_023_False" );
	}

	protected override void onCreate()
	{

	}

	protected override void onUpdate()
	{
		if(m_Function == FUNCTION.DISABLE)
		{
			return;
		}

		switch(m_State23)
		{
		case STATE23.ON:
		case STATE23.OFF:
			if(Anim23 == ANIM23.TO_CHANGE && !IsAnimPlaying((int)ANIM23.TO_CHANGE))
			{
				AnimPlay((int)ANIM23.DEFAULT);
			}
			break;
		}
	}

	protected override void onEvent( int eventNo = 0 )
	{
		if(m_Function == FUNCTION.DISABLE)
		{
			return;
		}

		if(Anim23 != ANIM23.DEFAULT)
		{
			return;
		}

		AnimPlay((int)ANIM23.TO_CHANGE);

		// This reads m_Param, not m_State. A value of DISABLE or anything else matches neither
		// case, so the animation plays but nothing is flipped.
		switch((STATE23)m_GWGimmick.m_Param)
		{
		case STATE23.OFF:
			m_GWGimmick.m_Param = (int)STATE23.ON;
			m_State23 = STATE23.ON;
			break;
		case STATE23.ON:
			m_GWGimmick.m_Param = (int)STATE23.OFF;
			m_State23 = STATE23.OFF;
			break;
		}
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
			// 2 is the TO_FALSE animation value. m_Anim23 is not updated here, and no effect is
			// spawned on disabling.
			m_Animator.SetInteger( "AnimState", 2 );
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
			m_Animator.SetInteger( "AnimState", 0 );
			m_Anim23 = ANIM23.DEFAULT;
			m_Function = FUNCTION.ENABLE;
		}

	}

	public override void AnimPlay( int AnimNo = 0 )
	{
		m_GmObj.SetActive(true);
		m_Animator.SetInteger( "AnimState", AnimNo );

		m_Anim23 = (ANIM23)AnimNo;
	}

	public override bool IsAnimPlaying( int AnimNo = 0 )
	{
		switch(AnimNo)
		{
		case (int)ANIM23.TO_CHANGE:
			{
				if(m_Animator != null)
				{
					AnimatorStateInfo animninfo = m_Animator.GetCurrentAnimatorStateInfo( 0 );
					// Outside the toggle state, for example before the animator has entered it,
					// the toggle counts as still playing. Inside it, playing lasts until
					// normalizedTime reaches 1.15, a little past one full pass.
					if(animninfo.fullPathHash == m_AnimatorHash[AnimNo])
					{
						if( animninfo.normalizedTime < 1.15f )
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
