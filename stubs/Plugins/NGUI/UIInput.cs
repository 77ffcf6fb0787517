// Stand-in for the NGUI plug-in: UIInput keeps the text typed or set; no keyboard is shown.
using UnityEngine;

/// <summary>
/// A text field.
/// </summary>
public class UIInput : MonoBehaviour
{
	private string m_Value = "";

	/// <summary>
	/// The text; null is kept as an empty string.
	/// </summary>
	public string value
	{
		get { return m_Value; }
		set { m_Value = value ?? ""; }
	}
}
