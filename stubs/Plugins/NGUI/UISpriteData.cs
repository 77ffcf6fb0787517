// Stand-in for the NGUI plug-in: UISpriteData is one sprite's name and rectangle in its atlas.
/// <summary>
/// A sprite's place in the atlas texture, in pixels.
/// </summary>
[System.Serializable]
public class UISpriteData
{
	public string name = "";
	public int x;
	public int y;
	public int width;
	public int height;
}
