// Stand-in for the NGUI plug-in: TweenTransform moves its object from one transform's place to another's.
using UnityEngine;

/// <summary>
/// Tweens position, rotation and local scale from the transform from (or where the object stood at
/// the start) to the transform to.
/// </summary>
public class TweenTransform : UITweener
{
	public Transform from;
	public Transform to;

	private Vector3 m_StartPos;
	private Quaternion m_StartRot;
	private Vector3 m_StartScale;
	private bool m_HasStart;

	protected override void Sample(float factor)
	{
		if (to == null)
		{
			return;
		}
		Transform t = transform;
		if (from != null)
		{
			m_StartPos = from.position;
			m_StartRot = from.rotation;
			m_StartScale = from.localScale;
		}
		else if (!m_HasStart || factor <= 0f)
		{
			m_StartPos = t.position;
			m_StartRot = t.rotation;
			m_StartScale = t.localScale;
			m_HasStart = true;
		}
		t.position = m_StartPos + (to.position - m_StartPos) * factor;
		t.rotation = Quaternion.Slerp(m_StartRot, to.rotation, factor);
		t.localScale = m_StartScale + (to.localScale - m_StartScale) * factor;
	}
}
