// Stand-in for the NGUI plug-in: UIButton keeps its onClick list, its enabled state and its sprites; nothing is drawn or clicked.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A button. A disabled button shows its disabled sprite.
/// </summary>
public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	private bool m_IsEnabled = true;
	private string m_NormalSprite;
	private string m_DisabledSprite;

	/// <summary>
	/// Whether the button takes clicks; false also while the component is disabled.
	/// </summary>
	public bool isEnabled
	{
		get { return enabled && m_IsEnabled; }
		set
		{
			m_IsEnabled = value;
			ShowSprite();
		}
	}

	/// <summary>
	/// Sprite shown while enabled; until set it is the sprite's own.
	/// </summary>
	public string normalSprite
	{
		get
		{
			if (m_NormalSprite == null)
			{
				UISprite sprite = GetComponent<UISprite>();
				if (sprite != null)
				{
					m_NormalSprite = sprite.spriteName;
				}
			}
			return m_NormalSprite;
		}
		set
		{
			m_NormalSprite = value;
			ShowSprite();
		}
	}

	/// <summary>
	/// Sprite shown while disabled; when empty the normal sprite stays.
	/// </summary>
	public string disabledSprite
	{
		get { return m_DisabledSprite; }
		set
		{
			m_DisabledSprite = value;
			ShowSprite();
		}
	}

	/// <summary>
	/// Puts the sprite name for the current state on the sprite of this object.
	/// </summary>
	private void ShowSprite()
	{
		UISprite sprite = GetComponent<UISprite>();
		if (sprite == null)
		{
			return;
		}
		if (!m_IsEnabled && !string.IsNullOrEmpty(m_DisabledSprite))
		{
			sprite.spriteName = m_DisabledSprite;
		}
		else if (m_NormalSprite != null)
		{
			sprite.spriteName = m_NormalSprite;
		}
	}
}
