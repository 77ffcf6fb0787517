/*
 * Menu window that shows a web page in the PopWebView added on Awake, choosing the page from the
 * URL kind stored in GHData.Doc. Each time the object is enabled the view is closed, then reopened
 * once the menu window reaches the Stay state. Closing the window, starting an event or confirming
 * the official-site link close it again. On the event page the Start button works only when the
 * event for the checked area and level is playable.
 */
using UnityEngine;
using System.Collections;

public class WinWebView_S : MenuBase
{
	/// <summary>
	/// The values double as page indices passed to SetActive in OnOpen.
	/// </summary>
	public enum PAGE_NO
	{
		OSHIRASE = 0,
		EVENT,
		EVENT_LIST
	}

    public EventDelegate.Callback OpenEvent = null;

    public GameObject View = null;

	public UISprite	  m_Base = null;
	private PopWebView m_WebView	= null;
	private bool		IsPlayable		= false;
	private bool	  isOpen;

	private GameObject m_BtnOfficial = null;

	private int	  m_PgNo = 0;

	// -------------------------------------
	protected override void Awake()
	{
		base.Awake();

		m_PgNo = 0;

		// ウェブビュー
		m_WebView = gameObject.AddComponent<PopWebView>();
	}

	// -------------------------------------
	protected override void Start()
	{
		base.Start();

		// scrollView is set and the official button is looked up before OnOpen, which loads the
		// URL and activates that button.
		m_WebView.scrollView = View;

		SetBtnLink("BtnOfficial", new EventDelegate.Callback(OnTapOfficial));
		SetBtnLink("BtnStart", new EventDelegate.Callback(OnTapStart), new ButtonBase.valid(ValStart));

		m_BtnOfficial = GetButton("BtnOfficial").gameObject;

		OnOpen();

		BtnInitEnd();
	}

	// -------------------------------------
	protected override void OnOpen()
	{
		m_PgNo = 0;

		WebViewScene.URL_KIND gkss = GHData.Doc.UrlKindSelect();
		switch( gkss ) {
			// Any other URL kind keeps page 0.
			case WebViewScene.URL_KIND.EVENT:			{ m_PgNo = (int)PAGE_NO.EVENT;			}break;
			case WebViewScene.URL_KIND.EVENT_LIST:		{ m_PgNo = (int)PAGE_NO.EVENT_LIST;		}break;
		}
		SetActive(m_PgNo, true);
		m_WebView.URLLoad();

		if( m_BtnOfficial != null ) { m_BtnOfficial.SetActive(true); }

		IsPlayable = false;
		if( m_PgNo == (int)PAGE_NO.EVENT ) {
			int wid = StringConvert.GetSym2Int(GHData.Doc.CheckAreaSelect(), "area_");
			// eventType is true when IsEventType() returns 0. Together with the area number and
			// the selected level, it picks the event whose Playable flag gates Start.
			bool eventType = GHData.Doc.IsEventType().Equals(0);
			// メニューデータ
			MenuDataEvent MenuD_Event = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataEvent>();
			MenuDataEvent.Event EventD	= MenuD_Event.FindData_Lv(wid, GHData.Doc.AreaLevelSelect(), eventType);
			IsPlayable = EventD.Playable;
        }
    }

	// -------------------------------------
	private void OnEnable()
	{
		isOpen = false;
		m_WebView.CloseWebView();

		StartCoroutine("WebViewOpen");
	}

	// -------------------------------------
	private void Update()
	{
		AndroidEscape();
	}

	// -------------------------------------
	private IEnumerator WebViewOpen()
	{
		// The web view opens only after the window reaches Stay; isOpen keeps it from opening
		// twice.
		do
		{
			yield return 0;
		}while( m_MenuWindow.State != MenuListView.WindowState.Stay );
		
		if( isOpen == false ) {
			isOpen = true;

			m_WebView.OpenWebView();
		}
    }

    // -------------------------------------
    public override void OnTapClose()
	{
		if( m_PgNo == (int)PAGE_NO.EVENT ) {
			GHData.Doc.CheckAreaReset();
		}

        // Stopping the coroutine keeps a pending WebViewOpen from reopening the view after close.
        StopCoroutine("WebViewOpen");
		isOpen = false;
		m_WebView.CloseWebView();

		base.OnTapClose();
	}

	// -------------------------------------- オフィシャルサイトへ
	public void OnTapOfficial()
	{
		// AU対応
		if( AppData.Doc.IsAuMarket() ) {
			StartCoroutine("ConfOfficial");
			return;
		}

		Application.OpenURL(NetWorkURL.GetURLOfficialSite());
	}

	// -------------------------------------
	private IEnumerator ConfOfficial()
	{
		// The web view is hidden while the yes/no popup is up and reopened whatever the answer;
		// only a yes opens the site.
		m_WebView.CloseWebView();

		SingletonMonoBehaviour<SysPopManager>.Instance.ShowBtnYN(TextUtility.ID.OPEN_OFFICIALSITE_YN, string.Empty);
		while( SingletonMonoBehaviour<SysPopManager>.Instance.IsShow() )
		{
			yield return 0;
		}

		m_WebView.OpenWebView();

		if( SingletonMonoBehaviour<SysPopManager>.Instance.GetResult() != SysPop.RESULT.BTN_YES ) {
			yield break;
		}

		Application.OpenURL(NetWorkURL.GetURLOfficialSite());
	}

	// イベントへ
	public void OnTapStart()
	{
		isOpen = false;
		m_WebView.CloseWebView();
        m_MenuWindow.CloseMenu();
		
        GHData.Doc.AreaSet(GHData.Doc.CheckAreaSelect());
		GHData.Doc.IsEventSet();

		if( OpenEvent != null ) {
			OpenEvent();
		}
    }

	// イベント開始判別
	public bool ValStart()
	{
        return (IsPlayable == true);
	}
}
