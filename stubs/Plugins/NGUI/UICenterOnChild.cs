// Stand-in for the NGUI plug-in: UICenterOnChild springs the scroll view above it to centre a child.
using UnityEngine;

/// <summary>
/// Sits below a scroll view and brings a chosen child to the middle of its clip region.
/// </summary>
public class UICenterOnChild : MonoBehaviour
{
	private const float m_SpringStrength = 8f;

	/// <summary>
	/// Starts the scroll view's spring towards the position that puts the target in the middle,
	/// on the axes the scroll view can move.
	/// </summary>
	public void CenterOn(Transform target)
	{
		UIScrollView view = null;
		for (Transform t = transform; t != null && view == null; t = t.parent)
		{
			view = t.GetComponent<UIScrollView>();
		}
		if (view == null || target == null)
		{
			return;
		}
		UIPanel panel = view.GetComponent<UIPanel>();
		if (panel == null)
		{
			return;
		}
		bool horizontal;
		bool vertical;
		view.GetMovableAxes(panel, out horizontal, out vertical);
		Transform pt = panel.transform;
		Vector3 local = pt.InverseTransformPoint(target.position);
		Vector2 center = panel.ClipCenter;
		Vector3 pos = pt.localPosition;
		if (horizontal)
		{
			pos.x -= local.x - center.x;
		}
		if (vertical)
		{
			pos.y -= local.y - center.y;
		}
		SpringPanel spring = view.GetComponent<SpringPanel>();
		if (spring == null)
		{
			spring = view.gameObject.AddComponent<SpringPanel>();
		}
		spring.target = pos;
		spring.strength = m_SpringStrength;
		spring.enabled = true;
	}
}
