/*
 * Shows one of four terms pages in a web view popup. Awake adds a MenuWindow, registers with
 * MenuManager and adds a PopWebView bound to the View object. Start wires the close button and
 * runs OnOpen, which picks the title sprite for the page kind in GHData.Doc.UrlKindSelect and
 * loads the URL; it then ends button setup. Update waits until the window reaches the Stay state,
 * opens the web view once, and then calls AndroidEscape every frame.
 */
using UnityEngine;

public class WinWebView_L : MenuBase
{
    public GameObject View = null;
    
    private class PgData
    {
        public WebViewScene.URL_KIND kind;
        public string spname;
        public int spxsize;
        public PgData(WebViewScene.URL_KIND _kind, string _name, int _size)
        {
            kind = _kind;
            spname = _name;
            spxsize = _size;
        }
    }
    /// <summary>
    /// Each entry pairs a page kind with its title sprite name and the pixel width given to the
    /// title sprite.
    /// </summary>
    private PgData[] m_PgData = new PgData[]
    {
        new PgData(WebViewScene.URL_KIND.POLICY,         "terms_text_use",     160),
        new PgData(WebViewScene.URL_KIND.AOSCT,          "terms_text_trading", 469),
        new PgData(WebViewScene.URL_KIND.SETTLEMENT,     "terms_text_funds",   428),
        new PgData(WebViewScene.URL_KIND.AU_POLICY,      "terms_text_AU",      487),
    };

    public UISprite			m_Title = null;
    private PopWebView      m_WebView;

    bool isOpen = false;

    protected override void Awake()
    {
		m_MenuWindow = gameObject.AddComponent<MenuWindow>();
		SingletonMonoBehaviour<MenuManager>.Instance.Add(this);

        //全部こいつで開く事にしたっぽい
        m_WebView = gameObject.AddComponent<PopWebView>();
        m_WebView.scrollView = View;
    }

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
        m_WebView.scrollView = View;
        SetAllBtnEvent("close", null, true);
        OnOpen();

        // 初期化終了
        BtnInitEnd();
    }

    protected override void OnOpen()
    {
        // The loop does not stop at a match, so the last matching entry wins. With no match the
        // title keeps its previous sprite and width, and the URL is loaded either way.
        foreach (PgData pg in m_PgData)
        {
            if (pg.kind != GHData.Doc.UrlKindSelect())
            {
                continue;
            }
            m_Title.spriteName = pg.spname;
            m_Title.width = pg.spxsize;
        }
        m_WebView.URLLoad();
    }

    // Update is called once per frame
    void Update()
    {
        if (m_MenuWindow.State != MenuListView.WindowState.Stay)
        {
            return;
        }
        // isOpen limits OpenWebView to one call per opening; OnTapClose clears it, so the view
        // opens again the next time the window settles in Stay.
        if (!isOpen)
        {
            isOpen = true;
            m_WebView.OpenWebView();
        }
        AndroidEscape();
    }


    public override void OnTapClose()
    {
        isOpen = false;
        m_WebView.CloseWebView();
        base.OnTapClose();
    }
}
