/*
 * A breakable wall whose m_GWGimmick.m_State is 0 while standing and 1 once broken. While
 * standing, it blocks its cell with Deny and NpcDeny. The first onEvent breaks it, plays the break
 * clip and, after half a second of frame time, the break sound.
 */
using System.Collections;
using UnityEngine;

public class MapGimmick11Wall : MapGimmickBase
{
	public enum AnimType : int
	{
		NORMAL,
		BRAKE,
	}

	public enum STATE11 : int
	{
		EXIST,
		BROKEN,
	}

	[SerializeField]
	private int m_NameHashBreakWall;

	protected override void onInit()
	{
	}

	protected override void onCreate()
	{
		if (this.m_Animator != null)
		{
			// Filled only when an animator is present; IsAnimPlaying compares the current state
			// against it.
			this.m_NameHashBreakWall = Animator.StringToHash("Base Layer.18_BreakWall_Anim1");
		}
		// A wall saved as broken replays the break clip to reach its broken pose.
		if (this.m_GWGimmick.m_State == 1)
		{
			this.AnimPlay(0);
		}
		this.UpdateAtr();
	}

	protected override void onUpdate()
	{
	}

	protected override void onEvent(int eventNo = 0)
	{
		if (this.m_GWGimmick.m_State == 0)
		{
			this.m_GWGimmick.m_State = 1;
			this.AnimPlay(0);
			base.StartCoroutine(this.SE_BreakWall());
		}
		this.UpdateAtr();
	}

	private IEnumerator SE_BreakWall()
	{
		float t = 0f;
		while (t < 0.5f)
		{
			t += Time.deltaTime;
			yield return 0;
		}
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_BreakWall");
		yield break;
	}

	private void UpdateAtr()
	{
		if (this.m_GWGimmick.m_State == 0)
		{
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.SetMapAtrFlagsOn(this.m_AtrID, GameMapAtr.AtrFlags.Deny | GameMapAtr.AtrFlags.NpcDeny);
		}
		else
		{
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.SetMapAtrFlagsOff(this.m_AtrID, GameMapAtr.AtrFlags.Deny | GameMapAtr.AtrFlags.NpcDeny);
		}
	}

	/// <summary>
	/// AnimNo is ignored, and AnimState 1 is the only value set here.
	/// </summary>
	public override void AnimPlay(int AnimNo = 0)
	{
		if (this.m_Animator != null)
		{
			this.m_Animator.SetInteger("AnimState", 1);
		}
	}

	public override bool IsAnimPlaying(int AnimNo = 0)
	{
		if (this.m_Animator != null && this.m_Animator.GetInteger("AnimState") == 1)
		{
			AnimatorStateInfo currentAnimatorStateInfo = this.m_Animator.GetCurrentAnimatorStateInfo(0);
			// Any state other than the break clip counts as still playing, covering the transition
			// into it.
			if (this.m_NameHashBreakWall == currentAnimatorStateInfo.fullPathHash)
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
