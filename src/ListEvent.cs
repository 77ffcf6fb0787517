/*
 * Shows the event list menu: it builds a pool of PltEvent plates from MenuDataEvent records and
 * opens the windows those plates and other windows ask for. Awake registers the menu and saves the
 * scroll view's start position. Start builds the first plate set and links the buttons. OnOpen
 * hides all plates and raises m_PltCheck, so the next Update in the Stay state resets the scroll
 * view and rebuilds the plates for the selected page. The event, award, capsule and play-check
 * windows are created under m_Parent and linked back through callback fields, with coroutines
 * waiting for open windows to close before the next one opens.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

//*****************************************************************************
//  ListEvent
//*****************************************************************************
public class ListEvent : MenuBase
{
	/// <summary>
	/// Callbacks set by the owner of this menu; the tap handlers and coroutines below call them to
	/// move between screens.
	/// </summary>
	public EventDelegate.Callback OpenWinTicket;
	public EventDelegate.Callback OpenListEvent;
	public EventDelegate.Callback GoHome;
	public EventDelegate.Callback GameStart;

	private UIPanel Panel;
	public UIScrollView Scroll;
	public UIGrid Grid;
	public GameObject PlatePrefab;
	/// <summary>
	/// Pool of plates. It grows when more records arrive and never shrinks; plates past the current
	/// record count are only hidden.
	/// </summary>
	private List<PltEvent> m_PltList;

	public GameObject m_WinWebView_S;
	public GameObject m_WinAreaDetail;
	public GameObject m_WinEventAward;
	public GameObject m_WinEventPlayCheck;
	public GameObject m_WinCapsule;

	/// <summary>
	/// Selected page: 0 uses GetDataAll(true) and 1 uses GetDataAll(false). Update sets it back to
	/// 0 after each rebuild.
	/// </summary>
	private int m_PgNo;
	/// <summary>
	/// Set by OnOpen so that the next Stay-state Update rebuilds the plates once and then clears
	/// it.
	/// </summary>
	private bool m_PltCheck;
	/// <summary>
	/// Number of visible plates, which decides in Update whether the scroll view may scroll.
	/// </summary>
	private int m_ActivePlate;
	/// <summary>
	/// Scroll view local position saved in Awake and restored on each rebuild.
	/// </summary>
	private Vector3 pos;

	/// <summary>
	/// Parent under which every child window below is instantiated, so SetWinParent must be called
	/// before any Open method.
	/// </summary>
	private GameObject m_Parent;

	public void SetWinParent( GameObject obj )
	{
		m_Parent = obj;
	}

	//*************************************************************************
	//  初期化
	//*************************************************************************
	protected override void Awake()
	{		
		// m_MenuWindow's State is checked in Update and AndroidEscape, so it must be added here
		// before any frame runs.
		m_MenuWindow = gameObject.AddComponent<MenuListView>();
		MenuManager.Instance.Add(this);

		pos = Scroll.transform.localPosition;
		Panel = Scroll.gameObject.GetComponent<UIPanel>();
	}

	//*************************************************************************
	//  開始
	//*************************************************************************
	protected override void Start()
	{
		// Builds the plates from GetDataAll(true) before base.Start and the button linking that
		// follow.
		List<MenuDataEvent.Event> dt = MenuDataManager.Instance.GetMenuDataClass<MenuDataEvent>().GetDataAll(true);
		PlateInit(dt);

		base.Start();
		SetSyspopCheck();
		// Every button is usable only while no other menu window is active.
		SetAllBtnLink(ValWinActiveCheck);

		m_PgNo = 0;

		SetBtnLink("BtnNormal", OnTapNormal);
		SetBtnLink("BtnSpecial", OnTapSpecial);

		OnOpen();
		BtnInitEnd();
	}

	//*************************************************************************
	//  開幕
	//*************************************************************************
	protected override void OnOpen()
	{
		SetActive(m_PgNo, true);
		m_PltCheck = true;

		m_ActivePlate = 0;
		// Hides every pooled plate and sets m_ActivePlate to 0, which keeps scrolling off until
		// Update rebuilds the list.
		ActivePlate(m_PltList.Count, false);

		GHData.Doc.IsEventReset();
	}

	//*************************************************************************
	//  更新
	//*************************************************************************
	void Update()
	{		
		// Nothing runs until the window has reached its Stay state, so rebuilds wait for any open
		// animation to finish.
		if (m_MenuWindow.State != MenuListView.WindowState.Stay) return;
		
		AndroidEscape();

		if (m_PltCheck)
		{
			m_PltCheck = false;

			// Resets drag, position and clip offset together so the rebuilt list shows from the
			// top and not at the old scroll offset.
			Scroll.SetDragAmount(0, 0, true);
			Scroll.transform.localPosition = pos;
			Panel.clipOffset = Vector2.zero;

			// Page 0 asks for the true data set and any other page asks for the false set.
			bool type = m_PgNo.Equals(0);
			List<MenuDataEvent.Event> dt = MenuDataManager.Instance.GetMenuDataClass<MenuDataEvent>().GetDataAll(type);
			m_ActivePlate = dt.Count;
			PlateInit(dt);

			Vector3 gridPos = Grid.transform.localPosition;
			gridPos.x = 0;
			Grid.transform.localPosition = gridPos;

			m_PgNo = 0;

			GHData.Doc.IsEventTypeReset();
		}

		// Fewer than 5 plates always disables scrolling. Example: 4 records gives 4 < 5, so the
		// list stays still; with 7 records, scrolling follows ValWinActiveCheck.
		if (m_ActivePlate < 5)
		{
			Scroll.enabled = false;
		}
		else
		{
			Scroll.enabled = ValWinActiveCheck();
		}
	}

	//*************************************************************************
	//  Androidのエスケープ
	//*************************************************************************
	protected override void AndroidEscape()
	{
		// The back key goes home only when it was pressed, the window is settled, no other window
		// is open and no communication is in progress.
		if (!SystemInput.IsAndroidEscape()) return;
		if (m_MenuWindow.State != MenuListView.WindowState.Stay) return;
		if (MenuManager.Instance.IsWindowActive()) return;
		if (IsComm()) return;

		GoHome();
	}

	public override void OnTapClose()
	{
		GHData.Doc.IsEventReset();
		base.OnTapClose();
	}
	
	public void OnTapNormal()
	{
		// The page is stored in GHData as well, so after OpenListEvent rebuilds the menu,
		// OpenEvent and WinEventAward read the same event type.
		m_PgNo = 0;
		GHData.Doc.IsEventTypeSet(m_PgNo);

		OpenListEvent();
	}
	
	public void OnTapSpecial()
	{
		m_PgNo = 1;
		GHData.Doc.IsEventTypeSet(m_PgNo);

		OpenListEvent();
	}

	public void OpenWebView()
	{
		GHData.Doc.UrlKindSet(WebViewScene.URL_KIND.EVENT);

		// Reuses an active web view window if there is one; otherwise one is instantiated from the
		// prefab.
		WinWebView_S wm = MenuManager.Instance.GetMenuClassActive<WinWebView_S>();
		if (wm == null)
		{
			GameObject obj = NGUITools.AddChild(m_Parent, m_WinWebView_S);
			wm = obj.GetComponent<WinWebView_S>();
		}

		// Lets the web view continue into OpenEvent, the same step a plate tap takes.
		wm.OpenEvent = OpenEvent;
		wm.Open();
	}

	public void OpenEvent()
	{	
		// The selected area key has the form "area_NNNN", so GetSym2Int takes the number after the
		// prefix, with 0 as the fallback.
		int id = StringConvert.GetSym2Int(GHData.Doc.AreaSelect(), "area_", 0);
		if (GHData.Doc.IsEventType().Equals(0))
		{
			MenuDataEvent.Event data = MenuDataManager.Instance.GetMenuDataClass<MenuDataEvent>().FindData(id, true);
			
			// Adds the stored DiffTime offset to the local clock before comparing with the event
			// end, so the expiry check does not depend only on the device clock.
			TimeSpan ts = MenuDataManager.Instance.GetMenuDataClass<MenuDataUser>().DiffTime();
			DateTime now = DateTime.Now.Add(ts);
			
			// An event that has already ended shows a popup, clears the area, level, check-area
			// and URL selection, then reopens the list once the popup has closed.
			if (data.End < now)
			{
				SysPopManager.Instance.Show(TextUtility.ID.EVENT_END);
				GHData.Doc.AreaReset();
				GHData.Doc.AreaLevelReset();
				GHData.Doc.CheckAreaReset();
				GHData.Doc.EventUrlSet(string.Empty);
				StartCoroutine("_ReOpenEvent");
				return;
			}
		}

		// The coroutine is started by name, so renaming _OpenEvent breaks this call.
		StartCoroutine("_OpenEvent");
	}

	IEnumerator _ReOpenEvent()
	{
		do 
		{
			// Polls once per frame until no window is active, so OpenListEvent runs only after the
			// popup is dismissed.
			yield return 0;
		} 
		while( MenuManager.Instance.IsWindowActive() );
		
		OpenListEvent();
		yield break;
	}	

	public IEnumerator _OpenEvent()
	{
		// This call and DeleyOpen_OtherEnd bracket the whole change of window.
		MenuManager.Instance.DeleyOpen_OtherStart();

		// Other windows are closed for now, and the loop waits until IsWindowActive_Check reports
		// them gone before the area detail opens.
		MenuManager.Instance.WinTempClose();
		do 
		{
			yield return 0;
		} 
		while( MenuManager.Instance.IsWindowActive_Check() );

		WinAreaDetail wm = MenuManager.Instance.GetMenuClassActive<WinAreaDetail>();
		// An existing detail window only gets its play-check callback and is reopened. A new one
		// gets all three callbacks, because its ticket and start buttons need them.
		if( wm != null)
		{
			wm.OpenPlayCheck = OpenPlayCheck;
			wm.Open();
		}
		else
		{
			GameObject obj = NGUITools.AddChild(m_Parent, m_WinAreaDetail);
			wm = obj.GetComponent<WinAreaDetail>();
			wm.OpenWinTicket = OpenWinTicket;
			wm.GameStart = GameStart;
            wm.OpenPlayCheck = OpenPlayCheck;
		}

		MenuManager.Instance.DeleyOpen_OtherEnd();
		yield break;
	}

	public void OpenEventAward()
	{
		// MenuManager decides when to run _OpenEventAward; that method only instantiates the
		// window when MenuOpen could not open an existing one.
		MenuManager.Instance.CreateOpen<WinEventAward>(_OpenEventAward);
	}

	public void _OpenEventAward()
	{
		if (!MenuManager.Instance.MenuOpen<WinEventAward>())
		{
			NGUITools.AddChild(m_Parent, m_WinEventAward);
		}
	}

	public void OpenEventAwardCapsule()
	{
		MenuManager.Instance.CreateOpen<WinCapsule>(_OpenEventAwardCapsule);
	}

	public void _OpenEventAwardCapsule()
	{
		if (!MenuManager.Instance.MenuOpen<WinCapsule>())
		{
			NGUITools.AddChild(m_Parent, m_WinCapsule);
			// The callbacks are set right after instantiation, so later taps in the capsule window
			// can return to the award window or the list.
			WinCapsule wm = MenuManager.Instance.GetMenuClassActive<WinCapsule>();
			wm.OpenEventAward = OpenEventAward;
			wm.OpenListEventNormal = OpenListEventNormal;
		}
	}

	public void OpenListEventNormal()
	{
		StartCoroutine("_ReOpenListEventNormal");
	}

	IEnumerator _ReOpenListEventNormal()
	{
		do 
		{
			yield return 0;
		} 
		while( MenuManager.Instance.IsWindowActive() );

		OpenListEvent();
		yield break;
	}	

	public void OpenPlayCheck()
	{
		MenuManager.Instance.DeleyCreateOpen_T<WinEventPlayCheck>(_OpenPlayCheck);
	}
	
	public void _OpenPlayCheck()
	{
		if (!MenuManager.Instance.MenuOpen<WinEventPlayCheck>())
		{
			GameObject obj = NGUITools.AddChild( m_Parent, m_WinEventPlayCheck);
			// The component is added here and not looked up, so the prefab itself does not carry
			// WinEventPlayCheck.
			var wm = obj.AddComponent<WinEventPlayCheck>();
			wm.GameStart = GameStart;
		}
	}

	public bool ValWinActiveCheck()
	{
		// Used as the validity callback for buttons and plates: they respond only while
		// MenuManager reports no active window.
		bool vis = !MenuManager.Instance.IsWindowActive();
		return vis;
	}

	//*************************************************************************
	//  プレート初期化
	//*************************************************************************
	private void PlateInit( List<MenuDataEvent.Event> dt )
	{
		// The first call creates one plate per record. Later calls only add the missing ones.
		// Example: pool 4, data 6 creates plates 4 and 5.
		if (m_PltList == null)
		{
			m_PltList = new List<PltEvent>();
			for (int i = 0; i < dt.Count; i++)
			{
				CreatePlate(i);
			}
		}
		
		if (m_PltList.Count < dt.Count)
		{
			for (int i = m_PltList.Count; i < dt.Count; i++)
			{
				CreatePlate(i);
			}
		}
		
		// Each record configures its plate with the current page. Example: pool 6, data 4 sets up
		// plates 0 to 3 and hides 4 and 5.
		for (int i = 0; i < dt.Count; i++)
		{			
			m_PltList[i].OnInit(dt[i].ID, dt[i].Level, m_PgNo);
			m_PltList[i].SetActive(true);
		}

		for (int i = dt.Count; i < m_PltList.Count; i++)
		{
			m_PltList[i].SetActive(false);
		}
		
		// Repositions the grid after the visibility changes, so hidden plates leave no gaps.
		Grid.Reposition();
	}

	//*************************************************************************
	//  プレート生成
	//*************************************************************************	
	private void CreatePlate(int i)
	{	
		GameObject plate = NGUITools.AddChild(Grid.gameObject, PlatePrefab);
		PltEvent pb = plate.GetComponent<PltEvent>();
		// Both plate actions route back to this menu, and the plate's buttons are gated by
		// ValWinActiveCheck from the moment they are created.
		pb.OpenWebView = OpenWebView;
		pb.OpenEvent = OpenEvent;
		pb.EventInit();
		pb.SetEvent(ValWinActiveCheck);
		
		// PltEvent links its own root button by this object name, so each plate gets an index
		// suffix.
		plate.name = PlatePrefab.name + i.ToString();
		
		m_PltList.Add(pb);
	}

	//*************************************************************************
	//  プレート表示
	//*************************************************************************	
	private void ActivePlate(int max, bool vis)
	{
		// max must not exceed the pool size. OnOpen passes m_PltList.Count.
		if (m_PltList == null) return;
		for (int i = 0 ; i < max; i++) {
			m_PltList[i].SetActive(vis);
		}
	}
}
