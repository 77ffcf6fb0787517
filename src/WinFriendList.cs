/*
 * Window that lists friends as checkable plates and sends either a present ticket or a collection
 * item to the checked friends, depending on the list type read from GHData.Doc. Opening sets a
 * flag that the next Update consumes once the window reaches its Stay state, filling a reusable
 * plate pool from MenuDataFriend.FindSearch; the search button refills the pool using the input
 * text. The present button is enabled only while at least one friend is checked, and it starts one
 * of two coroutines. Each coroutine polls a network request every frame, shows any error popup and
 * releases the request object. On success the coroutines update local menu data and close the
 * window, and for the collection list types the close can reopen WinMessageSend or WinCollection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WinFriendList : MenuBase
{
	//=========================================================================
	// public
	//=========================================================================
	//メッセージボックス
	public EventDelegate.Callback MessageUpdate;
	//=========================================================================
	// public 変数
	//=========================================================================
	public UIScrollView Scroll;
	public UIGrid		Grid;
	/// <summary>
	/// Each plate is instantiated from this prefab under Grid and named with the prefab name plus
	/// its pool index.
	/// </summary>
	public GameObject	PlatePrefab;
	//=========================================================================
	// private
	//=========================================================================
	private List<PltFriend> m_PltList = null;
	/// <summary>
	/// Set by OnOpen and cleared by the first Update that runs in the Stay state, so the plate list
	/// is rebuilt once per opening instead of every frame.
	/// </summary>
	private bool m_PltCheck = false;
	/// <summary>
	/// Found among this object's children in Awake; its text is the search term, and Update
	/// switches it and its collider off while a system popup is shown.
	/// </summary>
	private UIInput m_Input = null;
	//=========================================================================
	// readonly内部定数
	//=========================================================================
	private readonly string[]btnname = new string[]{ "送信","プレゼント","おねだり" };
	/// <summary>
	/// Indexed in parallel with btnname: the ticket list uses index 0 and both collection list
	/// types use index 1.
	/// </summary>
	private readonly string[]titlename = new string[]{ "プレゼント切符送信","コレクションプレゼント","コレクションおねだり" };
	//=========================================================================
	// public関数
	//=========================================================================

	protected override void Awake()
	{
		base.Awake();

		m_Input = gameObject.GetComponentInChildren<UIInput>();
	}

	protected override void Start()
	{
		base.Start();

		//==================================
		// ボタンイベントLink
		//==================================
		SetSyspopCheck();
		SetBtnLink("BtnPresent",
			new EventDelegate.Callback(OnTapPresent),
			new ButtonBase.valid(ValPresent));
		SetBtnLink("BtnSearch",
			new EventDelegate.Callback(OnTapSearch));
		SetAllBtnLink(new ButtonBase.valid(IsEnable));
		//==================================
		// 初期化
		//==================================
		OnOpen();
	}

	//---------------------------------------------------------------------
	// メニューが開いた時に通知
	// @param  none
	// @return none
	//---------------------------------------------------------------------
	protected override void OnOpen()
	{
		m_PltCheck = true;

		// Hides the plates kept from the previous opening; Update refills them after the window
		// settles.
		if (m_PltList != null)
			ActivePlate(m_PltList.Count,false);

		GHData.FriendListType bk = GHData.Doc.IsFriendListType();
		switch (bk)
		{
			case GHData.FriendListType.Ticket:
				SetLabelText("LblTitle",titlename[0]);
				SetBtnText("BtnPresent",btnname[0]);
				// The ticket list starts with every friend checked.
				SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataFriend>().CheckAll();
				break;
			case GHData.FriendListType.CollectionPresent:
			case GHData.FriendListType.CollectionOnedari:
				SetLabelText("LblTitle",titlename[1]);
				SetBtnText("BtnPresent",btnname[1]);
				break;
		}
	}
	
	/// <summary>
	///  OnUpdate function
	/// </summary>
	private void Update()
	{
		// システムポップアップ表示中はテキスト入力を無効に
		if (m_Input != null)
		{
			bool vis = SingletonMonoBehaviour<SysPopManager>.Instance.IsShow();
			m_Input.enabled = !vis;
			m_Input.GetComponent<Collider2D>().enabled = !vis;
		}

		// Everything below waits for the Stay state, so the one-time plate fill is deferred until
		// then.
		if (m_MenuWindow.State != MenuListView.WindowState.Stay)
		{
			return;
		}


		if (m_PltCheck)
		{
			m_PltCheck = false;
			bool sh = GHData.Doc.IsFriendListType() == GHData.FriendListType.Ticket;
			// The second argument is true only for the ticket list type.
			PlateInit(SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataFriend>().FindSearch(string.Empty,sh));
			
		}

		//==================================
		// Androidバック処理
		//==================================
		AndroidEscape();
		//==================================
	}


	//---------------------------------------------------------------------
	// ×ボタンを押したアクション(オーバーライド)
	//---------------------------------------------------------------------
	public override void OnTapClose()
	{
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataFriend>().CheckReset();

		// Only the collection list types return to a previous window, and both checks run
		// independently, so both reopenings can happen in one close.
		if(GHData.Doc.IsFriendListType() != GHData.FriendListType.Ticket)
		{
			if(SingletonMonoBehaviour<MenuManager>.Instance.IsMenuClassActive<ListMessageBox>())
			{
				SingletonMonoBehaviour<MenuManager>.Instance.DeleyOpen<WinMessageSend>();
			}
			if(SingletonMonoBehaviour<MenuManager>.Instance.IsMenuClassActive<ListCollection>())
			{
				GHData.Doc.CollectionItemSet("0");
				SingletonMonoBehaviour<MenuManager>.Instance.DeleyOpen<WinCollection>();
			}
		}

		GHData.Doc.TicketPresentSet(false);
		base.OnTapClose();
	}
	
	//---------------------------------------------------------------------
	// プレゼントタップ
	//---------------------------------------------------------------------
	public void OnTapPresent()
	{
		if(GHData.Doc.IsFriendListType() == GHData.FriendListType.Ticket)
		{
			// The coroutines are started by name, so renaming CommTicketPresent or
			// CommCollectionPresent also requires changing these strings.
			StartCoroutine("CommTicketPresent");
		}
		else
		{
			StartCoroutine("CommCollectionPresent");
		}
	}

	//---------------------------------------------------------------------
	// ボタン有効イベント
	//---------------------------------------------------------------------
	public bool ValPresent()
	{
		// チェックが一つでもあったら
		if (SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataFriend>().IsCheck_All() > 0)
		{
			return true;
		}

		return false;
	}

	//---------------------------------------------------------------------
	// 検索ボタンタップ (コールバック)
	//---------------------------------------------------------------------
	public void OnTapSearch()
	{
		bool tkf = false;
		if(GHData.Doc.IsFriendListType() == GHData.FriendListType.Ticket)
		{
			tkf = true;
		}
		// Uses the current input text; the ticket flag is derived the same way as in Update.
		PlateInit(SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataFriend>().FindSearch(m_Input.value,tkf));
	}


	/// <summary>
	/// Plates form a pool that grows but is never destroyed. For example, a first call with 5
	/// entries creates 5 plates; a later call with 3 fills plates 0 to 2 and hides plates 3 and 4;
	/// a call with 7 then creates plates 5 and 6 before filling all seven.
	/// </summary>
	private void PlateInit(List<string>dt)
	{
		// 初回はプレートを作成
		if (m_PltList == null)
		{
			m_PltList = new List<PltFriend>();
			
			// 作れる分だけループして作成
			for (int i = 0; i < dt.Count; ++i)
			{
				CreatePlate(i);
			}
		}
		
		// 作成分よりデータの数が多かったら超えた分作成
		if (m_PltList.Count < dt.Count)
		{
			// Skipped right after the first-time creation, because the pool then already matches
			// dt.Count.
			for (int i = m_PltList.Count; i < dt.Count; ++i)
			{
				CreatePlate(i);
			}
		}
		// データ数分初期化
		for (int i = 0; i < dt.Count; ++i)
		{
			// Each plate is filled with its entry before being activated, and the grid is
			// repositioned after the hiding loop below.
			m_PltList[i].OnInit(dt[i]);
			m_PltList[i].SetActive(true);
		}
		// 超えたの無効
		for (int i = dt.Count; i < m_PltList.Count; ++i)
		{
			m_PltList[i].SetActive(false);
		}
		
		// 整列
		Grid.Reposition();
	}

	private void CreatePlate(int i)
	{
		// NGUITools.AddChild parents the new instance under the grid, so Grid.Reposition lays it
		// out.
		GameObject obj = NGUITools.AddChild(Grid.gameObject, PlatePrefab);
		PltFriend plt = obj.AddComponent<PltFriend>();
		obj.name = PlatePrefab.name + i;
		// Plate buttons use the same IsEnable check that Start links to the window buttons.
		plt.SetAllBtnValidEvent(new ButtonBase.valid(IsEnable));
		m_PltList.Add(plt);
	}

	/// <summary>
	/// max must not exceed the pool size; OnOpen passes the full count.
	/// </summary>
	private void ActivePlate(int max ,bool vis)
	{
		if (m_PltList == null)
			return;

		for (int i = 0; i < max; ++i)
		{
			m_PltList[i].SetActive(vis);
		}
	}

	//---------------------------------------------------------------------------
	//プレゼント切符を送るの通信
	//---------------------------------------------------------------------------
		private IEnumerator CommTicketPresent()
	{
		// The user ID and access token are sent with the request in both coroutines.
		string fbac = SingletonMonoBehaviour<FacebookManager>.Instance.GetUserID();
		string fbtkn = SingletonMonoBehaviour<FacebookManager>.Instance.GetAccessToken();
	
		List<MenuDataFriend.Friend> dt = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataFriend>().FindSendData();
		// Holds one user ID per friend returned by FindSendData, in the same order.
		string[] friid = new string[dt.Count];
		for (int i = 0; i < dt.Count; ++i)
			friid[i] = dt[i].UserID;
		
		// NW
		NWPresentLifeCoin nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWPresentLifeCoin>();
		NetWorkSysPopStep nwpop = new NetWorkSysPopStep();
		
		// 通信開始
		nw.Connect(fbac, fbtkn, friid);
		
		// 通信が終わるまで待機
		while (!nw.isDone())
			yield return 0;
		
		// エラーダイアログ表示
		if(nwpop.ShowNetWorkError(nw.GetErrorStatus(),NetWorkSysPopStep.SYSPOP_KIND.CLOSE))
		{
			// On an error the window stays open with the checks kept, and the request object is
			// released only after the popup closes.
			while (nwpop.IsSysPopShow())
				yield return 0;
			
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWPresentLifeCoin>();
			yield break;
		}
		
		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWPresentLifeCoin>();
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().ChargeTicketPresent_End();
		// データ状態変更
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataFriend>().SetState();
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataFriend>().CheckReset();
		// OnTapClose resets the checks again, clears the ticket-present flag and closes the window
		// through the base class.
		OnTapClose();


		yield break;
	}//CommTicketPresent

	//---------------------------------------------------------------------------
	//コレクションプレゼント/コレクションおねだり返信の通信
	//---------------------------------------------------------------------------
	private IEnumerator CommCollectionPresent()
	{ 
		//アイテムIDを取得
		int ci_id = StringConvert.GetSym2Int(GHData.Doc.CollectionItemSelect(), "CI_");
		
		string fbac = SingletonMonoBehaviour<FacebookManager>.Instance.GetUserID();
		string fbtkn = SingletonMonoBehaviour<FacebookManager>.Instance.GetAccessToken();
		
		//リストから対象フレンドを取得
		string f_id = string.Empty;
		List<MenuDataFriend.Friend> friendID = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataFriend>().FindSendData();
		// Only the first selected friend is used; with none selected, f_id stays empty.
		if (friendID.Count > 0)
			f_id = friendID[0].UserID;
		
		
		// エラーダイアログ用
		NetWorkSysPopStep nwpop = new NetWorkSysPopStep();
		
		// コレクションおねだりからの場合
		if (GHData.Doc.IsFriendListType() == GHData.FriendListType.CollectionOnedari)
		{
			// 相手のメッセージが交換可能だったらコレクション交換
			string checkID = GHData.Doc.MessageSelect();
			MenuDataFriendMessage.FriendMessage dt = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataFriendMessage>().FindData(checkID);
			
			//おねだり承認情報
			NWFriendMessageAgree.OnedariAgreeRecord agrec = new NWFriendMessageAgree.OnedariAgreeRecord();
			
			//--------------------
			// 引数のセット
			//--------------------
			agrec.ArgClctitemID = dt.ClctitemID;
			agrec.ArgFBAccount = dt.FriendFBAccount;
			agrec.ArgExecutePresent = false;
			// Takes the part of the message ID after the first underscore, so an ID "A_B" gives
			// "B"; with no underscore, IndexOf returns -1 and the whole ID is used.
			string mesfid = checkID.Substring(checkID.IndexOf("_") + 1);
			// The return present is carried out only when the selected item equals the message's
			// item and the selected friend equals that ID part; otherwise the agree request is
			// sent with ArgExecutePresent false.
			if (ci_id.Equals(agrec.ArgClctitemID) && f_id.Equals(mesfid))
			{
				agrec.ArgExecutePresent = true;
			}
			
			NWFriendMessageAgree nwf = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWFriendMessageAgree>();
			//----------------
			// 通信を開始
			//----------------
			nwf.Connect(fbac, fbtkn, agrec);
			//----------------
			// 受け取り完了
			//----------------
			while(!nwf.isDone())
				yield return 0;
			//----------------
			// NW終了
			//----------------
			if(nwpop.ShowNetWorkError(nwf.GetErrorStatus(),NetWorkSysPopStep.SYSPOP_KIND.CLOSE))
			{
				// システムポップアップが出力中
				while (nwpop.IsSysPopShow())
					yield return 0;
				
				// On an error, neither the message state nor the counts are changed.
				SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWFriendMessageAgree>();
				yield break;
			}
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWFriendMessageAgree>();
			
			
			//-----------------------
			//送信データのみ更新
			//-----------------------
			
			//状態変化
			SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataFriendMessage>().SetState(checkID);
			// メッセージ数の減算
			SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().MessageCoop_Dec();
			// The message is marked, the cooperation message count is decremented and the
			// selection is cleared only after a successful agree request.
			GHData.Doc.MessageSet(string.Empty);
			
			// 呼び出し元更新
			if (MessageUpdate != null)
			{
				MessageUpdate.Invoke();
			}
			
			// お返し実行
			if (agrec.ArgExecutePresent)
			{
				// Removes one of the given item from the local count.
				SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataClctItem>().NumDec(ci_id);
				
				// Called before the series and item selections are cleared below, because
				// Present_KPI reads both.
				Present_KPI();
				
				GHData.Doc.CollectionSeriesSet(string.Empty);
				GHData.Doc.CollectionItemSet(string.Empty);
				// ダイアログが表示されているなら待機する
				while (SingletonMonoBehaviour<SysPopManager>.Instance.IsShow())
				{
					// Waits for the success popup that Present_KPI shows.
					yield return 0;
				}

				SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataFriend>().CheckReset();
				// base.OnTapClose skips this class's reopening of other windows and its
				// ticket-present reset.
				base.OnTapClose();
				yield break;
			}
		}
		
		
		// Reached for CollectionPresent, and also for CollectionOnedari when the agree request did
		// not carry out the present.
		NWPresentClctItem nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWPresentClctItem>();
		//--------------------
		// 通信を開始
		//--------------------
		nw.Connect(fbac, fbtkn, f_id, ci_id);
		//--------------------
		// 受け取り完了
		//--------------------
		while (!nw.isDone())
			yield return 0;
		//--------------------
		// NW終了
		//--------------------
		// エラーダイアログ表示
		if(nwpop.ShowNetWorkError(nw.GetErrorStatus(),NetWorkSysPopStep.SYSPOP_KIND.CLOSE))
		{
			// システムポップアップが出力中
			while (nwpop.IsSysPopShow())
				yield return 0;
			
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWPresentClctItem>();
			yield break;
		}
		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWPresentClctItem>();
		
		
		//--------------------
		// 完了
		//--------------------
		//ローカルデータ減算
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataClctItem>().NumDec(ci_id);
		GHData.Doc.CollectionItemSet(string.Empty);
		
		
		Present_KPI();

		
		// ダイアログが表示されているなら待機する
		while (SingletonMonoBehaviour<SysPopManager>.Instance.IsShow())
		{
			yield return 0;
		}

		// When ListMessageBox is active, the base close is used, so OnTapClose does not reopen
		// WinMessageSend.
		if(SingletonMonoBehaviour<MenuManager>.Instance.IsMenuClassActive<ListMessageBox>())
		{
			base.OnTapClose();
		}
		else
		{
			// selectリセット
			OnTapClose();
		}
		yield break;
	}

	/// <summary>
	/// Sends the collection-present event with the current series and item selections, shows the
	/// success popup and increments the user's collection present count; both coroutines wait for
	/// that popup before closing.
	/// </summary>
	private void Present_KPI ()
	{
		//KPIコレクションキー
		string s_id = GHData.Doc.CollectionSeriesSelect();
		string p_id = GHData.Doc.CollectionItemSelect();
		
		//KPIコレクションプレゼントキー送信
		SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventCollection(TapjoyManager.EventKind.COLLECTION_PRESENTSEND, s_id,p_id);
		//プレゼント成功のシステムポップアップ
		SingletonMonoBehaviour<SysPopManager>.Instance.Show(TextUtility.ID.COLLECTION_PRESENT_SUCCESS,string.Empty);
		//コレクションプレゼント数加算
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().CollectionPresent_Inc();
	}

} // WinFriendList
