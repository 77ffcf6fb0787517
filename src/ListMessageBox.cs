/*
 * Runs a two-tab message box screen: page 0 lists received messages fetched with NWMessageList,
 * and page 1 lists cooperation requests fetched with NWFriendMessage using the Facebook user ID
 * and token. Both tabs share one pool of PltMessageBox plates that PlateInit reuses and grows;
 * m_PgNo records the current tab and decides what a plate tap, the close button and Update do.
 * Awake must run before Start because it captures the scroll position and panel that every list
 * reload restores. OnOpen hides the plates and raises m_PltCheck, and Update shows them again only
 * once the window reaches the Stay state. Network work runs in coroutines started by name, and the
 * chosen message is shared through GHData.Doc.MessageSelect() and cleared with
 * MessageSet(string.Empty) once handled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// SNS    
/// </summary>
public class ListMessageBox : MenuBase
{
	/// <summary>
	/// Assigned from outside. It is called on the Android back key and after a failed list fetch to
	/// leave this screen.
	/// </summary>
	public EventDelegate.Callback GoHome;

	/// <summary>
	/// Clip panel of the scroll view. Its clipOffset is zeroed together with the scroll position
	/// whenever a list is reloaded, so the view starts at the top.
	/// </summary>
	private UIPanel Panel;
	public UIScrollView Scroll;
	public UIGrid Grid;
	/// <summary>
	/// Instantiated under Grid once per plate slot by CreatePlate.
	/// </summary>
	public GameObject PlatePrefab;

	[Header("表示ウィンドウ一覧")]
	public GameObject m_WinMessageGet;
	public GameObject m_WinMessageSend;
	public GameObject m_WinFriendList;
	public GameObject m_WinLinkFB;

	[Header("新着メッセージの有無表示")]
	public GameObject m_SprEx_Mes;
	public GameObject m_SprEx_Fri;

	/// <summary>
	/// Plate pool, null until the first PlateInit. It only grows, and plates beyond the current
	/// list length are hidden rather than destroyed.
	/// </summary>
	private List<PltMessageBox> m_PltList;
	/// <summary>
	/// 0 means the received-message tab and 1 means the cooperation-request tab.
	/// </summary>
	private int m_PgNo;
	/// <summary>
	/// One-shot flag that OnOpen sets and Update clears after it shows the plates and resets the
	/// scroll view.
	/// </summary>
	private bool m_PltCheck;

	/// <summary>
	/// Scroll view local position taken in Awake, before any scrolling, and restored on every
	/// reload.
	/// </summary>
	private Vector3 pos;

	private MenuDataMessage m_Data;
	private MenuDataFriendMessage m_DataF;
	/// <summary>
	/// Parent for every sub-window this screen opens. SetWinParent must be called before any of
	/// them is opened.
	/// </summary>
	GameObject m_Parent;

	// タブボタンスプライト名
	readonly string[] btnname = { "Button5_Green", "Button5_Red" };

	/// <summary>
	/// Indexed by m_PgNo to set both the title label and its shadow label.
	/// </summary>
	readonly string[] titlename = { "メッセージ", "要　請" };

	public void SetWinParent(GameObject obj)
	{
		m_Parent = obj;
	}

	protected override void Awake()
	{
		// Update reads the State of this MenuListView to know when the window has settled.
		m_MenuWindow = gameObject.AddComponent<MenuListView>();
		MenuManager menuman = SingletonMonoBehaviour<MenuManager>.Instance;
		menuman.Add(this);
		// Captured here, before Start fills the list, so it holds the unscrolled position.
		pos = Scroll.transform.localPosition;
		Panel = Scroll.gameObject.GetComponent<UIPanel>();
		LabelInit();
		DebugCommon.Log("MenuBase Awake");
	}
	protected override void Start()
	{
		base.Start();
		SetSyspopCheck();
		// Passes ValWinActiveCheck to all buttons as a predicate, so they can test whether another
		// window is open.
		SetAllBtnLink(ValWinActiveCheck);

		SetBtnLink("BtnMessage", OnTapMessage);
		SetBtnLink("BtnFriend", OnTapFriend);
		//開いたら一行目のデータを開く
		OnOpen();
	}
	protected override void OnOpen()
	{
		// Both data objects are fetched again here because Start and other screens call OnOpen,
		// and the data may have changed since.
		m_Data = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataMessage>();
		m_DataF = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataFriendMessage>();

		m_PgNo = 0;
		// Starts on page 0 and fills the plates from the cached message IDs. The `true` argument
		// marks these as received messages rather than requests.
		PlateInit(m_Data.IDList(), true);
		if (m_SprEx_Mes != null)
		{
			m_SprEx_Mes.SetActive(false);
		}
		if (m_SprEx_Fri != null)
		{
			m_SprEx_Fri.SetActive(false);
		}

		// The plates are hidden until Update sees the Stay state. This keeps them out of view
		// while the window is still opening.
		if (m_PltList != null)
		{
			m_PltCheck = true;
			ActivePlate(m_PltList.Count, false);
		}

		SetBtnSprite("BtnMessage", btnname[1]);
		SetBtnSprite("BtnFriend", btnname[0]);
		SetLabelText("LblTitle", titlename[0]);
		SetLabelText("LblShadow", titlename[0]);
	}

	void Update()
	{
		//メニューがStayじゃなかったらreturn
		if (m_MenuWindow.State != MenuListView.WindowState.Stay)
		{
			// Nothing below runs while the window is opening or closing, and that includes the
			// deferred plate display.
			return;
		}

		AndroidEscape();

		// Shows exactly as many plates as the current page's data has IDs, then rewinds the scroll
		// view and re-lays out the grid.
		if (m_PltCheck)
		{
			m_PltCheck = false;
			if (m_PgNo == 0)
			{
				ActivePlate(m_Data.IDList().Count, true);
			}
			if (m_PgNo == 1)
			{
				ActivePlate(m_DataF.IDList().Count, true);
			}

			Scroll.transform.localPosition = pos;
			Scroll.SetDragAmount(0f, 0f, true);
			Panel.clipOffset = Vector2.zero;
			Grid.Reposition();
		}

		if (m_SprEx_Mes != null)
		{
			// When the message data reports nothing new, the user-level message flag is cleared
			// first. The badge then mirrors that flag.
			if (!SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataMessage>().IsNew())
			{
				SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().Message_End();
			}
			m_SprEx_Mes.SetActive(SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().IsMessage());
		}

		if (m_SprEx_Fri != null)
		{
			// Same rule for the request tab, using the cooperation flag in MenuDataUser.
			if (!SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataFriendMessage>().IsNew())
			{
				SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().MessageCoop_End();
			}
			m_SprEx_Fri.SetActive(SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().IsMessage_Coop());
		}
		// Dragging the list is disabled whenever another menu window is active.
		Scroll.enabled = ValWinActiveCheck();
	}
	/// <summary>
	/// The back key leaves the screen only when the window is settled, no other window is open and
	/// no communication is running. Any one of these checks returning early keeps the screen open.
	/// </summary>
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
		//開いているWindowがって、かつCommまでの巻き添えが處理しきれないので、抜けるタイミングを作らないようにしておく
		if (SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive())
		{
			return;
		}
		if (IsComm())
		{
			return;
		}
		GoHome();
	}

	public override void OnTapClose()
	{
		// Marks the current tab's data as checked and clears that tab's user flag before the base
		// close runs. The other tab's flags are left as they are.
		if (m_PgNo == 0) {
			SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataMessage>().CheckNew();
			SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().Message_End();
		}
		else {
			SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataFriendMessage>().CheckNew();
			SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().MessageCoop_End();
		}
		base.OnTapClose();
	}

	/// <summary>
	/// 各プレートイベントの呼び出し
	/// </summary>
	public void OnTapPlate()
	{
		// On the request tab a plate tap opens the send window and wires its three callbacks back
		// into this screen. On the message tab it claims the selected message instead.
		if (m_PgNo != 0)
		{
			// If MenuOpen returns true, no new window is created and no callbacks are rewired.
			if (!SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinMessageSend>()) {
				GameObject obj = NGUITools.AddChild( m_Parent, m_WinMessageSend);
				WinMessageSend win = obj.GetComponent<WinMessageSend>();
				win.WinOpenFriendList = OpenFriendList;
				win.CommCoop = CommCoop;
				win.CommDeleteClose = CommDeleteClose;
			}
			return;
		}
		// Started by name, so renaming CommGetMessage would break this call with no compile error.
		// The same holds for every string-started coroutine here.
		StartCoroutine("CommGetMessage");
	}

	public bool ValWinActiveCheck()
	{
		// True only while MenuManager reports no window active. Plates and buttons use it to
		// ignore taps while another window is open.
		return !(SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive());
	}

	public void OnTapMessage()
	{
		StartCoroutine("CommMessageList");
	}

	public void OnTapFriend()
	{
		// The request tab needs both an active Facebook login and a link recorded in AppData. If
		// either is missing, the link flow runs instead of the fetch.
		if (!SingletonMonoBehaviour<FacebookManager>.Instance.isLogin() || !AppData.Doc.IsFbLink())
		{
			StartCoroutine("NotBeenFBLink");
			return;
		}
		StartCoroutine("CommFriendMessageList");
	}

	/// <summary>
	/// 協力要請メッセージの確認
	/// </summary>
	public void CommCoop()
	{
		StartCoroutine("_CommPointChangeCoop");
	}
	/// <summary>
	/// 協力要請メッセージの削除
	/// </summary>
	public void CommDeleteClose()
	{
		StartCoroutine("_CommDeleteClose");
	}

	/// <summary>
	/// フレンドリスト画面の呼び出し
	/// </summary>
	public void OpenFriendList()
	{
		StartCoroutine("_OpenFriendList");
	}

	IEnumerator _OpenFriendList()
	{
		// DeleyOpen_OtherStart and DeleyOpen_OtherEnd bracket the swap from the current window to
		// the friend list.
		SingletonMonoBehaviour<MenuManager>.Instance.DeleyOpen_OtherStart();
		SingletonMonoBehaviour<MenuManager>.Instance.WinClose();
		do
		{
			yield return 0;
		} while (SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive_Check());

		GHData.Doc.FriendListCollectionOnedari();

		WinFriendList wm;
		// Whether the friend list is newly created or already open, its MessageUpdate callback is
		// pointed at FriendMessageUpdate.
		if (!SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinFriendList>())
		{
			GameObject obj = NGUITools.AddChild(m_Parent, m_WinFriendList);
			wm = obj.GetComponent<WinFriendList>();
			wm.MessageUpdate = FriendMessageUpdate;
		}
		else
		{
			wm = SingletonMonoBehaviour<MenuManager>.Instance.GetMenuClassActive<WinFriendList>();
			wm.MessageUpdate = FriendMessageUpdate;
		}

		SingletonMonoBehaviour<MenuManager>.Instance.DeleyOpen_OtherEnd();
	}
	
	/// <summary>
	/// 本画面でOnedari申請を受けたときのコールバック
	/// 更新処理をする
	/// </summary>
	public void FriendMessageUpdate()
	{
		// Rewinds the scroll view, shows as many plates as there are current request IDs, then
		// rebinds them to the request list.
		Scroll.SetDragAmount(0f, 0f, true);
		Scroll.transform.localPosition = pos;
		Panel.clipOffset = Vector2.zero;
		m_DataF = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataFriendMessage>();
		ActivePlate(m_DataF.IDList().Count, true);
		PlateInit(m_DataF.IDList(), false);

	}

	/// <summary>
	/// When not logged in, it starts a Facebook login and polls LoginState every frame. Cancel and
	/// error both show the FB_CANCELED popup, wait until it closes and stop. When already logged in
	/// but not linked, it goes straight to the link window.
	/// </summary>
	IEnumerator NotBeenFBLink() {
		if (!SingletonMonoBehaviour<FacebookManager>.Instance.isLogin())
		{
			//Read PermissionLogin 実行
			SingletonMonoBehaviour<FacebookManager>.Instance.Login();

			yield return null;
			FacebookManager.LOGIN_STATE ls = FacebookManager.LOGIN_STATE.LOGIN_STATE_NONE;
			while (true)
			{
				ls = (FacebookManager.LOGIN_STATE)SingletonMonoBehaviour<FacebookManager>.Instance.LoginState;

				if (ls == FacebookManager.LOGIN_STATE.LOGIN_STATE_SUCCESS)
				{
					break;
				}
				else if (ls == FacebookManager.LOGIN_STATE.LOGIN_STATE_CANCEL)
				{
					SingletonMonoBehaviour<SysPopManager>.Instance.Show(TextUtility.ID.FB_CANCELED, string.Empty);
					yield return null;
					while (SingletonMonoBehaviour<SysPopManager>.Instance.IsShow())
					{
						yield return null;
					}
					yield break;
				}
				else if (ls == FacebookManager.LOGIN_STATE.LOGIN_STATE_ERROR)
				{
					SingletonMonoBehaviour<SysPopManager>.Instance.Show(TextUtility.ID.FB_CANCELED, string.Empty);
					yield return null;
					while (SingletonMonoBehaviour<SysPopManager>.Instance.IsShow())
					{
						yield return null;
					}
					yield break;
				}
				yield return null;
			}
		}
		
		// Checked again after the polling loop, so the link window opens only with a live login.
		if (!SingletonMonoBehaviour<FacebookManager>.Instance.isLogin())
		{
			SingletonMonoBehaviour<SysPopManager>.Instance.Show(TextUtility.ID.FB_CANCELED, string.Empty);
			yield return null;
			while (SingletonMonoBehaviour<SysPopManager>.Instance.IsShow())
			{
				yield return null;
			}
			yield break;
		}

		if (!SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinLinkFB>()) {
			GameObject obj = NGUITools.AddChild( m_Parent, m_WinLinkFB);
			obj.AddComponent<WinLinkFB>();
		}
		yield break;
	}

	/// <summary>
	/// メッセージ、メッセージID配列、取得か要請か
	/// </summary>
	/// <param name="dt"></param>
	/// <param name="type"></param>
	void PlateInit(List<string> dt, bool type)
	{
		// First call creates one plate per ID. The growth loop below then has nothing left to add.
		if (m_PltList == null) {
			m_PltList = new List<PltMessageBox>();
			for (int i = 0; i < dt.Count; i++) {
				CreatePlate(i);
			}
		}
		// Example: with 5 pooled plates and 7 IDs, plates 5 and 6 are created. With 3 IDs instead,
		// plates 0 to 2 are bound and shown, and plates 3 and 4 are hidden.
		if (m_PltList.Count < dt.Count) {
			for (int i = m_PltList.Count; i < dt.Count; i++) {
				CreatePlate( i );
			}
		}

		for (int i = 0; i < dt.Count; i++) {
			m_PltList[i].OnInit( dt[i], type );
			m_PltList[i].SetActive( true);
		}
		for (int i = dt.Count; i < m_PltList.Count; i++) {
			m_PltList[i].SetActive( false);
		}
		Grid.Reposition();
	}
	/// <summary>
	/// Example: with a prefab named "Plt" and i = 2, the object is named "Plt2".
	/// </summary>
	void CreatePlate( int i ) {
		GameObject obj = NGUITools.AddChild(Grid.gameObject, PlatePrefab);
		PltMessageBox plt = obj.GetComponent<PltMessageBox>();
		obj.name = PlatePrefab.name + i.ToString();
		plt.EventInit();
		plt.OnEventInit( null, ValWinActiveCheck );
		// Every plate shares the argument-less OnTapPlate handler. The coroutines read which
		// message was chosen from GHData.Doc.MessageSelect().
		plt.SelectMessage = OnTapPlate;
		plt.SetAllBtnValidEvent(IsEnable);
		m_PltList.Add( plt);
	}

	/// <summary>
	/// プレート表示切替
	/// </summary>
	/// <param name="max"></param>
	/// <param name="vis"></param>
	void ActivePlate(int max, bool vis)
	{
		// Before the first PlateInit there is no pool, so nothing is toggled.
		if (m_PltList == null)
		{
			return;
		}
		// Only the first max plates are changed, and the rest keep their state.
		for (int i = 0; i < max; i++)
		{
			m_PltList[i].SetActive(vis);
		}
	}

	/// <summary>
	/// メッセージ全リスト
	/// </summary>
	/// <returns></returns>
	IEnumerator CommMessageList()
	{
		// Connects, polls each frame until done, then either reports the error or stores the
		// result. The other request coroutines follow the same pattern.
		NWMessageList nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWMessageList>();
		NetWorkSysPopStep nwpop = new NetWorkSysPopStep();
		nw.Connect();
		while (!nw.isDone())
		{
			yield return 0;
		}
		// On a network error it waits for the popup, releases the network object and leaves the
		// screen through GoHome.
		if (nwpop.ShowNetWorkError(nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.CLOSE)) {
			while (nwpop.IsSysPopShow()) {
				yield return 0;
			}
			//親をクローズ
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWMessageList>();
			GoHome();
			yield break;
		}

		// The response is copied into MenuDataMessage before the network object is released.
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataMessage>().SetData(nw);
		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWMessageList>();

		m_Data = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataMessage>();
		Scroll.SetDragAmount(0f, 0f, true);
		Scroll.transform.localPosition = pos;
		Panel.clipOffset = Vector2.zero;
		// Switches to page 0 only after a successful fetch, so a failed fetch leaves the tab state
		// unchanged.
		m_PgNo = 0;
		PlateInit(m_Data.IDList(), true);

		SetBtnSprite("BtnMessage", btnname[1]);
		SetBtnSprite("BtnFriend", btnname[0]);
		SetLabelText("LblTitle", titlename[0]);
		SetLabelText("LblShadow", titlename[0]);
		yield break;
	}

	/// <summary>
	///  協力要請メッセージリスト
	/// </summary>
	/// <returns></returns>
	IEnumerator CommFriendMessageList()
	{
		string fbac = SingletonMonoBehaviour<FacebookManager>.Instance.GetUserID();
		string fbtkn = SingletonMonoBehaviour<FacebookManager>.Instance.GetAccessToken();

		NWFriendMessage nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWFriendMessage>();
		NetWorkSysPopStep nwpop = new NetWorkSysPopStep();

		nw.Connect(fbac, fbtkn);
		while (!nw.isDone())
		{
			yield return 0;
		}

		if (nwpop.ShowNetWorkError(nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.CLOSE))
		{
			while (nwpop.IsSysPopShow())
			{
				yield return 0;
			}
			//親をクローズ
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWFriendMessage>();
			GoHome();
			yield break;
		}


		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataFriendMessage>().SetData(nw);
		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWFriendMessage>();

		m_DataF = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataFriendMessage>();

		// Adds the fetched request count to the user's cooperation counter.
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().MessageCoop_Add(m_DataF.IDList().Count);

		Scroll.SetDragAmount(0f, 0f, true);
		Scroll.transform.localPosition = pos;
		Panel.clipOffset = Vector2.zero;

		m_PgNo = 1;
		PlateInit(m_DataF.IDList(), false);

		SetBtnSprite("BtnMessage", btnname[0]);
		SetBtnSprite("BtnFriend", btnname[1]);
		SetLabelText("LblTitle", titlename[1]);
		SetLabelText("LblShadow", titlename[1]);

		yield break;
	}

	/// <summary>
	///  アイテムGET処理
	/// </summary>
	/// <returns></returns>
	IEnumerator CommGetMessage()
	{
		// Parses the selected message ID with StringConvert.GetInt, passing 0 as its second
		// argument.
		int m_ID = StringConvert.GetInt(GHData.Doc.MessageSelect(), 0);
		NWPresent nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWPresent>();
		NetWorkSysPopStep nwpop = new NetWorkSysPopStep();
		nw.Connect(m_ID);
		while (!nw.isDone())
		{
			yield return 0;
		}


		if (nwpop.ShowNetWorkError(nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.CLOSE))
		{
			while (nwpop.IsSysPopShow())
			{
				yield return 0;
			}
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWPresent>();

			// On failure the selection is cleared and no reward is applied.
			GHData.Doc.MessageSet(string.Empty);
			yield break;
		}

		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWPresent>();

		// The message state is updated before FindData, and the reward counter is lowered before
		// the reward is applied.
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataMessage>().SetState(m_ID.ToString());
		m_Data = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataMessage>();
		MenuDataMessage.Message mesdt = m_Data.FindData(m_ID.ToString());
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().Message_Dec();

		bool colmes = false;
		switch(mesdt.Type)
		{
		// Messages from the operator carry no reward, so nothing is added.
		case NWMessageList.PresentType.ADMIN:
			// 運営
			break;
		case NWMessageList.PresentType.GOLD:
			//金加算
			SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().Gold_Add(mesdt.Num);
			break;
		case NWMessageList.PresentType.BALL:
			//ボール加算
			SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataSeishunBall>().BallAdd(mesdt.ItemID, mesdt.Num);
			break;
		case NWMessageList.PresentType.ITEM:
			//アイテム加算
			SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataItem>().ItemAdd(mesdt.ItemID, mesdt.Num);
			break;
		case NWMessageList.PresentType.TICKET:
			//チケット加算
			SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().ChargeTicket_Add(mesdt.Num);
			break;
		case NWMessageList.PresentType.COIN:
			//コイン加算
			SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().SeishunCoin_Add(mesdt.Num);
			break;
		case NWMessageList.PresentType.COLLECTION:
			//コレクション加算
			colmes = true;
			SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataClctItem>().NumAdd(mesdt.ItemID, mesdt.Num);
			break;
		case NWMessageList.PresentType.AVATAR:
			//アバター加算
			TsvRecAvatarSet avater = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblAvatarSet, TsvRecAvatarSet>(false).Find(string.Format( "AVT_S_{0:000}", mesdt.ItemID));
			int head = StringConvert.GetSym2Int( avater.AvatarIdHead, "AVT_", 0);
			int top = StringConvert.GetSym2Int(avater.AvatarIdBody, "AVT_", 0);
			int bottom = StringConvert.GetSym2Int(avater.AvatarIdLeg, "AVT_", 0);
			SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataAvatar>().SetData_SetPresent(head, top, bottom, true);
			break;
		}

		// Rebinds the plates from the updated message data, so the claimed message's new state
		// shows.
		PlateInit(m_Data.IDList(), true);

		//コレクション加算
		if (colmes) {
			// Waits until no other window is active, then opens the collection result window. On
			// this path the selection is not cleared.
			while (SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive()) {
				yield return 0;
			}

			if (!SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinMessageGet>())
			{
				GameObject obj = NGUITools.AddChild(m_Parent, m_WinMessageGet);
				obj.AddComponent<WinMessageGet>();
			}
			yield break;
		}

		GHData.Doc.MessageSet( string.Empty );
		yield break;
	}

	IEnumerator _CommPointChangeCoop()
	{
		// Sends an agreement (ArgAgree = true) for the selected request, built from its world,
		// zone and friend account.
		string fbac = SingletonMonoBehaviour<FacebookManager>.Instance.GetUserID();
		string fbtkn = SingletonMonoBehaviour<FacebookManager>.Instance.GetAccessToken();
		string checkID = GHData.Doc.MessageSelect();

		MenuDataFriendMessage.FriendMessage dt = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataFriendMessage>().FindData(checkID);

		NWFriendMessageAgree.NorikaeFriendAgreeRecord agrec = new NWFriendMessageAgree.NorikaeFriendAgreeRecord();
		agrec.ArgWorldID = dt.WorldID;
		agrec.ArgZoneID = dt.ZoneID;
		agrec.ArgFBAccount = dt.FriendFBAccount;
		agrec.ArgAgree = true;

		NWFriendMessageAgree nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWFriendMessageAgree>();
		NetWorkSysPopStep nwpop = new NetWorkSysPopStep();

		nw.Connect(fbac, fbtkn, agrec);
		while (!nw.isDone())
		{
			yield return 0;
		}

		// On error the network object is released and the selection is kept.
		if (nwpop.ShowNetWorkError(nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.CLOSE))
		{
			while (nwpop.IsSysPopShow())
			{
				yield return 0;
			}
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWFriendMessageAgree>();
			yield break;
		}
		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWFriendMessageAgree>();

		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataFriendMessage>().SetState(checkID);
		m_DataF = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataFriendMessage>();

		// The confirmation popup is shown and the plates are rebuilt while it is visible. Only
		// after it closes are the open window and the selection cleared.
		SingletonMonoBehaviour<SysPopManager>.Instance.Show(TextUtility.ID.TRANSFER_FRIEND_COOPERATE, string.Empty);
		PlateInit(m_DataF.IDList(), false);

		while (SingletonMonoBehaviour<SysPopManager>.Instance.IsShow())
		{
			yield return 0;
		}

		SingletonMonoBehaviour<MenuManager>.Instance.WinClose();
		GHData.Doc.MessageSet(string.Empty);
		yield break;
	}

	IEnumerator _CommDeleteClose()
	{
		string fbac = SingletonMonoBehaviour<FacebookManager>.Instance.GetUserID();
		string fbtkn = SingletonMonoBehaviour<FacebookManager>.Instance.GetAccessToken();
		string checkID = GHData.Doc.MessageSelect();

		MenuDataFriendMessage.FriendMessage dt = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataFriendMessage>().FindData(checkID);

		// The cooperation counter is lowered before the decline request is sent, whatever the
		// result of that request.
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().MessageCoop_Dec();

		NWFriendMessageAgree nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWFriendMessageAgree>();
		NetWorkSysPopStep nwpop = new NetWorkSysPopStep();

		// A MessageType of 0 is declined with an OnedariAgreeRecord that does not execute the
		// present. Any other type is declined with a NorikaeFriendAgreeRecord whose ArgAgree is
		// false.
		if (dt.MessageType == 0) {
			NWFriendMessageAgree.OnedariAgreeRecord agrec = new NWFriendMessageAgree.OnedariAgreeRecord();
			agrec.ArgClctitemID = dt.ClctitemID;
			agrec.ArgFBAccount = dt.FriendFBAccount;
			agrec.ArgExecutePresent = false;
		
			nw.Connect(fbac, fbtkn, agrec);
		}
		else {
			NWFriendMessageAgree.NorikaeFriendAgreeRecord agrec = new NWFriendMessageAgree.NorikaeFriendAgreeRecord();
			agrec.ArgWorldID = dt.WorldID;
			agrec.ArgZoneID = dt.ZoneID;
			agrec.ArgFBAccount = dt.FriendFBAccount;
			agrec.ArgAgree = false;
		
			nw.Connect(fbac, fbtkn, agrec);
		}
		while (!nw.isDone())
		{
			yield return 0;
		}

		if (nwpop.ShowNetWorkError(nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.CLOSE))
		{
			while (nwpop.IsSysPopShow())
			{
				yield return 0;
			}			
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWFriendMessageAgree>();
			yield break;
		}
		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWFriendMessageAgree>();

		// On success the request's state is updated and the plates are rebuilt, then the open
		// window is closed and the selection cleared.
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataFriendMessage>().SetState(checkID);
		m_DataF = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataFriendMessage>();

		PlateInit(m_DataF.IDList(), false);

		SingletonMonoBehaviour<MenuManager>.Instance.WinClose();
		GHData.Doc.MessageSet(string.Empty);
		yield break;
	}

}
