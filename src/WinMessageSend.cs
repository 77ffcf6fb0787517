/*
 * Shows a friend message that asks for a collection item, or a separate page for NORIKAE messages.
 * OnOpen chooses the page and fills the item name, the remaining present count and the owned
 * count. OnTapPresent checks stock, records the collection item, makes sure the friend exists in
 * friend data with its check flag set, then calls WinOpenFriendList. Presents are limited to 10,
 * counted by CollectionPresent.
 */
using UnityEngine;

/// <summary>
/// プレゼント送信クラス
/// </summary>
public class WinMessageSend : MenuBase
{	
    /// <summary>
    /// These callbacks must be assigned by the owner; CommCoop and CommDeleteClose are also linked
    /// directly to their buttons in Start.
    /// </summary>
    public EventDelegate.Callback WinOpenFriendList;
    public EventDelegate.Callback CommCoop;
    public EventDelegate.Callback CommDeleteClose;

    private UISprite    m_SprItem;
    private GameObject  m_LblNum;
    
    private string m_MessageID;
    private string m_FriendID;

    /// <summary>
    /// Used as the index of the page made active in OnOpen.
    /// </summary>
    private int     m_PgNo = 0;	// ページ番号 0:通常 1:テスト

    /// <summary>
    /// 初期化
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        // ページ初期化 m_GridList とはまったく別
        m_PgNo = 0;	// リセット

        m_FriendID = string.Empty;

        //アイテム表示SPRITE
        m_SprItem = FindAny<UISprite>("SprItem", m_ActiveList[0]);
    }
    
    protected override void Start()
    {
        //初期化ここから
        base.Start();

        SetSyspopCheck();

        //ボタン初期化
        SetBtnLink("BtnPresent", OnTapPresent, SingletonMonoBehaviour<FacebookManager>.Instance.isLogin);
        // BtnPresent is linked three times, once with the tap handler and then with null handlers,
        // each supplying another validity check: login, link and ValPresent.
        SetBtnLink("BtnPresent", null, AppData.Doc.IsFbLink);
        SetBtnLink("BtnPresent", null, ValPresent);

        SetBtnLink("BtnCoop", CommCoop, SingletonMonoBehaviour<FacebookManager>.Instance.isLogin);
        SetBtnLink("BtnCoop", null, AppData.Doc.IsFbLink);
        SetBtnLink("BtnDeleteClose", CommDeleteClose);

        // The label's active state doubles as the stock flag read by OnTapPresent.
        m_LblNum = GetLabel("LblNum").gameObject;

        OnOpen();
        
        BtnInitEnd();
    }
    
    protected override void OnOpen()
    {
        m_MessageID = GHData.Doc.MessageSelect();
        MenuDataFriendMessage.FriendMessage mesItem = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataFriendMessage>().FindData(m_MessageID);
        // Missing data only logs a warning and leaves the window as it was.
        if (null == mesItem)
        {
            DebugCommon.LogWarning("FriendMessage Data is Null!");
            return;
        }

        //test or pair
        m_PgNo = 0;		// 通常
        if (mesItem.MessageType == (int)NWFriendMessage.MessageType.NORIKAE)
        {
            m_PgNo = 1;	// テスト
        }
        SetActive(m_PgNo, true);
        // The NORIKAE page needs no further setup.
        if (m_PgNo != 0)
        {
            return;
        }
        m_FriendID = mesItem.FriendUserID;
        string ciid = "CI_" + string.Format("{0:000}", mesItem.ClctitemID);
        TsvRecCollectionItem itm = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblCollectionItem, TsvRecCollectionItem>(false).Find(ciid);
        SetLabelText("LblName", itm.Name);

        int max = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().CollectionPresent();
        // Remaining presents are 10 minus CollectionPresent; e.g. 3 shows 7.
        SetLabelText("LblAtPresent", "あと" + (10 - max).ToString() + "回");

        m_SprItem.spriteName = GHData.Doc.CollectionSpriteName(mesItem.ClctitemID);

        //プレゼント数
        int pNum = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataClctItem>().FindData(mesItem.ClctitemID).Num;
        // The owned count is capped for display, so 150 shows 99; a count of 0 hides the label.
        if (pNum > 99)
        {
            pNum = 99;
        }
        m_LblNum.SetActive(pNum > 0);
        SetLabelText("LblNum", pNum.ToString());
    }

    /// <summary>
    /// 更新
    /// </summary>
    private void Update()
    {
        AndroidEscape();
    }
    
    /// <summary>
    /// プレゼントボタン処理
    /// </summary>
    public void OnTapPresent()
    {
        // A hidden count label means no items are owned, so a shortage popup is shown instead.
        if (!m_LblNum.activeSelf)
        {
            SingletonMonoBehaviour<SysPopManager>.Instance.Show(TextUtility.ID.COLLECT_ITEM_SHORTAGE, string.Empty);
            return;
        }
        MenuDataFriendMessage.FriendMessage mesItem = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataFriendMessage>().FindData(m_MessageID);
        GHData.Doc.CollectionItemSet(string.Format("CI_{0:000}", mesItem.ClctitemID));

        // When SetCheck returns false, a new friend entry is built from the message with present
        // and check flags set and zeroed progress.
        if (!SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataFriend>().SetCheck(m_FriendID, true))
        {
            MenuDataFriend.Friend frd = new MenuDataFriend.Friend();
            frd.UserID = mesItem.FriendUserID;
            frd.Name = mesItem.Name;
            frd.IconUrl = mesItem.Picture;
            frd.NewWorld = 0;
            frd.NewZone = 0;
            frd.NewArea = 0;
            frd.IsPresent = true;
            frd.IsCheck = true;
            SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataFriend>().AddData(frd);
        }
        WinOpenFriendList();
    }

    /// <summary>
    /// お手伝い依頼ボタン処理
    /// </summary>
    public void OnTapCoop()
    {
        CommCoop();
    }

    /// <summary>
    /// 消去ボタン処理
    /// </summary>
    public void OnTapDeleteClose()
    {
        CommDeleteClose();
    }

    /// <summary>
    /// プレゼント可能か
    /// </summary>
    public bool ValPresent()
    {
        // Returns false once 10 or more presents have been sent.
        if (10 <= SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().CollectionPresent())
        {
            return false;
        }
        return true;
    }
}
