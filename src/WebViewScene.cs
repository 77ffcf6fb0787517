/*
 * Owns one native web view. Start builds a URL table indexed by URL_KIND, creates a hidden
 * WebViewObject with zero margins, and registers a message callback that sends links to the
 * external browser. Callers then choose a page with LoadUrl and place and show it with SetMargins
 * and SetVisibility, all of which need Start to have run first.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// WebViewシーンクラス
/// WebViewの表示部分
/// </summary>
public class WebViewScene : MonoBehaviour
{
    public WebViewObject webViewObject;
    public string webUrl = string.Empty;

    /// <summary>
    /// List positions match URL_KIND values because Start inserts the entries in enum order
    /// starting at 0.
    /// </summary>
    public List<string> m_urlList = null;

    //-------------------
    // URLリスト
    //-------------------
    public enum URL_KIND
    {
        /// <summary>
        /// These values are list positions, so a new kind needs its entry inserted at the matching
        /// place in Start, or LoadUrl returns another page.
        /// </summary>
        POLICY = 0,//プライバシーポリシー
        AOSCT,//特定商取引に関する表記
        SETTLEMENT,//決済代行サービスについて
        NOTICE,//運営会社のHPから飛ぶお知らせ一覧
        HELP,//ヘルプ
        EVENT,//運営会社のHPから飛ぶお知らせ詳細（指定ページ)
        EVENT_LIST,
        AU_POLICY,//auスマートパスプレミアムデータ送信許可申請にかかる言及
    };

    // Use this for initialization
    void Start()
    {
        m_urlList = new List<string>();
        string noticeAgree_url = NetWorkURL.GetURLNoticeAgreement();
        string notice_url = NetWorkURL.GetURLNotice();
        string noticeInfo_info = NetWorkURL.GetURLNoticeInfo();

        // Insert at an index equal to the current count behaves like Add, so each Insert must
        // follow the previous one in enum order; an index past the end throws
        // ArgumentOutOfRangeException.
        m_urlList.Insert((int)URL_KIND.POLICY, noticeAgree_url + "policy.html");
        m_urlList.Insert((int)URL_KIND.AOSCT, noticeAgree_url + "aosct.html");
        m_urlList.Insert((int)URL_KIND.SETTLEMENT, noticeAgree_url + "settlement.html");
        m_urlList.Insert((int)URL_KIND.NOTICE, noticeInfo_info + "INFO.html");
        //ヘルプ
        m_urlList.Insert((int)URL_KIND.HELP, notice_url + "help/help_index.html");
        //お知らせ一覧
        m_urlList.Insert((int)URL_KIND.EVENT, notice_url);

        //イベント（ドロイド）番号
        m_urlList.Insert((int)URL_KIND.EVENT_LIST, notice_url + "api/login_notice.php");

        //auスマートパスプレミアム
        m_urlList.Insert((int)URL_KIND.AU_POLICY, NetWorkURL.GetURLAuSmartPassPolicy());

        // The web view lives on a new GameObject of its own, not on this component's object.
        webViewObject = new GameObject("WebViewObject").AddComponent<WebViewObject>();

        webViewObject.Init(
            (msg) =>
            {
                DebugCommon.Log(msg);
                //ブラウザを開く
                if (msg.Contains("http"))
                {
                    // Messages from the page that contain "http" have the "unity:" prefix removed
                    // and open outside the app; others, such as the 'clicked' message sent by the
                    // injected script, are only logged.
                    msg = msg.Replace("unity:", string.Empty);
                    Application.OpenURL(msg);
                }
            });

        // The view starts hidden with no margins, so nothing shows until a caller sets margins and
        // calls SetVisibility(true).
        webViewObject.SetMargins(0, 0, 0, 0);
        webViewObject.SetVisibility(false);

        // alert dialog close event
        webViewObject.EvaluateJS("window.addEventListener('load', function() {   window.addEventListener('click', function() {       Unity.call('clicked');   }, false);}, false);");
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// URLを変更しなおす
    /// </summary>
    /// <param name="urlKind"></param>
    public void LoadUrl(URL_KIND urlKind)
    {
        // For EVENT the table holds only the base address, and this branch replaces it with that
        // base plus the path from GHData.Doc.EventUrlSelect at load time.
        webUrl = m_urlList[(int)urlKind];
        if (urlKind == URL_KIND.EVENT)
        {
            webUrl = NetWorkURL.GetURLNotice() + GHData.Doc.EventUrlSelect();
        }

        webViewObject.LoadURL(webUrl);
        DebugCommon.Log("URL(Change):" + webUrl);
    }

    /// <summary>
    /// URLを変更しなおす
    /// </summary>
    /// <param name="url"></param>
    public void LoadUrl(string url)
    {
        // Skips the table and loads the address exactly as given.
        webUrl = url;
        webViewObject.LoadURL(webUrl);
        DebugCommon.Log("URL(ChangeDirect):" + webUrl);
    }

    /// <summary>
    /// WebViewの表示範囲の指定（指定UIから余白を作っていく感じ）
    /// </summary>
    /// <param name="_left"></param>
    /// <param name="_top"></param>
    /// <param name="_right"></param>
    /// <param name="_bottom"></param>
    public void SetMargins(int _left, int _top, int _right, int _bottom)
    {
        // Values are pixel distances from each screen edge, such as the left, top, right and
        // bottom fields from WebViewMargin.GetMargin.
        webViewObject.SetMargins(_left, _top, _right, _bottom);
    }

    /// <summary>
    /// WebViewを表示するか
    /// </summary>
    /// <param name="_sw"></param>
    public void SetVisibility(bool _sw)
    {
        webViewObject.SetVisibility(_sw);
    }
}
