/*
 * Shows the sellable items as a grid of reusable plates, in either buy or power-up mode depending
 * on the selected item type. Start builds plates from the sell list, wires the buttons and calls
 * OnOpen. OnOpen hides the plates and raises m_PltCheck, so the next Update rebuilds them once the
 * menu window reaches its Stay state. The rebuild resets the scroll and lists either the single
 * tutorial item or the full sell list. Plate taps open the buy or power-up windows under m_Parent,
 * which SetWinParent must set before any window or tutorial arrow is spawned.
 */
using UnityEngine;
using static GHData;

/// <summary>
/// アイテム一覧クラス
/// </summary>
public class ListItem : MenuBase
{
    //イベント
    public EventDelegate.Callback OpenJewelShop;
    /// <summary>
    /// Called by AndroidEscape after it stops the pending power-up coroutine, so the owner must
    /// assign it before the back key is handled.
    /// </summary>
    public EventDelegate.Callback BackListMenu;

    //グリッドのもろもろ
    private UIPanel Panel;
    public UIScrollView Scroll;
    /// <summary>
    /// Parent of every plate; Reposition is called on it after each rebuild so only the visible
    /// plates are laid out.
    /// </summary>
    public UIGrid Grid;

    /// <summary>
    /// Each clone made by CreatePlate is named after this prefab plus its index.
    /// </summary>
    public GameObject PlatePrefab;	// 個別プレート生成用

    [Header("表示ウィンドウ一覧")]
    public GameObject m_WinSeishunBall;
    public GameObject m_WinItemBuy;
    public GameObject m_WinItemPowerUp;
    public GameObject m_GameArrow;

    /// <summary>
    /// Plates are created once and reused; the list only grows, and surplus plates are deactivated
    /// rather than destroyed.
    /// </summary>
    System.Collections.Generic.List<PltItem> m_PltList;	// 本体
    private GameObject m_BtnAd;
    private GameObject m_BtnBallCheck;
    private UILabel[] m_LblTitle;
    
    /// <summary>
    /// Set by OnOpen and consumed by Update, so the rebuild happens on the first frame the window
    /// is in its Stay state.
    /// </summary>
    private bool    m_PltCheck  = false;    // こうしないとリストが更新されない…なんで？　Pureは何とか動いてた…
    /// <summary>
    /// Scroll view position captured in Awake and restored on every rebuild so the list starts from
    /// its original place.
    /// </summary>
    private Vector3 pos;

    /// <summary>
    /// Parent under which the buy, power-up and ball windows and the tutorial arrow are spawned.
    /// </summary>
    private GameObject m_Parent;	// 大本

    public void SetWinParent(GameObject obj)
    {
        m_Parent = obj;
    }

    protected override void Awake()
    {
        // Update and AndroidEscape do nothing until this view's State is Stay.
        m_MenuWindow = gameObject.AddComponent<MenuListView>();
        SingletonMonoBehaviour<MenuManager>.Instance.Add(this);

        // Captured before any dragging can move the scroll view.
        pos = Scroll.transform.localPosition;

        m_LblTitle = new UILabel[2];
        m_LblTitle[0] = FindAny<UILabel>("title/Label");
        // The shadow label is searched under the title label; OnOpen writes the same title to
        // both.
        m_LblTitle[1] = FindAny<UILabel>("Label_Shadow", m_LblTitle[0].gameObject);

        Panel = Scroll.gameObject.GetComponent<UIPanel>();
    }

    protected override void Start()
    {
        // Plates exist before base.Start runs; Update rebuilds them again when m_PltCheck is set.
        System.Collections.Generic.List<TsvRecItem> lst = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblItem, TsvRecItem>(false).SellList();

        PlateInit(lst);

        //初期化ここから
        base.Start();

		SetSyspopCheck();

		// Every button is valid only while ValWinActiveCheck holds, that is, while no other menu
		// window is active.
		SetAllBtnLink(ValWinActiveCheck);
        SetBtnLink("BtnBallCheck", OnTapBallCheck);
        SetBtnLink("BtnAd", OnTapAd);
        // The ad and ball buttons are cached here because OnOpen, called right after, toggles them
        // and would fail if they were still null.
        foreach (ButtonBase btn in m_ButtonList)
        {
            if (btn.name.Equals("BtnAd"))
            {
                m_BtnAd = btn.gameObject;
            }
            if (btn.name.Equals("BtnBallCheck"))
            {
                m_BtnBallCheck = btn.gameObject;
            }
        }

        OnOpen();

        BtnInitEnd();
    }

    protected override void OnOpen()
    {
        // The actual plate rebuild is deferred to Update.
        m_PltCheck = true;

        m_BtnAd.SetActive(false);
        // Hides every existing plate so stale entries are not shown before Update re-activates the
        // ones in the new list.
        ActivePlate(m_PltList.Count, false);

        // Power-up mode shows the ball button and the power-up title on both labels; any other
        // type hides it and uses the purchase title.
        if (Doc.ItemTypeSelect() == PltItem.BtnType.PowerUp)
        {
            m_BtnBallCheck.SetActive(true);
            for (int i = 0; i < m_LblTitle.Length; i++)
            {
                m_LblTitle[i].text = "アイテム強化";
            }
        }
        else
        {
            m_BtnBallCheck.SetActive(false);
            for (int i = 0; i < m_LblTitle.Length; i++)
            {
                m_LblTitle[i].text = "アイテム購入";
            }
        }
    }

    /// <summary>
    /// 更新
    /// </summary>
    private void Update()
    {
        // Nothing here runs, including the back key and the rebuild, until the window is in its
        // Stay state.
        if (m_MenuWindow.State != MenuListView.WindowState.Stay)
        {
            return;
        }
        
        AndroidEscape();

        if (m_PltCheck)
        {
            m_PltCheck = false;
            // Drag amount, transform position and panel clip offset are reset together so the
            // clipped view returns to its start.
            Scroll.SetDragAmount(0f, 0f, true);
            Scroll.transform.localPosition = pos;
            Panel.clipOffset = Vector2.zero;

            System.Collections.Generic.List<TsvRecItem> lst;
            // While the tutorial runs and the item power-up tutorial is not yet done, only the
            // tutorial item is listed and the ad button stays hidden.
            if (AppData.Doc.IsTutorial() && !AppSave.Doc.GetItemPowerUpTutorial())
            {
                m_BtnAd.SetActive(false);

                lst = new System.Collections.Generic.List<TsvRecItem>();
                // lst holds one record here, so PlateInit shows one plate and hides the rest.
                lst.Add(SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblItem, TsvRecItem>(false).Find(Doc.TutoItemID()));
            }
            else
            {
                //アド
                m_BtnAd.SetActive(SingletonMonoBehaviour<TapjoyManager>.Instance.IsContentReady(TapjoyManager.Placement.GAME_HOME_AD));
                // Outside the tutorial, the ad button shows only while its placement content is
                // ready, and the full sell list is used.
                lst = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblItem, TsvRecItem>(false).SellList();
            }

            PlateInit(lst);

            // When a power-up is pending, the coroutine may open the power-up window right after
            // the list appears.
            if (Doc.IsItemPowerUp())
            {
                StartCoroutine("OpenPowerUpAfter");
            }
        }

        // Dragging is switched off every Stay frame while any other window is active.
        Scroll.enabled = ValWinActiveCheck();
    }
    
    /// <summary>
    /// アンドロイドの機能ボタン押されたら
    /// </summary>
    protected override void AndroidEscape()
    {
        // Each guard returns early, so the list menu is left only when the key is pressed, the
        // window is in Stay, no other window is open, the tutorial allows it and no communication
        // is running.
        if (!SystemInput.IsAndroidEscape())
        {
            return;
        }
        if (m_MenuWindow.State != MenuListView.WindowState.Stay)
        {
            return;
        }
        if (SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive())
        {
            //全てのウィンドウを閉じる時はこの処理飛ばす
            return;
        }
        if (AppData.Doc.IsTutorial() && !AppData.Doc.IsTutorialAndroidEscape())
        {
            return;
        }
        if (IsComm())
        {
            return;
        }
        
        // Stopping the coroutine keeps it from opening the power-up window after the list has been
        // left.
        StopCoroutine("OpenPowerUpAfter");
        BackListMenu();
    }

    /// <summary>
    /// 遷移後に強化画面に向かう処理
    /// </summary>
    private System.Collections.IEnumerator OpenPowerUpAfter()
    {
        // Waits a single frame if a fade is running, then checks the pending power-up once.
        if (SingletonMonoBehaviour<FadeManager>.Instance.IsFading())
        {
            yield return 0;
        }
        if (Doc.IsItemPowerUp())
        {
            int iid = StringConvert.GetSym2Int(Doc.ItemSelect(), "I_", 0);
            // lvmax is the number of level-parameter rows for the selected item; e.g. with 5 rows
            // and the item at Lv 5 no window opens, at Lv 3 it does.
            int lvmax = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblItemLevelParam, TsvRecItemLevelParam>(false).FindItemID(Doc.ItemSelect()).Count;
            MenuDataItem.Item itm = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataItem>().FindData(iid);

            if (itm.Lv < lvmax)
            {
                OnTapPowerUp();
            }
        }
        yield break;
    }
    
    /// <summary>
    /// 青春玉のガチャボタン処理
    /// </summary>
    public void OnTapBallCheck()
    {
        // A new window is instantiated only when MenuOpen returns false.
        if (!SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinSeishunBall>())
        {
            NGUITools.AddChild(m_Parent, m_WinSeishunBall);
        }
    }
    
    /// <summary>
    /// 購入ボタン処理
    /// </summary>
    public void OnTapBuy()
    {
        if (!SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinItemBuy>())
        {
            GameObject win = NGUITools.AddChild(m_Parent, m_WinItemBuy);
            WinItemBuy comp = win.GetComponent<WinItemBuy>();
            // The jewel-shop callback is handed on so the buy window can reach the shop.
            comp.OpenJewelShop = OpenJewelShop;
        }
    }

    /// <summary>
    /// 強化ボタン処理
    /// </summary>
    public void OnTapPowerUp()
    {
        if (!SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinItemPowerUp>())
        {
            NGUITools.AddChild(m_Parent, m_WinItemPowerUp);
        }
    }

    /// <summary>
    /// 動作可能か
    /// </summary>
    public bool ValWinActiveCheck()
    {
        // Serves as the button validity check and as the scroll enable flag in Update.
        return !SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive();
    }
    
    /// <summary>
    /// アイテムプレート初期化
    /// </summary>
    /// <param name="dt">listリスト</param>
    private void PlateInit(System.Collections.Generic.List<TsvRecItem> dt)
    {
        // The first call creates one plate per record.
        if (null == m_PltList)
        {
            m_PltList = new System.Collections.Generic.List<PltItem>();
            for (int i = 0; i < dt.Count; i++)
            {
                CreatePlate(i);
            }
        }

        // Later calls add plates only for the new indices; e.g. with 3 plates and 5 records,
        // plates 3 and 4 are created.
        if (m_PltList.Count < dt.Count)
        {
            for (int i = m_PltList.Count; i < dt.Count; i++)
            {
                CreatePlate(i);
            }
        }

        for (int i = 0; i < dt.Count; i++)
        {
            // Each plate is reinitialised with its record's item id and the current mode, then
            // shown.
            m_PltList[i].OnInit(dt[i].ItemID, Doc.ItemTypeSelect());
            m_PltList[i].SetActive(true);
            // For the tutorial item, the active GameArrow is reused or one is spawned from the
            // prefab, then pointed at that plate's button.
            if (AppData.Doc.IsTutorial() &&
                (!AppSave.Doc.GetItemPowerUpTutorial()) &&
                Doc.TutoItemID() == dt[i].ItemID)
            {
                //アイテムにポインター表示
                ButtonBase btn = m_PltList[i].GetComponent<ButtonBase>();
                GameArrow win = SingletonMonoBehaviour<MenuManager>.Instance.GetMenuClassActive<GameArrow>();
                if (null == win)
                {
                    GameObject arrow = NGUITools.AddChild(m_Parent, m_GameArrow);
                    win = arrow.AddComponent<GameArrow>();
                }
                Doc.ArrowTypeSet(GameArrow.ArrowType.HOME_ItemSelect);
                win.ArrowInit(btn);
            }
        }
        // Plates beyond the record count are hidden; e.g. 5 plates and 2 records hide plates 2, 3
        // and 4.
        for (int i = dt.Count; i < m_PltList.Count; i++)
        {
            m_PltList[i].SetActive(false);
        }
        Grid.Reposition();
    }
    
    /// <summary>
    /// 変数に登録したアイテムプレート生成
    /// </summary>
    /// <param name="i">生成ID</param>
    private void CreatePlate(int i)
    {
        GameObject obj = NGUITools.AddChild(Grid.gameObject, PlatePrefab);
        PltItem plt = obj.AddComponent<PltItem>();
        // For example, index 3 gives the prefab name followed by "3".
        obj.name = PlatePrefab.name + i.ToString();
        plt.SelectBuy = OnTapBuy;
        plt.SelectPowerUp = OnTapPowerUp;
        // Plate buttons are valid only while IsEnable holds.
        plt.SetAllBtnValidEvent(IsEnable);
        m_PltList.Add(plt);
    }
    
    /// <summary>
    /// プレートアクティブ切り替え
    /// </summary>
    /// <param name="max">プレートの数</param>
    /// <param name="vis">アクティブにするか</param>
    private void ActivePlate(int max, bool vis)
    {
        if (null == m_PltList)
        {
            return;
        }
        // max must not exceed the plate count; OnOpen passes m_PltList.Count.
        for (int i = 0; i < max; i++)
        {
            m_PltList[i].SetActive(vis);
        }
    }

    /// <summary>
    /// 広告ボタン処理
    /// </summary>
    public void OnTapAd()
    {
        DebugCommon.LogWarning("OnTapAd - ListItem");
        // The placement is set only when content is ready, the same check Update uses to show this
        // button.
        if (!SingletonMonoBehaviour<TapjoyManager>.Instance.IsContentReady(TapjoyManager.Placement.GAME_HOME_AD))
        {
            return;
        }

        SingletonMonoBehaviour<TapjoyManager>.Instance.SetPlacement(TapjoyManager.Placement.GAME_HOME_AD);
    }
}
