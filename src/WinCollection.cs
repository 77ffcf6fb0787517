/*
 * Shows one window with three pages for the selected series, chosen by m_PgNo: 0 is the item grid
 * with the series reward, 1 is the selected item with a present or onedari button, and 2 is the
 * completion reward. Page changes set m_PgNo and call MenuManager.ReOpen<WinCollection>; OnOpen
 * then builds whichever page m_PgNo names. The series and item ids come from GHData.Doc, set by
 * PltCollection and BtnCollection taps. Root objects for pages 0, 1 and 2 are m_ActiveList entries
 * 0, 1 and 2.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WinCollection : MenuBase
{
    public EventDelegate.Callback OpenFriendList;

    public UIGrid Grid;

    public GameObject ItemPrefab;
    private List<BtnCollection> m_ItemList;

    /// <summary>
    /// Index 0 labels the button when no copies are held, index 1 when at least one is held.
    /// </summary>
    private readonly string[] btnname = { "おねだり", "プレゼント" };

    private int m_PgNo;

    private UISprite m_SprReward_List;
    private UISprite m_SprShadow_List;

    private UISprite m_SprItem;
    private ButtonBase m_BtnUse;
    private GameObject m_LblNum;

    /// <summary>
    /// onedari is true once the request has been used; prenum is the remaining present count and
    /// starts at 10; cinum is the held count of the selected item.
    /// </summary>
    private bool onedari;
    private int prenum;
    private int cinum;

    private UISprite m_SprReward_Comp;
    private UISprite m_SprShadow_Comp;

    public List<UIAtlas> m_AtlasList;


    protected override void Awake()
    {
        base.Awake();

        m_PgNo = 0;
        onedari = false;
        prenum = 10;
        cinum = 0;
        

        // Each page's controls are looked up under its own root: entry 0 for the list reward, 2
        // for the completion reward, 1 for the item page.
        if (this.m_SprReward_List == null)
        {
            this.m_SprReward_List = FindAny<UISprite>("reward/SprReward", this.m_ActiveList[0]);
        }
        if (this.m_SprShadow_List == null)
        {
            this.m_SprShadow_List = FindAny<UISprite>("reward/SprReward/SprShadow", this.m_ActiveList[0]);
        }

        if (this.m_SprReward_Comp == null)
        {
            this.m_SprReward_Comp = FindAny<UISprite>("SprReward", this.m_ActiveList[2]);
        }
        if (this.m_SprShadow_Comp == null)
        {
            this.m_SprShadow_Comp = FindAny<UISprite>("SprReward/SprShadow", this.m_ActiveList[2]);
        }

        if (this.m_BtnUse == null)
        {
            this.m_BtnUse = FindAny<ButtonBase>("BtnPresent", this.m_ActiveList[1]);
        }

        if (this.m_SprItem == null)
        {
            this.m_SprItem = FindAny<UISprite>("SprItem", this.m_ActiveList[1]);
        }
    }

    protected override void Start()
    {
        base.Start();

        SetSyspopCheck();
        SetBtnLink("BtnPresent", OnTapUse, ValPresent);
        SetAllBtnLink(IsEnable);

        m_LblNum = GetLabel("LblNum").gameObject;

        OnOpen();

        BtnInitEnd();
    }

    protected override void OnOpen()
    {
        string id = GHData.Doc.CollectionSeriesSelect();
        TsvRecCollectionSeries dt = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblCollectionSeries, TsvRecCollectionSeries>().Find(id);
        SetLabelText("LblTitle", dt.Name);

        int csid = StringConvert.GetSym2Int(GHData.Doc.CollectionSeriesSelect(), "CS_", 0);
        int comptype = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataClctList>().CompFlag(csid);
        // A flag of 1 forces the completion page and calls CompFlagInc on the series, the value
        // PltCollection's Update polls.
        if (comptype == 1)
        {
            m_PgNo = 2;
            SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataClctList>().CompFlagInc(csid);
        }

        SetActive(m_PgNo, true);
        switch (m_PgNo)
        {
            case 0:
                ItemBtnInit(SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblCollectionItem, TsvRecCollectionItem>().FindCollectionSeriesID(id));
                SetIcon(dt, m_SprReward_List, m_SprShadow_List, GHData.IconSize.Size_64);
                // Reward count label, for example " × 5個" when dt.Num is 5.
                SetLabelText("LblRewardNum", " × " + dt.Num.ToString()+"個");

                break;
            case 1:
                int ciid = StringConvert.GetSym2Int(GHData.Doc.CollectionItemSelect(), "CI_", 0);
                TsvRecCollectionItem Idt = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblCollectionItem, TsvRecCollectionItem>().Find(GHData.Doc.CollectionItemSelect());
                MenuDataClctItem.ClctItem ciDt = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataClctItem>().FindData(ciid);
                cinum = ciDt.Num;

                SetLabelText("LblName", Idt.Name);
                SetLabelText("LblInfo", Idt.Info);
                m_SprItem.spriteName = GHData.Doc.CollectionSpriteName(Idt.GraphicID);
                m_BtnUse.SetLblText(btnname[0]);

                onedari = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().IsCollectionOnedari();
                // Without held copies, the remaining label shows one or zero onedari uses.
                string onedarinum = "あと1回"; if(onedari) onedarinum = "あと0回";
                SetLabelText("LblAtPresent", onedarinum);

                // With held copies, the label instead shows 10 minus CollectionPresent(): a result
                // of 4 gives prenum 6 and "あと6回". The button switches to its present label.
                if (cinum > 0)
                {
                    prenum = 10 - SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().CollectionPresent();
                    SetLabelText("LblAtPresent", "あと" + prenum + "回");

                    m_BtnUse.SetLblText(btnname[1]);
                }

                int num = cinum;
                // Same 99 display cap and hide-at-zero rule as BtnCollection.
                if (num>99)
                    num = 99;
                SetLabelText("LblNum", num.ToString());
                m_LblNum.SetActive(num > 0);

                break;
            case 2:
                
                //グラフィック
                string name = SetIcon(dt, m_SprReward_Comp, m_SprShadow_Comp, GHData.IconSize.Size_186);
                SetLabelText("LblReward", name);

                break;
        }
    }

    /// <summary>
    /// The grid is repositioned whenever the window is enabled on the list page.
    /// </summary>
    void OnEnable()
    {
        if (m_PgNo == 0)
        {
            Grid.Reposition();
        }
    }

    void Update()
    {
        AndroidEscape();
    }


    protected override void AndroidEscape()
    {
        if (!SystemInput.IsAndroidEscape())
        {
            return;
        }

        // The back key is ignored while a system popup is shown, during window transitions and
        // during communication.
        if (SingletonMonoBehaviour<SysPopManager>.Instance.IsShow())
        {
            return;
        }

        if (m_MenuWindow.State != MenuListView.WindowState.Stay)
        {
            return;
        }

        if (IsComm())
        {
            return;
        }

        OnTapClose();
    }

    /// <summary>
    /// Applies the same reward-type mapping as PltCollection, but with a chosen icon size. It
    /// returns the icon's ViewName, which page 2 uses as the reward label.
    /// </summary>
    private string SetIcon(TsvRecCollectionSeries dt, UISprite spr, UISprite shadow, GHData.IconSize _size)
    {
        //グラフィック
        int iconType = StringConvert.GetSym2Int(dt.TypeID, "PC_", 0);
        switch ((NWEventList.RewardType)iconType)
        {
            case NWEventList.RewardType.GOLD: iconType = (int)GHData.IconType.GOLD; break;
            case NWEventList.RewardType.COIN: iconType = (int)GHData.IconType.JEWEL; break;
            case NWEventList.RewardType.BALL: iconType = (int)GHData.IconType.BALL; break;
            case NWEventList.RewardType.TICKET: iconType = (int)GHData.IconType.TICKET; break;
            case NWEventList.RewardType.ITEM: iconType = (int)GHData.IconType.ITEM; break;
        }

        GHData.IconData IcoDt = GHData.Doc.GetIconData((GHData.IconType)iconType, dt.ItemID, 0);
        spr.spriteName = IcoDt.SpriteName;
        spr.atlas = m_AtlasList[IcoDt.AtlasNo];
        spr.width = (int)IcoDt.Size[(int)_size].x;
        spr.height = (int)IcoDt.Size[(int)_size].y;

        shadow.gameObject.SetActive(iconType.Equals((int)GHData.IconType.JEWEL));

        return IcoDt.ViewName;
    }

    /// <summary>
    /// From page 1 or 2 the page is reset to 0, the item selection is cleared and ReOpen is
    /// requested; base close then runs on every page.
    /// </summary>
    public override void OnTapClose()
    {
        if (m_PgNo != 0)
        {
            m_PgNo = 0;
            GHData.Doc.CollectionItemSet(string.Empty);
            SingletonMonoBehaviour<MenuManager>.Instance.ReOpen<WinCollection>();
        }

        base.OnTapClose();
    }

    /// <summary>
    /// BtnCollection has already stored the item id before calling this.
    /// </summary>
    public void OnTapItemBtn()
    {
        m_PgNo = 1;
        SingletonMonoBehaviour<MenuManager>.Instance.ReOpen<WinCollection>();
    }

    /// <summary>
    /// With held copies, FriendListCollectionPresent is called, then the friend count is checked.
    /// Without copies, a onedari request starts only if none was used, and the method returns.
    /// </summary>
    public void OnTapUse()
    {
        if (cinum > 0)
        {
            GHData.Doc.FriendListCollectionPresent();
        }
        else
        {
            if (!onedari)
            {
                StartCoroutine("CommCollectionOnedari");
            }
            return;
        }

        // With no friends a popup is shown; otherwise the page is reset to 0 and OpenFriendList
        // runs, which closes this window before opening the friend list.
        if (SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataFriend>().DataCount() <= 0)
        {
            SingletonMonoBehaviour<SysPopManager>.Instance.Show(TextUtility.ID.PRESENT_FRIEND_NONE);
        }
        else
        {
            m_PgNo = 0;
            OpenFriendList();
        }
    }

    /// <summary>
    /// Requires a Facebook login and link. With held copies it then needs prenum above 0, so 2
    /// copies with prenum 0 disable the button; without copies it needs an unused onedari.
    /// </summary>
    public bool ValPresent()
    {
        if (!SingletonMonoBehaviour<FacebookManager>.Instance.isLogin() || !AppData.Doc.IsFbLink())
        {
            return false;
        }
        else
        {
            if (cinum > 0)
            {
                if (prenum > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return !onedari;
            }

        }

    }

    /// <summary>
    /// Same grow-and-hide pattern as ListCollection.PlateInit: buttons are added only when the item
    /// list is longer, extras are hidden.
    /// </summary>
    private void ItemBtnInit(TsvRecCollectionItem[] dt)
    {
        if (m_ItemList == null)
        {
            m_ItemList = new List<BtnCollection>();

            for (int i = 0; i < dt.Length; ++i)
            {
                CreateItemBtn(i);
            }
        }

        if (m_ItemList.Count < dt.Length)
        {
            for (int i = m_ItemList.Count; i < dt.Length; ++i)
            {
                CreateItemBtn(i);
            }
        }

        for (int i = 0; i < dt.Length; ++i)
        {
            m_ItemList[i].OnInit(dt[i].CollectionItemID);
            m_ItemList[i].SetActive(true);
        }

        for (int i = dt.Length; i < m_ItemList.Count; ++i)
        {
            m_ItemList[i].SetActive(false);
        }

        Grid.Reposition();
    }

    private void CreateItemBtn(int i)
    {
        GameObject ob = NGUITools.AddChild(Grid.gameObject, ItemPrefab);
        // The button component is added to the instantiated prefab here. BtnCollection.OnInit
        // calls its Awake if the base lists are not set yet.
        BtnCollection plate = ob.AddComponent<BtnCollection>();
        ob.name = ItemPrefab.name + i.ToString();

        plate.EventInit();
        plate.OpenWindow = OnTapItemBtn;
        plate.IsEnable = IsEnable;
        m_ItemList.Add(plate);
    }

    /// <summary>
    /// Sends the Facebook user id, access token and item number, then polls until done. On error it
    /// waits out the popup and releases the network class.
    /// </summary>
    private IEnumerator CommCollectionOnedari()
    {
        string m_CSID = GHData.Doc.CollectionSeriesSelect();
        string m_CIID = GHData.Doc.CollectionItemSelect();

        string fbac = SingletonMonoBehaviour<FacebookManager>.Instance.GetUserID();
        string fbtkn = SingletonMonoBehaviour<FacebookManager>.Instance.GetAccessToken();
        int ci_id = StringConvert.GetSym2Int(m_CIID, "CI_", 0);

        NWOnedariClctItem nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWOnedariClctItem>();
        NetWorkSysPopStep nwpop = new NetWorkSysPopStep();

        nw.Connect(fbac, fbtkn, ci_id);
        while (!nw.isDone())
        {
            yield return 0;
        }

        if (nwpop.ShowNetWorkError(nw.GetErrorStatus()))
        {
            while (nwpop.IsSysPopShow())
            {
                yield return 0;
            }
            SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWOnedariClctItem>();
            yield break;
        }

        SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWOnedariClctItem>();

        // On success the send is recorded in user data, the local flag and label show no uses
        // left, and a Tapjoy event carries the series and item ids.
        SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().CollectionOnedariSend_End();

        onedari = true;
        SetLabelText("LblAtPresent", "あと0回");

        SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventCollection(TapjoyManager.EventKind.COLLECTION_SHARE, m_CSID, m_CIID);
    }
}
