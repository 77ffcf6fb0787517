/// <summary>
/// Texture object numbers for CharaBodyBase.GetTexObj, in the order the body fills its list: the
/// body (Hips) first, then the tops and the bottoms (CharaBodyBase.CreateBody, CharaBodyPlayer).
/// </summary>
public class TEXOBJNO
{
	public const int MAIN	= 0;		// Hips
	public const int ON		= 1;		// Tops
	public const int OFF	= 2;		// Bottoms
}
