/*
 * Drives a shared WebViewScene from a popup: at start it fits the web view margins to scrollView,
 * loads the URL chosen by GHData.Doc.UrlKindSelect and hides the view. OpenWebView and
 * CloseWebView switch visibility, guarded by isOpen so repeated calls do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopWebView : MonoBehaviour {
	public GameObject scrollView;
	public List<string> urlList;

	private WebViewObject webViewObject;
	private WebViewScene webViewScene;
	private bool isOpen;

	// Use this for initialization
	void Start () {
		// The scene object is found by the name WebViewScene; URLLoad repeats this lookup so it
		// also works if called before Start.
		if(webViewScene == null) {
			webViewScene = GameObject.Find ("WebViewScene").GetComponent<WebViewScene>();
		}
		ReSetMarigin();
		webViewScene.LoadUrl(GHData.Doc.UrlKindSelect());
		webViewScene.SetVisibility(false);
		isOpen = false;
	}
	
	/// <summary>
	/// マージンをPOPの大きさに再設定
	/// </summary>
	private void ReSetMarigin() {
		int left = WebViewMargin.GetMargin(scrollView).left;
		int top = WebViewMargin.GetMargin(scrollView).top;
		int right = WebViewMargin.GetMargin(scrollView).right;
		int bottom = WebViewMargin.GetMargin(scrollView).bottom;
		webViewScene.SetMargins(left,top,right,bottom);
	}

	/// <summary>
	/// URLを開く
	/// </summary>
	public void URLLoad() {
		if(webViewScene == null) {
			webViewScene = GameObject.Find ("WebViewScene").GetComponent<WebViewScene>();
		}
		webViewScene.LoadUrl(GHData.Doc.UrlKindSelect());
	}
	
	public void OpenWebView() {
		if(isOpen) {
			return;
		}
		isOpen = true;
		// Margins are read again from scrollView on every open, not only at start.
		ReSetMarigin();
		webViewScene.SetVisibility(true);
	}

	public void CloseWebView() {
		if(!isOpen) {
			return;
		}
		isOpen = false;
		webViewScene.SetVisibility(false);
	}

	private WebViewScene.URL_KIND GetUrlKind(string url) {
		// Checked in order by substring; the first match wins and any other URL is NOTICE.
		if(url.Contains("policy.html")) {
			return WebViewScene.URL_KIND.POLICY;
		}
		if(url.Contains("aosct.html")) {
			return WebViewScene.URL_KIND.AOSCT;
		}
		if(url.Contains("settlement.html")) {
			return WebViewScene.URL_KIND.SETTLEMENT;
		}
		if(url.Contains("help_index.html")) {
			return WebViewScene.URL_KIND.HELP;
		}
		return WebViewScene.URL_KIND.NOTICE;
	}
}
