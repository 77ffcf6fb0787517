// Stand-in for the NGUI plug-in: UI2DSprite keeps its sprite; nothing is drawn.
using UnityEngine;

/// <summary>
/// A widget showing an engine Sprite.
/// </summary>
public class UI2DSprite : UIWidget
{
	private Sprite m_Sprite;

	public Sprite sprite2D
	{
		get { return m_Sprite; }
		set { m_Sprite = value; }
	}
}
