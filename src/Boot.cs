/*
 * Loads the InitSetting scene as soon as this component starts.
 */
using UnityEngine;

public class Boot : MonoBehaviour
{
	void Start()
	{
		Application.LoadLevel("InitSetting");
	}
}
