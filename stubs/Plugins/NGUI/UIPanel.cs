// Stand-in for the NGUI plug-in: UIPanel keeps its depth, alpha and clip values; nothing is drawn.
using UnityEngine;

/// <summary>
/// A group of widgets that may be clipped to a region.
/// </summary>
public class UIPanel : UIRect
{
	/// <summary>
	/// Clip region as set in the prefab: centre x, y and size z (width), w (height). A size of zero
	/// means no clipping.
	/// </summary>
	public Vector4 baseClipRegion = new Vector4(0f, 0f, 0f, 0f);

	private int m_Depth;
	private float m_Alpha = 1f;
	private Vector2 m_ClipOffset = Vector2.zero;
	private Texture2D m_ClipTexture;

	public int depth
	{
		get { return m_Depth; }
		set { m_Depth = value; }
	}

	public override float alpha
	{
		get { return m_Alpha; }
		set { m_Alpha = Mathf.Clamp01(value); }
	}

	/// <summary>
	/// Shift of the clip region; a scroll view moves it against its own position.
	/// </summary>
	public Vector2 clipOffset
	{
		get { return m_ClipOffset; }
		set { m_ClipOffset = value; }
	}

	public Texture2D clipTexture
	{
		get { return m_ClipTexture; }
		set { m_ClipTexture = value; }
	}

	/// <summary>
	/// The clip region's corners in world space: bottom left, top left, top right, bottom right.
	/// Without clipping the region is the screen's size.
	/// </summary>
	public Vector3[] worldCorners
	{
		get
		{
			Vector2 center = ClipCenter;
			Vector2 size = ClipSize;
			if (size.x <= 0f || size.y <= 0f)
			{
				size = new Vector2(Screen.width, Screen.height);
			}
			float x0 = center.x - size.x * 0.5f;
			float x1 = center.x + size.x * 0.5f;
			float y0 = center.y - size.y * 0.5f;
			float y1 = center.y + size.y * 0.5f;
			Transform t = transform;
			return new Vector3[] {
				t.TransformPoint(new Vector3(x0, y0, 0f)),
				t.TransformPoint(new Vector3(x0, y1, 0f)),
				t.TransformPoint(new Vector3(x1, y1, 0f)),
				t.TransformPoint(new Vector3(x1, y0, 0f)),
			};
		}
	}

	/// <summary>
	/// Centre of the clip region in the panel's own space.
	/// </summary>
	internal Vector2 ClipCenter
	{
		get { return new Vector2(baseClipRegion.x + m_ClipOffset.x, baseClipRegion.y + m_ClipOffset.y); }
	}

	internal Vector2 ClipSize
	{
		get { return new Vector2(baseClipRegion.z, baseClipRegion.w); }
	}

	/// <summary>
	/// Moves the panel by the offset while its clip region stays where it is.
	/// </summary>
	internal void MoveBy(Vector2 offset)
	{
		Transform t = transform;
		Vector3 pos = t.localPosition;
		t.localPosition = new Vector3(pos.x + offset.x, pos.y + offset.y, pos.z);
		m_ClipOffset = new Vector2(m_ClipOffset.x - offset.x, m_ClipOffset.y - offset.y);
	}
}
