// Stand-in for the NGUI plug-in: UIProgressBar keeps its value between 0 and 1; nothing is drawn.
using UnityEngine;

/// <summary>
/// A bar filled to a share of its length.
/// </summary>
public class UIProgressBar : MonoBehaviour
{
	private float m_Value = 1f;

	/// <summary>
	/// The filled share, held between 0 and 1.
	/// </summary>
	public float value
	{
		get { return m_Value; }
		set { m_Value = Mathf.Clamp01(value); }
	}
}
