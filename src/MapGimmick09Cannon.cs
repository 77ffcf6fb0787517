/*
 * Maps events straight to cannon animator states 0 to 3; state 3 also spawns effect E_022 at the
 * cannon's position.
 */
using UnityEngine;

public class MapGimmick09Cannon : MapGimmickBase
{
	public enum ANIM_STATE : int
	{
		DEFAULT = 0,
		CHARA_IN = 1,
		UP = 2,
		SHOOT = 3,
	}

	[SerializeField]
	private ANIM_STATE m_AnimState;

	[SerializeField]
	private readonly float m_Anim3DefTime = 3f;

	protected override void onInit()
	{
	}

	protected override void onCreate()
	{
		this.AnimPlay(0);
	}

	protected override void onUpdate()
	{
	}

	protected override void onEvent(int eventNo = 0)
	{
		// eventNo is passed through unchecked; AnimPlay leaves the animator alone for values
		// outside 0 to 3 but still records and logs them.
		this.AnimPlay(eventNo);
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
		case 2:
			this.m_Animator.SetInteger("AnimState", 2);
			break;
		case 3:
			this.m_Animator.SetInteger("AnimState", 3);
			// The effect is skipped when no EffectManager instance exists.
			if (SingletonMonoBehaviour<EffectManager>.Instance != null)
			{
				SingletonMonoBehaviour<EffectManager>.Instance.Create(GameDef.EffectType.E_022, this.m_Anim3DefTime, this.m_GmObj.transform.position);
			}
			break;
		}
		this.m_AnimState = (ANIM_STATE)AnimNo;
		DebugCommon.Log("Anim:" + this.m_AnimState + ", No:" + AnimNo);
	}
}
