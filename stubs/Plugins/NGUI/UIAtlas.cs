// Stand-in for the NGUI plug-in: UIAtlas keeps its material and the list of its sprites.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A texture holding many sprites, each named with its rectangle.
/// </summary>
public class UIAtlas : MonoBehaviour
{
	/// <summary>
	/// The sprites of the atlas, as the prefab lists them.
	/// </summary>
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	private Material m_Material;

	public Material spriteMaterial
	{
		get { return m_Material; }
		set { m_Material = value; }
	}

	/// <summary>
	/// The material's texture.
	/// </summary>
	public Texture texture
	{
		get { return (m_Material != null) ? m_Material.mainTexture : null; }
	}

	/// <summary>
	/// The sprite of that name, or null.
	/// </summary>
	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return null;
		}
		foreach (UISpriteData sp in spriteList)
		{
			if (sp != null && sp.name == name)
			{
				return sp;
			}
		}
		return null;
	}
}
