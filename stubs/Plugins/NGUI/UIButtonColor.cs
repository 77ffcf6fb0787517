// Stand-in for the NGUI plug-in: UIButtonColor keeps the colours of a button's states.
using UnityEngine;

/// <summary>
/// Colours a button shows when normal, hovered, pressed and disabled.
/// </summary>
public class UIButtonColor : MonoBehaviour
{
	public Color defaultColor = Color.white;
	public Color hover = Color.white;
	public Color pressed = Color.white;
	public Color disabledColor = Color.gray;
}
