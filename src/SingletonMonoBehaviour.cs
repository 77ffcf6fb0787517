using UnityEngine;
using System;

/// <summary>
/// シングルトン基底クラス
/// Instance is the live object of type T, found on first use; null when there is none.
/// A second copy sees that it is not Instance and removes itself (see SceneManager.Awake).
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T m_Instance;

	public static T Instance
	{
		get
		{
			if( m_Instance == null )
			{
				m_Instance = (T)FindObjectOfType( typeof( T ) );
			}
			return m_Instance;
		}
	}
}
