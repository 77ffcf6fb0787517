/*
 * A dog house that blocks its cell from creation and is shown or hidden by activating m_GmObj.
 * onEvent 0 shows it, and 1 hides it with effect E_025. While it is hidden, onUpdate shows it
 * again as soon as the dog from FindDog is on another cell.
 */
using UnityEngine;

public class MapGimmick20DogHouse : MapGimmickBase
{
	public enum AnimType : int
	{
		SHOW_ON,
		SHOW_OFF,
		NUM,
	}

	private enum STATE20
	{
		SHOW_ON,
		SHOW_OFF,
	}

	[SerializeField]
	private STATE20 m_State20;

	protected override void onInit()
	{
		this.m_Height = 0.05f;
		this.m_Dir4 = GameDef.MapObjDir.Down;
		this.m_State20 = STATE20.SHOW_ON;
	}

	protected override void onCreate()
	{
		// Set on every creation, whatever the saved state.
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.SetMapAtrFlagsOn(this.m_AtrID, GameMapAtr.AtrFlags.Deny | GameMapAtr.AtrFlags.NpcDeny);
		this.m_State20 = (STATE20)this.m_GWGimmick.m_State;
		if (this.m_State20 == STATE20.SHOW_ON)
		{
			this.AnimPlay(0);
		}
		else
		{
			this.AnimPlay(1);
		}
	}

	protected override void onUpdate()
	{
		if (this.m_State20 == STATE20.SHOW_OFF && SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().FindDog().GetAtrID() != this.m_AtrID)
		{
			this.AnimPlay(0);
			this.m_State20 = STATE20.SHOW_ON;
		}
	}

	protected override void onEvent(int eventNo = 0)
	{
		if (eventNo == 0)
		{
			this.AnimPlay(0);
		}
		if (eventNo == 1)
		{
			this.AnimPlay(1);
		}
		// eventNo becomes the state directly, so only 0 or 1 match a STATE20 value.
		this.m_State20 = (STATE20)eventNo;
		if (eventNo == 1)
		{
			SingletonMonoBehaviour<EffectManager>.Instance.Create(GameDef.EffectType.E_025, 1f, this.m_GmObj.transform.position);
		}
	}

	public override void AnimPlay(int AnimNo = 0)
	{
		if (AnimNo == 0)
		{
			this.m_GmObj.SetActive(true);
		}
		if (AnimNo == 1)
		{
			this.m_GmObj.SetActive(false);
		}
	}
}
