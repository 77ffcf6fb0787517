// Stand-in for the NGUI plug-in: UILabel keeps its text; nothing is drawn.
using UnityEngine;

/// <summary>
/// A widget showing text.
/// </summary>
public class UILabel : UIWidget
{
	private string m_Text = "";
	private Color m_EffectColor = Color.black;
	private int m_SpacingY;

	/// <summary>
	/// The text; null is kept as an empty string.
	/// </summary>
	public string text
	{
		get { return m_Text; }
		set { m_Text = value ?? ""; }
	}

	/// <summary>
	/// Colour of the shadow or outline.
	/// </summary>
	public Color effectColor
	{
		get { return m_EffectColor; }
		set { m_EffectColor = value; }
	}

	/// <summary>
	/// Extra pixels between lines.
	/// </summary>
	public int spacingY
	{
		get { return m_SpacingY; }
		set { m_SpacingY = value; }
	}
}
