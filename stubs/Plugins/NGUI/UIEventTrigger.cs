// Stand-in for the NGUI plug-in: UIEventTrigger runs its lists on the press and click messages.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs onPress when the object is pressed and onClick when it is clicked. A disabled button on the
/// same object takes no touch, so nothing runs then.
/// </summary>
public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onClick = new List<EventDelegate>();

	private bool IsTouchable()
	{
		UIButton button = GetComponent<UIButton>();
		return button == null || button.isEnabled;
	}

	/// <summary>
	/// Message sent when a touch goes down (true) or up (false) on the object.
	/// </summary>
	private void OnPress(bool isPressed)
	{
		if (isPressed && IsTouchable())
		{
			EventDelegate.Execute(onPress);
		}
	}

	/// <summary>
	/// Message sent when the object is clicked.
	/// </summary>
	private void OnClick()
	{
		if (IsTouchable())
		{
			EventDelegate.Execute(onClick);
		}
	}
}
