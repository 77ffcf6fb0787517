/*
 * Drives a floor tile that rises to block its map cell and lowers to free it. m_GWGimmick.m_State
 * (0 lowered, 2 raised) sets the cell's Deny and NpcDeny flags through UpdateAtr. m_State08 marks
 * a rise or fall in progress until onUpdate sees IsAnimPlaying report it done. While
 * GetFenbeNoFlag is set, a raised floor is lowered and its state parked in m_EXPParam, then
 * restored through EXPProgress when the flag clears.
 */
using System.Collections;
using UnityEngine;

public class MapGimmick06FloorUp : MapGimmickBase
{
	private enum STATE08 : int
	{
		DOWN = 0,
		UP_NOW = 1,
		UP = 2,
		DOWN_NOW = 3,
		NONE = 4,
	}

	public enum AnimType : int
	{
		NONE = 0,
		UP = 1,
		DOWN = 2,
		DISABLE = 3,
		NUM = 4,
	}

	[SerializeField]
	private STATE08 m_State08;

	[SerializeField]
	private AnimType m_NowAnimType;

	[SerializeField]
	private int[] m_AnimatorHash;

	protected override void onInit()
	{
		this.m_State08 = STATE08.DOWN;
		// Slot 0 is the idle state hash that marks a finished fall; AnimPlay fills slots 1 and 2
		// when those clips start.
		this.m_AnimatorHash = new int[4];
		this.m_AnimatorHash[0] = Animator.StringToHash("Base Layer.Empty");
	}

	protected override void onCreate()
	{
		this.UpdateAtr();
		this.m_State08 = (STATE08)this.m_GWGimmick.m_State;
		if (this.m_State08 == STATE08.DOWN)
		{
			this.AnimPlay(2);
		}
		else
		{
			this.AnimPlay(1);
		}
	}

	protected override void onUpdate()
	{
		if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetFenbeNoFlag())
		{
			// m_EXPParam equal to 4 means nothing is parked, so the state is saved only once per
			// flagged period. Example: a raised floor (2) saves 2, then onProgress lowers it to 0.
			if (this.m_GWGimmick.m_EXPParam == 4)
			{
				this.m_GWGimmick.m_EXPParam = this.m_GWGimmick.m_State;
				if (this.m_GWGimmick.m_State == 2 || this.m_GWGimmick.m_State == 1)
				{
					this.onProgress();
				}
			}
			return;
		}
		// On the first frame after the flag clears, the parked state is written back and
		// EXPProgress re-raises or lowers the floor; the slot is then marked empty again.
		if (this.m_GWGimmick.m_EXPParam != 4)
		{
			this.m_GWGimmick.m_State = this.m_GWGimmick.m_EXPParam;
			this.EXPProgress();
			this.m_GWGimmick.m_EXPParam = 4;
		}
		switch (this.m_State08)
		{
		case STATE08.DOWN:
			break;
		case STATE08.UP_NOW:
			if (!this.IsAnimPlaying(1))
			{
				this.m_State08 = STATE08.UP;
			}
			break;
		case STATE08.UP:
			break;
		case STATE08.DOWN_NOW:
			if (!this.IsAnimPlaying(2))
			{
				// A disable that arrived while the floor was raised waits for the fall to finish
				// before the disabled clip plays.
				if (this.m_Function == FUNCTION.DISABLE)
				{
					this.AnimPlay((int)AnimType.DISABLE);
				}
				this.m_State08 = STATE08.DOWN;
			}
			break;
		default:
			return;
		}
	}

	protected override void onProgress()
	{
		if (this.m_Function == FUNCTION.ENABLE)
		{
			// Rising needs an empty cell (GetCharaNum 0); otherwise the floor stays lowered until
			// a later progress call. Lowering has no such check.
			if (this.m_GWGimmick.m_State == 0 || this.m_GWGimmick.m_State == 3)
			{
				if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.GetCharaNum(this.m_AtrID) == 0)
				{
					this.m_GWGimmick.m_State = 2;
					this.m_State08 = STATE08.UP_NOW;
					this.AnimPlay(1);
				}
			}
			else
			{
				this.m_GWGimmick.m_State = 0;
				this.m_State08 = STATE08.DOWN_NOW;
				this.AnimPlay(2);
			}
		}
		this.UpdateAtr();
	}

	protected void EXPProgress()
	{
		// Unlike onProgress, this tests for a raised value (1 or 2), so a restored raised state
		// rises again if the cell is empty, and any other value lowers.
		if (this.m_Function == FUNCTION.ENABLE)
		{
			if (this.m_GWGimmick.m_State == 2 || this.m_GWGimmick.m_State == 1)
			{
				if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.GetCharaNum(this.m_AtrID) == 0)
				{
					this.m_GWGimmick.m_State = 2;
					this.m_State08 = STATE08.UP_NOW;
					this.AnimPlay(1);
				}
			}
			else
			{
				this.m_GWGimmick.m_State = 0;
				this.m_State08 = STATE08.DOWN_NOW;
				this.AnimPlay(2);
			}
		}
		this.UpdateAtr();
	}

	protected override void onSetActive()
	{
		this.UpdateAtr();
	}

	private void UpdateAtr()
	{
		if (this.m_GWGimmick.m_State == 0 || this.m_Function == FUNCTION.DISABLE)
		{
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.SetMapAtrFlagsOff(this.m_AtrID, GameMapAtr.AtrFlags.Deny | GameMapAtr.AtrFlags.NpcDeny);
		}
		else
		{
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.SetMapAtrFlagsOn(this.m_AtrID, GameMapAtr.AtrFlags.Deny | GameMapAtr.AtrFlags.NpcDeny);
		}
	}

	public override bool IsActProgress()
	{
		return this.m_State08 == STATE08.UP_NOW || this.m_State08 == STATE08.DOWN_NOW;
	}

	public override void SetActive(bool sw)
	{
		bool flag = false;
		// Enabling is deferred: m_Function stays DISABLE until ISetActive runs 0.3 s later, while
		// the effect plays at the cell position right away.
		if (sw && this.m_Function == FUNCTION.DISABLE)
		{
			base.StartCoroutine(this.ISetActive(sw));
			flag = true;
		}
		else if (!sw && this.m_Function == FUNCTION.ENABLE)
		{
			if (this.m_State08 == STATE08.UP)
			{
				this.m_GWGimmick.m_State = 0;
				this.m_State08 = STATE08.DOWN_NOW;
				this.AnimPlay(2);
			}
			else
			{
				this.AnimPlay(3);
			}
			this.m_Function = FUNCTION.DISABLE;
		}
		Vector3 p = GameMapAtr.AtrIDToPos(this.m_AtrID);
		if (flag)
		{
			SingletonMonoBehaviour<EffectManager>.Instance.Create(GameDef.EffectType.E_025, 1f, p);
		}
		this.onSetActive();
	}

	private IEnumerator ISetActive(bool sw)
	{
		yield return new WaitForSeconds(0.3f);
		if (sw)
		{
			this.AnimPlay(0);
			this.m_Function = FUNCTION.ENABLE;
		}
		yield break;
	}

	public override void AnimPlay(int AnimNo = 0)
	{
		this.m_Animator.SetInteger("AnimState", AnimNo);
		this.m_NowAnimType = (AnimType)AnimNo;
		switch (this.m_NowAnimType)
		{
		case AnimType.UP:
			this.m_AnimatorHash[1] = Animator.StringToHash("Base Layer.05_FloorUp_Anim1");
			break;
		case AnimType.DOWN:
			this.m_AnimatorHash[2] = Animator.StringToHash("Base Layer.05_FloorUp_Anim2");
			break;
		}
	}

	public override bool IsAnimPlaying(int AnimNo = 0)
	{
		// Returns true while the animator is still moving into or playing the requested clip.
		if (this.m_Animator != null)
		{
			AnimatorStateInfo currentAnimatorStateInfo = this.m_Animator.GetCurrentAnimatorStateInfo(0);
			switch (AnimNo)
			{
			case 1:
				if (currentAnimatorStateInfo.fullPathHash == this.m_AnimatorHash[AnimNo])
				{
					if (currentAnimatorStateInfo.normalizedTime < 1f)
					{
						return true;
					}
				}
				else
				{
					return true;
				}
				break;
			// For the fall, reaching the idle state also counts as finished.
			case 2:
				if (currentAnimatorStateInfo.fullPathHash == this.m_AnimatorHash[AnimNo])
				{
					if (currentAnimatorStateInfo.normalizedTime < 1f)
					{
						return true;
					}
				}
				else if (currentAnimatorStateInfo.fullPathHash != this.m_AnimatorHash[0])
				{
					return true;
				}
				break;
			}
		}
		return false;
	}
}
