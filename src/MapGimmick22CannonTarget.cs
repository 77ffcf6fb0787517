/*
 * Shows or hides a cannon target's model. On creation it restores visibility from the stored
 * game-work state, and each event switches visibility and writes the new state back so it survives
 * recreation.
 */
using UnityEngine;

public class MapGimmick22CannonTarget : MapGimmickBase
{
	public enum AnimType
	{
		SHOW_ON,
		SHOW_OFF,

		NUM,
	};

	public enum STATE22
	{
		SHOW_ON,
		SHOW_OFF,
	}
	[SerializeField]
	private STATE22 m_State22;
	public STATE22 State22 { get { return m_State22; } }

	protected override void onInit()
	{
		m_Height = 0.05f;

		// This replaces the direction that Create copied from the game-work record, so the model
		// is always placed and rotated as facing Down.
		m_Dir4 = GameDef.MapObjDir.Down;
		m_State22 = STATE22.SHOW_ON;
	}

	protected override void onCreate()
	{
		GameMainData.Instance.m_GameMapAtr.SetMapAtrFlagsOn(m_AtrID, GameMapAtr.AtrFlags.NpcDeny);
		m_State22 = (STATE22)m_GWGimmick.m_State;
		if(m_State22 == STATE22.SHOW_ON)
		{
			AnimPlay(0);
		}
		else
		{
			AnimPlay(1);
		}
	}

	protected override void onUpdate()
	{

	}

	protected override void onEvent( int eventNo = 0 )
	{
		if(eventNo == 0)
		{
			AnimPlay(0);
		}
		if(eventNo == 1)
		{
			AnimPlay(1);
		}

		// The event number itself becomes the stored state, so 0 reads back as shown and 1 as
		// hidden.
		m_GWGimmick.m_State = eventNo;
		m_State22 = (STATE22)eventNo;
		EffectManager.Instance.Create(GameDef.EffectType.E_025, 1f, m_GmObj.transform.position);
	}

	public override void AnimPlay( int AnimNo = 0 )
	{
		switch(AnimNo)
		{
		case (int)STATE22.SHOW_ON:
			m_GmObj.SetActive(true);
			break;
		case (int)STATE22.SHOW_OFF:
			m_GmObj.SetActive(false);
			break;
		}
	}
}
