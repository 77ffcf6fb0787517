using UnityEngine;

public class DebugBtnStyle : MonoBehaviour {

	/// <summary>
	/// Reached through DebugMenuBase.getGUIStyle, which reads this from a clone of the prefab.
	/// </summary>
	public GUIStyle g_btnstyle; // This object automatically assigned by Inspector

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
