// Stand-in for the NGUI plug-in: UIScrollView moves its panel over the content; no drag input is read.
using UnityEngine;

/// <summary>
/// Scrolls the widgets below it through the clip region of the panel on the same object. An axis
/// scrolls only when the content is longer than the clip region on it.
/// </summary>
public class UIScrollView : MonoBehaviour
{
	/// <summary>
	/// Moves the content to a share of its scroll range: x 0 shows its left edge, 1 its right edge;
	/// y 0 shows its top, 1 its bottom. There are no scroll bars to update.
	/// </summary>
	public void SetDragAmount(float x, float y, bool updateScrollbars = false)
	{
		UIPanel panel = GetComponent<UIPanel>();
		Vector2 min;
		Vector2 max;
		if (panel == null || !GetContentBounds(panel, out min, out max))
		{
			return;
		}
		SpringPanel spring = GetComponent<SpringPanel>();
		if (spring != null)
		{
			spring.enabled = false;
		}
		Vector2 center = panel.ClipCenter;
		Vector2 half = panel.ClipSize * 0.5f;
		Vector2 offset = Vector2.zero;
		if (CanMove(min.x, max.x, panel.ClipSize.x))
		{
			float from = min.x + half.x;
			float to = max.x - half.x;
			offset.x = (from + (to - from) * x) - center.x;
		}
		if (CanMove(min.y, max.y, panel.ClipSize.y))
		{
			float from = max.y - half.y;
			float to = min.y + half.y;
			offset.y = (from + (to - from) * y) - center.y;
		}
		panel.MoveBy(-offset);
	}

	/// <summary>
	/// The axes on which the content is longer than the clip region.
	/// </summary>
	internal void GetMovableAxes(UIPanel panel, out bool horizontal, out bool vertical)
	{
		horizontal = false;
		vertical = false;
		Vector2 min;
		Vector2 max;
		if (panel == null || !GetContentBounds(panel, out min, out max))
		{
			return;
		}
		horizontal = CanMove(min.x, max.x, panel.ClipSize.x);
		vertical = CanMove(min.y, max.y, panel.ClipSize.y);
	}

	private static bool CanMove(float min, float max, float clipSize)
	{
		return clipSize > 0f && max - min > clipSize;
	}

	/// <summary>
	/// The rectangle around the active widgets below this object, in the panel's space.
	/// </summary>
	private bool GetContentBounds(UIPanel panel, out Vector2 min, out Vector2 max)
	{
		min = Vector2.zero;
		max = Vector2.zero;
		bool found = false;
		Transform pt = panel.transform;
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
		{
			if (!w.enabled)
			{
				continue;
			}
			Vector2 rmin;
			Vector2 rmax;
			w.GetLocalRect(out rmin, out rmax);
			Transform wt = w.transform;
			Vector3 a = pt.InverseTransformPoint(wt.TransformPoint(new Vector3(rmin.x, rmin.y, 0f)));
			Vector3 b = pt.InverseTransformPoint(wt.TransformPoint(new Vector3(rmax.x, rmax.y, 0f)));
			float x0 = Mathf.Min(a.x, b.x);
			float x1 = Mathf.Max(a.x, b.x);
			float y0 = Mathf.Min(a.y, b.y);
			float y1 = Mathf.Max(a.y, b.y);
			if (!found)
			{
				min = new Vector2(x0, y0);
				max = new Vector2(x1, y1);
				found = true;
			}
			else
			{
				min = new Vector2(Mathf.Min(min.x, x0), Mathf.Min(min.y, y0));
				max = new Vector2(Mathf.Max(max.x, x1), Mathf.Max(max.y, y1));
			}
		}
		return found;
	}
}
