/*
 * Keeps one FrontManager alive across scene loads; a duplicate destroys only its own component.
 */
using UnityEngine;

public class FrontManager : SingletonMonoBehaviour<FrontManager>
{
	void Awake ()
	{
		if( this != SingletonMonoBehaviour<FrontManager>.Instance ){
			Destroy(this);
			return;
		}
		DontDestroyOnLoad(this.gameObject);
	}
}
