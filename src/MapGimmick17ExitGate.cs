/*
 * An exit gate that stays inactive until AnimPlay reveals it once: this sets state 1, plays its
 * clip, spawns effect E_034 and plays the tunnel sound after 0.1 s. A gate saved as visible only
 * restores its animator state.
 */
using System.Collections;
using UnityEngine;

public class MapGimmick17ExitGate : MapGimmickBase
{
	private enum STATE17
	{
		INVISBLE,
		VISIBLE,
	}

	protected override void onInit()
	{
		this.m_Height = 0f;
		this.m_Dir4 = GameDef.MapObjDir.Down;
	}

	protected override void onCreate()
	{
		if (this.m_GWGimmick.m_State == 1)
		{
			this.m_Animator.SetInteger("ExGateState", 1);
		}
		else
		{
			this.m_GmObj.SetActive(false);
		}
	}

	protected override void onUpdate()
	{
	}

	private void LateUpdate()
	{
		// Height is forced to 0 every frame, before the null checks.
		this.m_Height = 0f;
		if (this.m_GmObj == null)
		{
			return;
		}
		if (SingletonMonoBehaviour<GameCameraManager>.Instance == null)
		{
			return;
		}
		// The camera's Y rotation is converted from degrees to radians. Example: 0 degrees gives
		// cos 1, so the object moves to y = -20; 180 gives -1 and the position is left as is.
		float f = Mathf.Cos(SingletonMonoBehaviour<GameCameraManager>.Instance.GetRotationYAxis() * 3.14159274f / 180f);
		if (f > 0f)
		{
			Vector3 position = this.m_GmObj.transform.position;
			position.y = -20f;
			this.m_GmObj.transform.position = position;
		}
	}

	public override void AnimPlay(int AnimNo = 0)
	{
		if (this.m_GWGimmick.m_State == 1)
		{
			return;
		}
		this.m_GWGimmick.m_State = 1;
		this.m_GmObj.SetActive(true);
		this.m_Animator.SetInteger("ExGateState", 1);
		if (SingletonMonoBehaviour<EffectManager>.Instance != null)
		{
			Vector3 position = this.m_GmObj.transform.position;
			SingletonMonoBehaviour<EffectManager>.Instance.Create(GameDef.EffectType.E_034, 6f, position);
		}
		base.StartCoroutine(this.SE_Tunnel());
	}

	private IEnumerator SE_Tunnel()
	{
		float t = 0f;
		while (t < 0.1f)
		{
			t += Time.deltaTime;
			yield return 0;
		}
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_TunnelAdvent");
		yield break;
	}
}
