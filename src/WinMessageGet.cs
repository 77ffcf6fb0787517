/*
 * Confirms that a collection item present from a mail was received and offers sharing on Facebook,
 * Twitter or LINE. OnOpen looks up the selected mail and derives the collection item id, its
 * series and name. It also takes the sender's name from the first line of the mail text, and the
 * share coroutine builds its description and picture from these. The Facebook button is hidden
 * unless login and link are both active, and closing clears the selected message.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using static GHData;

/// <summary>
/// メール受取確認クラス
/// </summary>
public class WinMessageGet : MenuBase
{
    /// <summary>
    /// First UIGrid among the children, inactive ones included; it stays null when none exists, and
    /// OnOpen repositions it.
    /// </summary>
    private UIGrid Grid;
	
    private int         m_Id;
    private UISprite    m_SprItem;
    private FacebookShare fbs;
	private LineShare lines;
	private TwitterShare twis;	

    /// <summary>
    /// Reset on each OnOpen and passed to the share description.
    /// </summary>
    private string i_name;
    private string f_name;

    private string m_CSID;
    private string m_CIID;

    /// <summary>
    /// 初期化
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        // ページ初期化 m_GridList とはまったく別
        UIGrid[] grids = gameObject.GetComponentsInChildren<UIGrid>(true);
        if (grids.Length > 0)
        {
            Grid = grids[0];
        }

        //アイテム表示SPRITE
        m_SprItem = FindAny<UISprite>("base/SprItem");
    }
    
    protected override void Start()
    {
        //初期化ここから
        base.Start();
        
        SetSyspopCheck();

        SetBtnLink("BtnFB", OnTapFB);
        SetBtnLink("BtnTwi", OnTapTwitter);
        SetBtnLink("BtnLine", OnTapLine);

        // Hidden when either the Facebook login or the app's link is missing.
        if (!SingletonMonoBehaviour<FacebookManager>.Instance.isLogin() || !AppData.Doc.IsFbLink())
        {
            FBActiveSet();
        }

        OnOpen();
    }

    protected override void OnOpen()
    {
        m_Id = 0;

        i_name = string.Empty;
        f_name = string.Empty;

        MenuDataMessage.Message mesItem = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataMessage>().FindData(Doc.MessageSelect());
        // The mail's item id is used as the collection number; e.g. 12 gives "CI_012".
        m_Id = mesItem.ItemID;

        m_CIID = "CI_" + string.Format("{0:000}", m_Id);
        TsvRecCollectionItem cItem = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblCollectionItem, TsvRecCollectionItem>(false).Find(m_CIID);
        m_CSID = cItem.CollectionSeriesID;
		// Line breaks are stripped only for the share text; LblName still shows the name with its
		// breaks.
		i_name = cItem.Name.Replace("\n",string.Empty);

        // The sender line is the text before the first newline; indx must be above 0, so an empty
        // first line or no newline leaves mesFriend and f_name empty.
        int indx = mesItem.Info.IndexOf("\n");
        string mesFriend = string.Empty;
        if (indx > 0)
        {
            mesFriend = mesItem.Info.Remove(indx);
        }
        if (!mesFriend.Equals(string.Empty))
        {
            // f_name keeps the text before the last occurrence of the fixed suffix.
            f_name = mesFriend.Remove(mesFriend.LastIndexOf("さんから"));
        }

        SetLabelText("LblName", cItem.Name);
		SetLabelText("LblInfo", mesFriend + "\nプレゼントを受け取りました!");
		
        m_SprItem.spriteName = GHData.Doc.CollectionSpriteName(m_Id);

        // Checked again on each open, since login or link may have changed.
        if (!SingletonMonoBehaviour<FacebookManager>.Instance.isLogin() || !AppData.Doc.IsFbLink())
        {
            FBActiveSet();
        }

        Grid.Reposition();
    }

    /// <summary>
    /// 更新
    /// </summary>
    private void Update()
    {
        AndroidEscape();
    }

	/// <summary>
	/// 閉じるボタン処理
	/// </summary>
	public override void OnTapClose()
	{
		//メールで開いたフラグを落とす
		GHData.Doc.MessageSet("0");		// m_MessageID == no props

		base.OnTapClose();
	}

    /// <summary>
    /// フェイスボタンアクティブ
    /// </summary>
    private void FBActiveSet()
    {
        // Hides only the first button named BtnFB and stops there.
        foreach (ButtonBase bbs in m_ButtonList) { if (bbs.name.Equals("BtnFB")) {bbs.SetActive(false); return;}}
    }

    /// <summary>
    /// フェイスボタンシェア
    /// </summary>
    public void OnTapFB()
    {
        // SharePlay is paired with ShareEnd in ShareCheck on both success and failure.
        GHData.Doc.SharePlay();
		// Share components are added on first use and reused afterwards; the Twitter and LINE
		// handlers follow the same steps.
		if (fbs == null)
		{
			fbs = gameObject.AddComponent<FacebookShare>();
		}
		// The KPI and the collection share event with series and item ids are sent before the
		// share is attempted.
		AppData.Doc.IncKpi(AppData.KPI.TYPE.ShareFB);
		SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventCollection(TapjoyManager.EventKind.COLLECTION_PRESENTSHARE_FB, m_CSID, m_CIID);
        StartCoroutine("ShareCheck", fbs);
    }

    /// <summary>
    /// ツイッターボタンシェア
    /// </summary>
    public void OnTapTwitter()
    {
        GHData.Doc.SharePlay();
		if (twis == null)
		{
			twis = gameObject.AddComponent<TwitterShare>();
		}
		AppData.Doc.IncKpi(AppData.KPI.TYPE.ShareTW);
		SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventCollection(TapjoyManager.EventKind.COLLECTION_PRESENTSHARE_TWITTER, m_CSID, m_CIID);
        StartCoroutine("ShareCheck", twis);
    }

    /// <summary>
    /// ラインボタンシェア
    /// </summary>
    public void OnTapLine()
    {
        GHData.Doc.SharePlay();
		if (lines == null)
		{
			lines = gameObject.AddComponent<LineShare>();
		}
		AppData.Doc.IncKpi(AppData.KPI.TYPE.ShareLine);
		SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventCollection(TapjoyManager.EventKind.COLLECTION_PRESENTSHARE_LINE, m_CSID, m_CIID);
        StartCoroutine("ShareCheck", lines);
    }

    /// <summary>
    /// シェアチェック処理
    /// </summary>
    private System.Collections.IEnumerator ShareCheck(ShareBase mshare)
    {
        string desc = mshare.GetShareDescription(ShareBase.Category.COLLECTION, f_name, i_name);
        string _url = mshare.GetSharePictureURL(ShareBase.Category.COLLECTION, m_Id);

        // On failure ShareEnd runs at once; on success it runs one frame later.
        if (mshare.Share(mshare.GetShareCaption(), desc, _url))
        {
            DebugCommon.Log("share success");
        }
        else
        {
            DebugCommon.Log("share failed");
            GHData.Doc.ShareEnd();
            yield break;
        }
        yield return 0;
        GHData.Doc.ShareEnd();
    }
}
