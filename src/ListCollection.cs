/*
 * Lists collection series as plates in a scrolling grid. OnOpen reloads the series rows and raises
 * m_PltCheck; the next Update in which the window is in the Stay state builds or reuses the
 * plates, scrolls back to the top and repositions the grid. A plate tap runs OpenWinCollection,
 * which closes any open window and, when the selected series' CompFlag is 1, waits for a server
 * call first. Only then does it open WinCollection under m_Parent, wired so that it can open the
 * friend list. The Android back key calls BackListMenu when no window, popup check or
 * communication is in progress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ListCollection : MenuBase
{
    public EventDelegate.Callback BackListMenu;
    public EventDelegate.Callback GoHome;

    private UIPanel Panel;
    public UIScrollView Scroll;
    public UIGrid Grid;

    private GameObject m_Parent;
    public GameObject PlatePrefab;
    private List<PltCollection> m_PltList;

    public GameObject m_WinCollection;
    public GameObject m_WinFriendList;

    private bool m_PltCheck;

    /// <summary>
    /// Scroll view position captured in Awake and restored each time the plates are rebuilt.
    /// </summary>
    private Vector3 pos;
    private List<TsvRecCollectionSeries> m_Data;

    public void SetWinParent(GameObject obj)
    {
        m_Parent = obj;
    }

    protected override void Awake()
    {
        // m_MenuWindow is the MenuListView added here; Update and AndroidEscape gate on its State.
        m_MenuWindow = gameObject.AddComponent<MenuListView>();

        SingletonMonoBehaviour<MenuManager>.Instance.Add(this);

        pos = Scroll.transform.localPosition;
        Panel = Scroll.gameObject.GetComponent<UIPanel>();

        DebugCommon.Log("MenuBase Awake");
    }

    protected override void Start()
    {
        base.Start();
       
        SetSyspopCheck();
        SetAllBtnLink(ValWinActiveCheck);

        OnOpen();

        BtnInitEnd();
    }

    protected override void OnOpen()
    {
        m_Data = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblCollectionSeries, TsvRecCollectionSeries>().FindState();

        // Plate building is deferred to Update, which runs it once the window has reached Stay.
        m_PltCheck = true;

        if (m_PltList != null)
        {
            // Existing plates are hidden right away, so stale entries are not shown before Update
            // rebuilds them.
            ActivePlate(m_PltList.Count, false);
        }
    }

    void Update()
    {   
        // Nothing, including the back key and the plate rebuild, is handled until the window is in
        // the Stay state.
        if (m_MenuWindow.State != MenuListView.WindowState.Stay)
        {
            return;
        }

        AndroidEscape();

        if (m_PltCheck)
        {
            m_PltCheck = false;
            PlateInit(m_Data);

            // Drag amount, position and clip offset are all reset, so a rebuilt list always starts
            // from the top.
            Scroll.SetDragAmount(0, 0, true);
            Scroll.transform.localPosition = pos;
            Panel.clipOffset = Vector2.zero;
            
            Grid.Reposition();
        }

        // Scrolling is turned off for as long as any menu window is open over the list.
        Scroll.enabled = ValWinActiveCheck();
    }

    protected override void AndroidEscape()
    {
        if (!SystemInput.IsAndroidEscape())
        {
            return;
        }

        if (m_MenuWindow.State != MenuListView.WindowState.Stay)
        {
            return;
        }

        if(SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive())
        {
            return;
        }

        if (IsComm())
        {
            return;
        }

        BackListMenu();
    }

    public void OpenWinCollection()
    {
        // Started by name so that CommCollectionCoplete can stop it with
        // StopCoroutine("_OpenWinCollection").
        StartCoroutine("_OpenWinCollection");
    }

    private IEnumerator _OpenWinCollection()
    {
        // An open window is closed first, then the loop waits one frame at a time until
        // MenuManager reports none active.
        if (SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive())
        {
            SingletonMonoBehaviour<MenuManager>.Instance.WinClose();
            do
            {
                yield return 0;
            } while (SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive());
        }

        int CSID = StringConvert.GetSym2Int(GHData.Doc.CollectionSeriesSelect(), "CS_", 0);
        int comptype = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataClctList>().CompFlag(CSID);
       
        // The server call is awaited here; if it fails, that coroutine stops this one by name, so
        // the window below is not opened.
        if (comptype == 1)
        {
            yield return StartCoroutine("CommCollectionCoplete");
        }
        
        // When MenuOpen<WinCollection> returns false, a new window is instantiated under m_Parent
        // and given this list's friend-list opener.
        if (!SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinCollection>())
        {
            GameObject obj = NGUITools.AddChild(m_Parent,m_WinCollection);
            WinCollection wm = obj.GetComponent<WinCollection>();
            wm.OpenFriendList = OpenFriendList;
        }
    }

    public void OpenFriendList()
    {
        StartCoroutine("_OpenFriendList");
    }

    private IEnumerator _OpenFriendList()
    {
        // Closes the current window unconditionally and waits until no window is active before
        // opening the friend list.
        SingletonMonoBehaviour<MenuManager>.Instance.WinClose();
        do
        {
            yield return 0;
        } while (SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive());

        if (!SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinFriendList>())
        {
            NGUITools.AddChild(m_Parent, m_WinFriendList);
        }
    }

    public bool ValWinActiveCheck()
    {
        return !SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive();
    }

    /// <summary>
    /// Plates are created only as needed and are never destroyed: with 5 existing plates and 3
    /// series, plates 0 to 2 are reinitialised and shown while plates 3 and 4 are hidden. Ids are
    /// read from m_Data, which is the same list Update passes in.
    /// </summary>
    private void PlateInit(List<TsvRecCollectionSeries> dt)
    {
        if (m_PltList == null)
        {
            m_PltList = new List<PltCollection>();

            for (int i = 0; i < dt.Count; ++i)
            {
                CreatePlate(i);
            }
        }

        if (m_PltList.Count < dt.Count)
        {
            for (int i = m_PltList.Count; i < dt.Count; ++i)
            {
                CreatePlate(i);
            }
        }

        for (int i = 0; i < dt.Count; ++i)
        {
            m_PltList[i].OnInit(m_Data[i].CollectionSeriesID);
            m_PltList[i].SetActive(true);
        }

        for (int i = dt.Count; i < m_PltList.Count; ++i)
        {
            m_PltList[i].SetActive(false);
        }

        Grid.Reposition();
    }

    /// <summary>
    /// Plates are named prefab name plus index. Each gets a tap validity check of
    /// ValWinActiveCheck, this list's OpenWinCollection callback and IsEnable on all its buttons.
    /// </summary>
    private void CreatePlate(int i)
    {
        GameObject ob = NGUITools.AddChild(Grid.gameObject, PlatePrefab);
        PltCollection plate = ob.GetComponent<PltCollection>();
        ob.name = PlatePrefab.name + i.ToString();

        plate.EventInit();
        plate.SetEvent(null, ValWinActiveCheck);
        plate.OpenWinCollection = OpenWinCollection;
        plate.SetAllBtnValidEvent(IsEnable);
        m_PltList.Add(plate);
    }

    /// <summary>
    /// Sets visibility of the first max plates; does nothing before any plate has been created.
    /// </summary>
    private void ActivePlate(int max, bool vis)
    {
        if (m_PltList == null)
        {
            return;
        }

        for (int i = 0; i < max; ++i)
        {
            m_PltList[i].SetActive(vis);
        }
    }

    /// <summary>
    /// Sends the selected series number as a one-element array and polls each frame until the
    /// request is done.
    /// </summary>
    private IEnumerator CommCollectionCoplete()
    {
        int[] senddt = new int[1];
        senddt[0] = StringConvert.GetSym2Int(GHData.Doc.CollectionSeriesSelect(), "CS_", 0);

        NWCollectionKakunin nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWCollectionKakunin>();
        NetWorkSysPopStep nwpop = new NetWorkSysPopStep();

        nw.Connect(senddt);
        while (!nw.isDone())
        {
            yield return 0;
        }

        // On an error the popup is waited out, the network class is released and the series
        // selection is cleared. The caller coroutine is then stopped and GoHome is called.
        if (nwpop.ShowNetWorkError(nw.GetErrorStatus()))
        {
            while (nwpop.IsSysPopShow())
            {
                yield return 0;
            }
            SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWCollectionKakunin>();

            GHData.Doc.CollectionSeriesSet(string.Empty);

            StopCoroutine("_OpenWinCollection");

            GoHome();
            yield break;
        }

        SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWCollectionKakunin>();

        // On success the user data gets Message_Inc and CollectionComplete_Dec.
        SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().Message_Inc();
        SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().CollectionComplete_Dec();
        
    }
}   
