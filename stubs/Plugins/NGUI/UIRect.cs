// Stand-in for the NGUI plug-in: UIRect holds its alpha and anchors; nothing is laid out or drawn.
using UnityEngine;

/// <summary>
/// Base of widgets and panels.
/// </summary>
public abstract class UIRect : MonoBehaviour
{
	/// <summary>
	/// One side's anchor: the share of the target's size where the side sits.
	/// </summary>
	[System.Serializable]
	public class AnchorPoint
	{
		public float relative;

		internal AnchorPoint(float relative)
		{
			this.relative = relative;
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
	/// Anchors left and bottom to the object's start, right and top to its end; as nothing is laid out,
	/// the object and the offsets are not kept.
	/// </summary>
	public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
	{
		leftAnchor.relative = 0f;
		bottomAnchor.relative = 0f;
		rightAnchor.relative = 1f;
		topAnchor.relative = 1f;
	}
}
