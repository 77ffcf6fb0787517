// Stand-in for the NGUI plug-in: UIWidget keeps its colour, size and pivot; nothing is drawn.
using UnityEngine;

/// <summary>
/// A rectangle on a panel: sprites and labels.
/// </summary>
public class UIWidget : UIRect
{
	/// <summary>
	/// The point of the rectangle that sits on the transform's position.
	/// </summary>
	public enum Pivot
	{
		Center,
		Top,
		Bottom,
	}

	private Color m_Color = Color.white;
	private int m_Width = 100;
	private int m_Height = 100;
	private Pivot m_Pivot = Pivot.Center;

	public Color color
	{
		get { return m_Color; }
		set { m_Color = value; }
	}

	public override float alpha
	{
		get { return m_Color.a; }
		set { m_Color.a = value; }
	}

	public int width
	{
		get { return m_Width; }
		set { m_Width = value; }
	}

	public int height
	{
		get { return m_Height; }
		set { m_Height = value; }
	}

	public Pivot pivot
	{
		get { return m_Pivot; }
		set { m_Pivot = value; }
	}

	/// <summary>
	/// The rectangle's lower left and upper right corners around the transform's position.
	/// </summary>
	internal void GetLocalRect(out Vector2 min, out Vector2 max)
	{
		float x0 = -m_Width * 0.5f;
		float y0 = -m_Height * 0.5f;
		if (m_Pivot == Pivot.Top)
		{
			y0 = -m_Height;
		}
		else if (m_Pivot == Pivot.Bottom)
		{
			y0 = 0f;
		}
		min = new Vector2(x0, y0);
		max = new Vector2(x0 + m_Width, y0 + m_Height);
	}
}
