using UnityEngine;

/// <summary>
/// Start is empty, so this class adds no startup behaviour of its own.
/// </summary>
public class setwebview : SingletonMonoBehaviour<setwebview>
{
	WebViewObject webViewObject;
	// Use this for initialization
	void Start ( )
	{
	}

}
