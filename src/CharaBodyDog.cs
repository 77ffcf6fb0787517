/*
 * Drives a dog body through the base class hooks. onSetting builds the body from its prefab at
 * unit scale, onSetup caches the body's Animator, and onChangeAnimState passes a state number to
 * that Animator's AnimState parameter.
 */
using UnityEngine;

public class CharaBodyDog : CharaBodyBase
{
	public GameObject m_PrefabModelBody;

	[SerializeField]
	protected Animator m_Animator;

	public override void onAwake()
	{
	}

	public override void onRelease()
	{
		m_Animator = null;
	}

	public override void onSetting ()
	{
		CreateBody(m_PrefabModelBody, 0);

		m_gmObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	}

	public override void onSetup ()
	{
		m_Animator = m_gmObj.GetComponent<Animator>();
	}

	public override void onSetupDance ()
	{
	}

	public override void onSetVisiblePosDir (
		bool _Visible,
		Vector3 _Pos,
		float _DirDegree
	) {
		ApplyGameObject (m_gmObj, _Visible, _Pos, _DirDegree);
	}

	public override void onResetScale ()
	{
	}

	public override void onChangeMotion (
		CharaAnim.Motion _Motion,
		bool _ForceChange,
		CharaAnim.Motion _NextMotion
	)	{
	}

	public override void onResumeMotion ()
	{
	}

	public override void onChangeAnimState (int no)
	{
		// onSetup must run first and onRelease must not have run, or m_Animator is null and this
		// throws.
		m_Animator.SetInteger("AnimState", no);
	}
}
