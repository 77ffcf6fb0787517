// Stand-in for the NGUI plug-in: UISprite keeps its atlas and sprite name; nothing is drawn.
/// <summary>
/// A widget showing one sprite of an atlas.
/// </summary>
public class UISprite : UIWidget
{
	private UIAtlas m_Atlas;
	private string m_SpriteName;

	public UIAtlas atlas
	{
		get { return m_Atlas; }
		set { m_Atlas = value; }
	}

	public string spriteName
	{
		get { return m_SpriteName; }
		set { m_SpriteName = value; }
	}
}
