/*
 * Runs a countdown trap whose remaining count, 0 to 5, lives in m_GWGimmick.m_Param. Each onEvent
 * takes one off the count and plays the matching step-down clip with a sound; the final step to 0
 * is animated by onProgress instead. The cell gets Deny only while the trap is enabled and at 0,
 * and NpcDeny is set by onEvent and while GetFenbeNoFlag holds. AnimType mixes step clips (0 to 6)
 * with resting and re-enable poses (the larger values), all sent as the AnimState integer.
 */
using System.Collections;
using UnityEngine;

public class MapGimmick07Pitfall : MapGimmickBase
{
	public enum State : int
	{
		COUNT_0 = 0,
		COUNT_1 = 1,
		COUNT_2 = 2,
		COUNT_3 = 3,
		COUNT_4 = 4,
		COUNT_5 = 5,
	}

	public enum AnimType : int
	{
		COUNT_5 = 0,
		COUNT_1_0,
		COUNT_2_1,
		COUNT_3_2,
		COUNT_4_3,
		COUNT_5_4,
		COUNT_DISABLE,
		COUNT_0 = 77,
		COUNT_1 = 11,
		COUNT_2 = 22,
		COUNT_3 = 33,
		COUNT_4 = 44,
		COUNT_ENABLE_0 = 777,
		COUNT_ENABLE_1 = 111,
		COUNT_ENABLE_2 = 222,
		COUNT_ENABLE_3 = 333,
		COUNT_ENABLE_4 = 444,
		COUNT_ENABLE_5 = 555,
	}

	[SerializeField]
	private AnimType m_NowAnimType;

	[SerializeField]
	private int m_NowAnimatorHash;

	protected override void onInit()
	{
	}

	protected override void onCreate()
	{
		// Restores the resting pose for the saved count; a count outside 0 to 5 plays nothing.
		this.m_GmObj.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
		switch (this.m_GWGimmick.m_Param)
		{
		case 0:
			this.AnimPlay((int)AnimType.COUNT_0);
			break;
		case 1:
			this.AnimPlay((int)AnimType.COUNT_1);
			break;
		case 2:
			this.AnimPlay((int)AnimType.COUNT_2);
			break;
		case 3:
			this.AnimPlay((int)AnimType.COUNT_3);
			break;
		case 4:
			this.AnimPlay((int)AnimType.COUNT_4);
			break;
		case 5:
			this.AnimPlay((int)AnimType.COUNT_5);
			break;
		}
		this.UpdateAtr();
	}

	protected override void onUpdate()
	{
		// Runs every frame. At count 0 the cell is re-blocked, but while GetFenbeNoFlag is set
		// Deny is lifted and only NpcDeny is kept, overriding UpdateAtr's Deny each frame.
		if (this.m_Function == FUNCTION.ENABLE && this.m_GWGimmick.m_Param == 0 && !SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetFenbeNoFlag())
		{
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.SetMapAtrFlagsOn(this.m_AtrID, GameMapAtr.AtrFlags.Deny);
		}
		else if (this.m_Function == FUNCTION.ENABLE && SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetFenbeNoFlag())
		{
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.SetMapAtrFlagsOff(this.m_AtrID, GameMapAtr.AtrFlags.Deny);
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.SetMapAtrFlagsOn(this.m_AtrID, GameMapAtr.AtrFlags.NpcDeny);
		}
	}

	protected override void onProgress()
	{
		if (this.m_Function == FUNCTION.DISABLE)
		{
			return;
		}
		State param = (State)this.m_GWGimmick.m_Param;
		if (param == State.COUNT_0)
		{
			// Skipped when a 0 pose is already showing, so repeated progress calls at 0 play the
			// open clip and sound only once.
			if (this.m_NowAnimType != AnimType.COUNT_0 && this.m_NowAnimType != AnimType.COUNT_ENABLE_0 && this.m_NowAnimType != AnimType.COUNT_1_0)
			{
				this.AnimPlay((int)AnimType.COUNT_1_0);
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_Gimmick_Open");
			}
		}
		this.UpdateAtr();
	}

	protected override void onSetActive()
	{
		this.UpdateAtr();
	}

	protected override void onEvent(int eventNo = 0)
	{
		if (this.m_Function == FUNCTION.DISABLE)
		{
			return;
		}
		// The count stops at 0. Example: 5 becomes 4 and plays COUNT_5_4; 1 becomes 0 and hits no
		// case, leaving the last step to onProgress.
		if (this.m_GWGimmick.m_Param > 0)
		{
			this.m_GWGimmick.m_Param--;
		}
		switch (this.m_GWGimmick.m_Param)
		{
		case 1:
			this.AnimPlay((int)AnimType.COUNT_2_1);
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_Gimmick_Open");
			break;
		case 2:
			this.AnimPlay((int)AnimType.COUNT_3_2);
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_Gimmick_Open");
			break;
		case 3:
			this.AnimPlay((int)AnimType.COUNT_4_3);
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_Gimmick_Open");
			break;
		case 4:
			this.AnimPlay((int)AnimType.COUNT_5_4);
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_Gimmick_Open");
			break;
		}
		// Set on every enabled event, whatever the count.
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.SetMapAtrFlagsOn(this.m_AtrID, GameMapAtr.AtrFlags.NpcDeny);
		this.UpdateAtr();
	}

	public override bool IsActProgress()
	{
		// IsAnimPlaying only checks COUNT_1_0 (value 1); for any other current type this returns
		// false.
		return this.IsAnimPlaying((int)this.m_NowAnimType);
	}

	private void UpdateAtr()
	{
		if (this.m_Function == FUNCTION.ENABLE && this.m_GWGimmick.m_Param == 0)
		{
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.SetMapAtrFlagsOn(this.m_AtrID, GameMapAtr.AtrFlags.Deny);
		}
		else
		{
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.SetMapAtrFlagsOff(this.m_AtrID, GameMapAtr.AtrFlags.Deny);
		}
	}

	public override void SetActive(bool sw)
	{
		bool flag = false;
		// Unlike the disable path, m_Function flips to ENABLE at once; the pose for the current
		// count follows 0.3 s later from ISetActive.
		if (sw && this.m_Function == FUNCTION.DISABLE)
		{
			base.StartCoroutine(this.ISetActive(sw));
			this.m_Function = FUNCTION.ENABLE;
			flag = true;
		}
		else if (!sw && this.m_Function == FUNCTION.ENABLE)
		{
			this.AnimPlay((int)AnimType.COUNT_DISABLE);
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
			switch (this.m_GWGimmick.m_Param)
			{
			case 0:
				this.AnimPlay((int)AnimType.COUNT_ENABLE_0);
				break;
			case 1:
				this.AnimPlay((int)AnimType.COUNT_ENABLE_1);
				break;
			case 2:
				this.AnimPlay((int)AnimType.COUNT_ENABLE_2);
				break;
			case 3:
				this.AnimPlay((int)AnimType.COUNT_ENABLE_3);
				break;
			case 4:
				this.AnimPlay((int)AnimType.COUNT_ENABLE_4);
				break;
			case 5:
				this.AnimPlay((int)AnimType.COUNT_ENABLE_5);
				break;
			}
		}
		yield break;
	}

	public override void AnimPlay(int AnimNo = 0)
	{
		this.m_Animator.SetInteger("AnimState", AnimNo);
		this.m_NowAnimType = (AnimType)AnimNo;
		int num = AnimNo;
		if (num == 1)
		{
			// Only the final step's state hash is recorded, matching the one type that
			// IsAnimPlaying tests.
			this.m_NowAnimatorHash = Animator.StringToHash("Base Layer.15_CountTrap_Anim1");
		}
	}

	public override bool IsAnimPlaying(int AnimNo = 0)
	{
		if (AnimNo == 1 && this.m_Animator != null)
		{
			AnimatorStateInfo currentAnimatorStateInfo = this.m_Animator.GetCurrentAnimatorStateInfo(0);
			// Any other current state counts as still playing, covering the transition into the
			// clip; once inside it, playing lasts until normalizedTime reaches 1.
			if (currentAnimatorStateInfo.fullPathHash == this.m_NowAnimatorHash)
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
		}
		return false;
	}
}
