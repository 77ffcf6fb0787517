/*
 * Base MonoBehaviour whose Awake calls the virtual Init, so subclasses can set up their state
 * there.
 */
using UnityEngine;

public class MenuDataBase : MonoBehaviour
{
	private void Awake()
	{
		Init();
	}

	protected virtual void Init()
	{
	}
}
