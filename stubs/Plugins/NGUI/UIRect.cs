// Stand-in for the NGUI plug-in: UIRect holds its alpha and anchors; nothing is laid out or drawn.
using UnityEngine;

/// <summary>
/// Base of widgets and panels.
/// </summary>
public abstract class UIRect : MonoBehaviour
{
	/// <summary>
	/// One side's anchor: the target, the share of the target's size, and an offset in pixels.
	/// </summary>
	[System.Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;

		internal AnchorPoint(float relative)
		{
			this.relative = relative;
		}

		internal void Set(Transform target, float relative, int absolute)
		{
			this.target = target;
			this.relative = relative;
			this.absolute = absolute;
		}
	}

	public AnchorPoint leftAnchor = new AnchorPoint(0f);
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint(0f);
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	public GameObject cachedGameObject
	{
		get { return gameObject; }
	}

	public abstract float alpha { get; set; }

	/// <summary>
	/// Anchors the four sides to the object, left and bottom to its start, right and top to its end,
	/// each moved by its offset.
	/// </summary>
	public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
	{
		Transform t = (go != null) ? go.transform : null;
		leftAnchor.Set(t, 0f, left);
		bottomAnchor.Set(t, 0f, bottom);
		rightAnchor.Set(t, 1f, right);
		topAnchor.Set(t, 1f, top);
	}
}
