/*
 * A gate whose closed state (0) blocks its cell with Deny. AnimPlay opens it once, whatever AnimNo
 * is: the opening clip plays, the state becomes 1, Deny is cleared and the sound follows after 1.5
 * s of frame time.
 */
using System.Collections;
using UnityEngine;

public class MapGimmick16Gate : MapGimmickBase
{
	private enum STATE16
	{
		CLOSED,
		OPENED,
	}

	protected override void onInit()
	{
		this.m_Height = 0f;
		this.m_Dir4 = GameDef.MapObjDir.Down;
	}

	protected override void onCreate()
	{
		// A gate saved as open goes straight to GateAnimState 2 instead of replaying the opening
		// value 1.
		if (this.m_GWGimmick.m_State == 1)
		{
			this.m_Animator.SetInteger("GateAnimState", 2);
		}
		if (this.m_GWGimmick.m_State == 0)
		{
			this.m_Animator.SetInteger("GateAnimState", 0);
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.SetMapAtrFlagsOn(this.m_AtrID, GameMapAtr.AtrFlags.Deny);
		}
	}

	protected override void onUpdate()
	{
	}

	public override void AnimPlay(int AnimNo = 0)
	{
		if (this.m_GWGimmick.m_State == 1)
		{
			return;
		}
		this.m_Animator.SetInteger("GateAnimState", 1);
		this.m_GWGimmick.m_State = 1;
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.SetMapAtrFlagsOff(this.m_AtrID, GameMapAtr.AtrFlags.Deny);
		base.StartCoroutine(this.SE_GateOpen());
	}

	private IEnumerator SE_GateOpen()
	{
		float t = 0f;
		while (t < 1.5f)
		{
			t += Time.deltaTime;
			yield return 0;
		}
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_GateOpen");
		yield break;
	}
}
