// Stand-in for the web view plug-in: no page is shown; the URL it loads, its margins and its visibility are logged.
using System;
using UnityEngine;

/// <summary>
/// No page ever runs, so the callback given to Init is never called.
/// </summary>
public class WebViewObject : MonoBehaviour
{
	public void Init(Action<string> callback)
	{
	}

	public void LoadURL(string url)
	{
		Debug.Log("WebViewObject LoadURL " + url);
	}

	public void EvaluateJS(string js)
	{
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
		Debug.Log("WebViewObject SetMargins " + left + "," + top + "," + right + "," + bottom);
	}

	public void SetVisibility(bool visibility)
	{
		Debug.Log("WebViewObject SetVisibility " + visibility);
	}
}
