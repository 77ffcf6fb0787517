// Stand-in for the NGUI plug-in: UIEventTrigger keeps the press and click lists the scripts fill; nothing is pressed or clicked.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onClick = new List<EventDelegate>();
}
