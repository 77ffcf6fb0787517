/*
 * Builds an NPC body from a prefab, plus an optional equipment model cloned under one of the
 * body's nodes, and plays motions through the base class AnimPlay. After each motion change, the
 * equipment renderer is on only for wait, walk and flight motions, and only while m_IsEnableEquip
 * is set. onSetShow toggles the body's active state and resumes motion when the body is shown
 * again. ChangeModelMaterial swaps between two materials on the body's skinned mesh.
 */
using UnityEngine;

public class CharaBodyNpc : CharaBodyBase
{
	public GameObject m_PrefabModelBody;
	public GameObject m_PrefabModelEquip;
	public NodeAssign m_EquipNode;
	public Vector3   m_EquipOffset;
	public Vector3   m_EquipRotation;

	[SerializeField]
	protected GameObject  m_gmObjEquip;
	[SerializeField]
	protected bool        m_IsEnableEquip;
	[SerializeField]
	protected Material[]  m_Material;

	[SerializeField]
	private bool         m_Show;
	[SerializeField]
	private SkinnedMeshRenderer m_Renderer;

	public override void onAwake()
	{
	}

	public override void onRelease()
	{
	}

	public override void onSetting()
	{
		CreateBody(m_PrefabModelBody, 2);
		CreateModelEquip();

		m_IsEnableEquip = true;
		m_Show = true;
		m_Renderer = m_gmObj.GetComponentInChildren<SkinnedMeshRenderer>();
	}

	public override void onChangeMotion (
		CharaAnim.Motion _Motion,
		bool _ForceChange,
		CharaAnim.Motion _NextMotion
	) {
		// A repeat of the current motion is ignored unless forced, so AnimPlay and the equipment
		// update run only on a real change.
		if (!_ForceChange && m_CurrentMotion == _Motion) {
			return;
		}
		
		m_CurrentMotion = _Motion;
		AnimPlay( _Motion, _NextMotion );
		
		SetShowEquipByMotion();
	}

	private void CreateModelEquip()
	{
		if (m_PrefabModelEquip == null) {
			return;
		}

		// The parent is the m_NodeList entry at m_EquipNode's enum value. The offset is local to
		// that node, but the rotation is set in world space.
		m_gmObjEquip = PrefabController.CloneAsChildren(m_PrefabModelEquip, m_NodeList[(int)m_EquipNode], PrefabController.CloneMode.FollowParent);
		m_gmObjEquip.transform.localPosition = m_EquipOffset;
		m_gmObjEquip.transform.rotation = Quaternion.Euler(m_EquipRotation);
		m_gmObjEquip.transform.localScale = ScaleAdj;
	}

	public override void onSetShow(bool flag)
	{
		if(flag) {
			if(!m_Show) {
				m_gmObj.SetActive(true);
				ResumeMotion();
			}
		}
		else {
			if(m_Show) {
				m_gmObj.SetActive(false);
			}
		}
		
		m_Show = flag;
	}

	private void SetShowEquipByMotion()
	{
		if (m_gmObjEquip == null) {
			return;
		}
		
		switch (m_CurrentMotion) {
			case CharaAnim.Motion.WAIT:
			case CharaAnim.Motion.WALK:
			case CharaAnim.Motion.FLYSTART:
			case CharaAnim.Motion.FLYLOOP:
			case CharaAnim.Motion.FLYSTOP:
				// This reduces to m_IsEnableEquip.
				m_gmObjEquip.GetComponent<Renderer>().enabled = true && m_IsEnableEquip;
				break;
			default:
				m_gmObjEquip.GetComponent<Renderer>().enabled = false;
				break;
		}

	}

	public void ChangeModelMaterial(bool _Type)
	{
		if (_Type) {
			// m_Material needs at least two entries: index 1 for true, index 0 for false.
			m_Renderer.material = m_Material [1];
		} else {
			m_Renderer.material = m_Material[0];
		}
	}
}
