/*
 * Runs the continue prompt shown after a stage is failed or the player chooses to give up, as one
 * window with five pages picked by m_PgNo. Start wires buttons to handlers and caches the movie,
 * retry and item-use buttons, then calls OnOpen. When m_PgNo is 0, OnOpen picks a page from the
 * current over type and runs that page's PageInit. Every close path goes through OnTapClose, which
 * runs the matching PageClose to reset m_PgNo and related state, or calls the base close directly
 * when a handler has already chosen the outcome. Retry, give-up and movie choices are handed to
 * the game work UI, and Update keeps the jewel add button's sprite in step with the sale flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ゲームオーバーの続行確認.
/// </summary>
public class WinContinue : MenuBase
{
	/// <summary>
	/// Indexed by page number. Pages 0, 1 and 3 reposition Grid[m_PgNo], so the list must reach
	/// index 3. Only OnEnable skips null entries.
	/// </summary>
	public System.Collections.Generic.List<UIGrid> Grid;
	/// <summary>
	/// Template that CreatePlate clones under the current page's grid, once for each result plate.
	/// </summary>
	public GameObject ResultIconBase;

	/// <summary>
	/// Pool of result plates. It only grows; entries beyond the current result count are hidden,
	/// not destroyed.
	/// </summary>
	private List<PltResultIcon> m_IconList;
	/// <summary>
	/// 0 is the game over menu, 1 the item-use confirm, 2 mission failed, 3 the give-up confirm and
	/// 4 the LobiCheck page. When it is 0, OnOpen recomputes the page from the over type. Any other
	/// value forces that page.
	/// </summary>
	private int m_PgNo; // 表示ページ
	/// <summary>
	/// Filled by PageInit_01 and read by OnTapItemUse, so item use depends on page 1 having been
	/// initialised first.
	/// </summary>
	private string m_ItemID; // アイテムID
	private int m_ItemNum; // アイテム数
	private UISprite m_SprItemIcon;
	private GameObject m_LblNum;
	/// <summary>
	/// Kept as lists because more than one button can share a name; Start collects every match and
	/// the page inits toggle them together.
	/// </summary>
	private List<GameObject> m_BtnMovie;
	private List<GameObject> m_BtnRetry;
	private GameObject m_BtnGiveUpCheckClose;
	/// <summary>
	/// Index 0 is the give-up-check title and index 1 the game over title; PageInit_00 shows
	/// exactly one of them.
	/// </summary>
	private GameObject[] m_LblTitle;

	private TapjoyComponent m_Tapjoy;

	/// <summary>
	/// Copied from the stage data in OnOpen; it picks the event or the normal analytics kind in
	/// every send.
	/// </summary>
	private bool IsEventArea;

	private List<GameStageResult.ResultItem> m_result;

	/// <summary>
	/// Last sale flag applied to the jewel add sprite. Update compares against it so the sprite is
	/// only swapped when the flag changes.
	/// </summary>
	private bool IsSale;

	/// <summary>
	/// Index 0 is used when there is no sale, index 1 during a sale.
	/// </summary>
	private readonly string[] spname = { "PlusButton", "PlusButton_Red" };

	/// <summary>
	/// ジュエルショップを開く.
	/// </summary>
	public EventDelegate.Callback OpenJewelShop;

	/// <summary>
	/// Adds and prepares the video component used for movie retries. If the game UI has a
	/// GameFooter, the jewel shop delegate is bound to the footer's OpenAgeCheck.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		m_Tapjoy = gameObject.AddComponent<TapjoyComponent>();
		m_Tapjoy.SetupForGameRetry();

		GameFooter footer = SingletonMonoBehaviour<GameMainData>.Instance.GetGameUIManager().gameObject.GetComponentInChildren<GameFooter>();
		if (footer != null)
		{
			OpenJewelShop = new EventDelegate.Callback(footer.OpenAgeCheck);
		}

	}
	// 初期化.
	protected override void Start()
	{
		base.Start();
		m_PgNo = 0;
		SetSyspopCheck();
		// ボタンイベント
		SetAllBtnEvent("BtnGiveUpSelect", OnTapGiveUpSelect);
		SetAllBtnEvent("BtnJewelAdd", OnTapJewelBuy);
		SetBtnLink("BtnTicketAdd", OpenTicketRecover);
		SetBtnLink("BtnItemUse", OnTapItemUse);
		SetAllBtnEvent("BtnMovie", OnTapMovie);
		SetAllBtnEvent("BtnRetry", OnTapRetry);
		SetAllBtnEvent("BtnGiveUp", OnTapGiveUp);
		SetBtnLink("BtnYes", OnTapYes);
		SetBtnLink("BtnNo", OnTapNo);
		SetBtnLink("BtnNext", OnTapNext);
		SetBtnLink("BtnTicketRetry", OnTapMissionRetry);
		SetAllBtnEvent("close", null);
		SetAllBtnLink(ValEnable);
		SetAllBtnLink(IsEnable);

		GameObject BtnItemUse = null;
		if (m_BtnMovie == null)
		{
			m_BtnMovie = new List<GameObject>();
		}
		if (m_BtnRetry == null)
		{
			m_BtnRetry = new List<GameObject>();
		}
		// Matches by exact object name. Every BtnMovie and BtnRetry is kept, while for BtnItemUse
		// only the last match is kept.
		foreach (ButtonBase btn in m_ButtonList)
		{
			if (btn.name.Equals("BtnMovie"))
			{
				m_BtnMovie.Add(btn.gameObject);
			}
			if (btn.name.Equals("BtnRetry"))
			{
				m_BtnRetry.Add(btn.gameObject);
			}

			if (btn.name.Equals("BtnItemUse"))
			{
				BtnItemUse = btn.gameObject;
			}
		}
		// Both titles are looked up under the first active root, m_ActiveList[0].
		if (m_LblTitle == null)
		{
			m_LblTitle = new GameObject[2];
			m_LblTitle[0] = FindObj("LblTitleGiveUpCheck", m_ActiveList[0]);
			m_LblTitle[1] = FindObj("LblTitleGameOver", m_ActiveList[0]);
		}

		// The icon and count label are resolved only when an item-use button exists; PageInit_01
		// writes to both.
		if (BtnItemUse != null)
		{
			m_SprItemIcon = FindAny<UISprite>("BtnSprItemUse/SprIcon", BtnItemUse.gameObject);
			m_LblNum = GetLabel("LblNum").gameObject;
		}
		if (m_BtnGiveUpCheckClose == null)
		{
			m_BtnGiveUpCheckClose = FindObj("close", m_ActiveList[0]);
		}

		// Runs after all the caching above, because the page inits use the cached buttons, titles
		// and labels.
		OnOpen();
		BtnInitEnd();
	}
	// オープン.
	protected override void OnOpen()
	{
		// ページチェック
		if (m_PgNo == 0)
		{
			// Example: OptionGiveUp at StageID 1 with FriendSelect 0 opens page 3; at StageID 2 it
			// opens page 0.
			GHData.OverType overType = GHData.Doc.IsOverType();
			switch (overType)
			{
				case GHData.OverType.OptionGiveUp:
					m_PgNo = 0;
					if (GameStageData.Instance.StageID <= 1 && GameStageData.Instance.FriendSelect == 0)
					{
						m_PgNo = 3;
					}
					break;
				// ゲームオーバーメニューページの場合
				case GHData.OverType.GameOver:
					// A game over goes to the item-use page only when the game work UI reports
					// that an item can be used.
					if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkUI.IsEnableUseItem())
					{
						m_PgNo = 1;	// アイテム使用確認ページを開く
					}
					else
					{
						m_PgNo = 0;
					}

					break;
				// ロビ寝確認画面ページの場合
				case GHData.OverType.LobiCheck:
					m_PgNo = 4;
					break;
				case GHData.OverType.MissionRetry:
					m_PgNo = 2;
					break;
			}
		}
		SetActive(m_PgNo, true);
		IsEventArea = GameStageData.Instance.IsEvent;

		// Page 4 has no init. Gold is hidden on pages 0 and 1 and shown on pages 2 to 4.
		switch (m_PgNo)
		{
			// ゲームオーバーメニュー
			case 0:
				PageInit_00();
				GHData.Doc.GoldVisibleSet(false);
				break;
			// アイテム使用確認
			case 1:
				PageInit_01();
				GHData.Doc.GoldVisibleSet(false);
				break;
			// 任務失敗
			case 2:
				PageInit_02();
				GHData.Doc.GoldVisibleSet(true);
				break;
			// 諦めますか画面
			case 3:
				PageInit_03();
				GHData.Doc.GoldVisibleSet(true);
				break;
			// ロビ寝確認画面
			case 4:
				GHData.Doc.GoldVisibleSet(true);

				break;
		}

		// Sets the initial sprite; Update afterwards only reacts to changes in the flag.
		IsSale = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().IsSale();
		if (!IsSale)
		{
			SetAllBtnSprite("BtnJewelAdd", spname[0], true);
		}
		else
		{
			SetAllBtnSprite("BtnJewelAdd", spname[1], true);
		}
	}

	/// <summary>
	/// On the first enable this runs before Start, so m_PgNo still holds its default 0 then. On
	/// page 2 the ticket count is refreshed over the network on every enable.
	/// </summary>
	void OnEnable()
	{
		if (m_PgNo == 2)
		{
			StartCoroutine("CheckTicket");
		}

		for (int i = 0; i < Grid.Count; i++)
		{
			if (Grid[i] != null)
			{
				Grid[i].Reposition();
			}
		}
	}

	/// <summary>
	/// The new modifier hides the base Update, so the base per-frame logic does not run here.
	/// Escape is handled on every page, but pages 3 and 4 skip the sale sprite sync.
	/// </summary>
	new void Update()
	{
		AndroidEscape();

		// 諦めますか確認ページの場合
		if (m_PgNo == 3)
		{
			return;
		}
		// ロビ寝確認画面ページの場合
		if (m_PgNo == 4)
		{
			return;
		}

		if (IsSale != SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().IsSale())
		{
			IsSale = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().IsSale();
			if (!IsSale)
			{
				SetAllBtnSprite("BtnJewelAdd", spname[0], true);
			}
			else
			{
				SetAllBtnSprite("BtnJewelAdd", spname[1], true);
			}
		}
	}

	/// <summary>
	/// Escape acts only when it was pressed, no system popup is open, no communication is running
	/// and the window is in the Stay state. Page 0 also needs its close button to exist and be
	/// enabled and active. Page 1 ignores escape, and pages 2 to 4 close at once.
	/// </summary>
	protected override void AndroidEscape()
	{
		if (!SystemInput.IsAndroidEscape())
		{
			return;
		}
		if (SingletonMonoBehaviour<SysPopManager>.Instance.IsShow())
		{
			return;
		}
		if (IsComm())
		{
			return;
		}
		// ウィンドウ情報の取得
		if (m_MenuWindow.State != MenuListView.WindowState.Stay)
		{
			return;
		}

		switch (m_PgNo)
		{
			case 0:
				if (m_CloseButton == null)
				{
					return;
				}
				if (m_CloseButton.IsBtnEnable() == false)
				{
					return;
				}
				if (m_CloseButton.ActiveSelf() == false)
				{
					return;
				}
				break;

			case 1:
				return;
			case 2:
			case 3:
			case 4:
				break;
		}

		OnTapClose();
	}

	// ゲームオーバーメニュー初期化.
	void PageInit_00()
	{
		// A give-up from options shows the close button and the give-up-check title. Any other
		// over type shows the game over title with no close button.
		bool all = true;
		if (GHData.Doc.IsOverType() == GHData.OverType.OptionGiveUp)
		{
			all = false;
		}
		
		SetAllLabelText("LblJewelNum", SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().SeishunCoin().ToString());
		int goldnum = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().Gold();
		// Caps the display at seven digits; for example, 12345678 gold shows as 9999999.
		if (goldnum > 9999999)
		{
			goldnum = 9999999;
		}
		SetAllLabelText("LblGoldNum", goldnum.ToString());

		m_BtnGiveUpCheckClose.SetActive(!all);
		m_LblTitle[0].SetActive(!all);
		m_LblTitle[1].SetActive(all);

		// Remaining movie retries are the maximum minus the count already used; for example, a
		// maximum of 3 with 1 used shows 2 and keeps the buttons. The buttons are also hidden when
		// the video component cannot play.
		int remainingCount = GHData.Doc.AdRetry_Max() - SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().AdRetryCount();
		SetAllLabelText("LblMovieNum", remainingCount.ToString());
		for (int i = 0; i < m_BtnMovie.Count; i++)
		{
			m_BtnMovie[i].SetActive(remainingCount > 0);
		}
		if (!m_Tapjoy.IsEnablePlay())
		{
			for (int i = 0; i < m_BtnMovie.Count; i++)
			{
				m_BtnMovie[i].SetActive(false);
			}
		}

		Grid[m_PgNo].Reposition();
	}
	// ゲームオーバーメニュー終了.
	void PageClose_00()
	{
		// The over type is read before OverTypeReset clears it, so the options window can be
		// reopened for a give-up from options.
		GHData.Doc.GoldVisibleSet(true);
		if (GHData.Doc.IsOverType() == GHData.OverType.OptionGiveUp)
		{
			SingletonMonoBehaviour<MenuManager>.Instance.DeleyOpen<WinGameOption>();
		}
		m_PgNo = 0;
		GHData.Doc.OverTypeReset();
	}

	// アイテム使用確認画面処理.
	void PageInit_01()
	{
		// Only the first item ID in the list is offered on this page.
		List<int> itemIDs = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkUI.GetListItemID();

		// ジュエルゴールド
		SetAllLabelText("LblJewelNum", SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().SeishunCoin().ToString());
		int goldnum = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().Gold();
		if (goldnum > 9999999)
		{
			goldnum = 9999999;
		}
		SetAllLabelText("LblGoldNum", goldnum.ToString());
		// アイテム情報
		m_ItemID = "I_" + string.Format("{0:00}", itemIDs[0]);
		TsvRecItem itemName = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblItem, TsvRecItem>().Find(m_ItemID);
		MenuDataItem.Item item = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataItem>().FindData(itemIDs[0]);
		SetLabelText("LblItem", itemName.Name);
		m_ItemNum =item.Num;
		m_SprItemIcon.spriteName = GHData.Doc.ItemSpriteName(string.Empty, itemIDs[0]);
		SetLabelText("LblNum", item.Num.ToString());
		// The count label is hidden when the player holds none of the item.
		m_LblNum.SetActive(item.Num > 0);

		int remainingCount = GHData.Doc.AdRetry_Max() - SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().AdRetryCount();
		SetAllLabelText("LblMovieNum", remainingCount.ToString());

		// Retry buttons follow the game's retry permission. Movie buttons also need at least one
		// remaining movie retry and a playable video.
		bool IsEnable = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkUI.IsEnableRetryGame();
		for (int i = 0; i < m_BtnRetry.Count; i++)
		{
			m_BtnRetry[i].SetActive(IsEnable);
		}

		if (IsEnable)
		{
			if (remainingCount <= 0)
			{
				IsEnable = false;
			}
			if (!m_Tapjoy.IsEnablePlay())
			{
				IsEnable = false;
			}
		}

		for (int i = 0; i < m_BtnMovie.Count; i++)
		{
			m_BtnMovie[i].SetActive(IsEnable);
		}

		Grid[m_PgNo].Reposition();
	}
	// アイテム使用確認画面終了.
	void PageClose_01()
	{
	}

	// リトライ選択.
	public void OnTapRetry()
	{
		// With fewer than 5 coins, a prompt to open the jewel shop is shown and no retry happens;
		// no coins are deducted here.
		if (SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().SeishunCoin() < 5)
		{
			StartCoroutine("NotJewel");
			return;
		}

		TapjoyManager.EventKind evkind = TapjoyManager.EventKind.GAME_RETRY_JEWEL;
		if (IsEventArea)
		{
			evkind = TapjoyManager.EventKind.EVENT_RETRY_JEWEL;
		}
		SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventGame(evkind
			, GameStageData.Instance.AreaID
			, GameStageData.Instance.StageID
			, GameStageData.Instance.StageLevel
		);
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkUI.SelectWayRetryGame();
		
		GHData.Doc.GoldVisibleSet(true);
		// Calls the base close directly, so no PageClose runs; gold visibility is restored by hand
		// just above.
		base.OnTapClose();
	}
	// 広告ビデオ.
	public void OnTapMovie()
	{
		// Blocks the movie once the day's allowance is used up, even if the button is still
		// visible.
		if (!ValMovie())
		{
			DebugCommon.LogWarning("本日分の動画広告によるリトライ回数がありません");
			return;
		}
		StartCoroutine("MoviePlay");
	}
	// 動画広告によるリトライ判定.
	public bool ValMovie()
	{
		// Returns false once the used count reaches or passes the maximum; for example, 3 used
		// against a maximum of 3 returns false.
		if (SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().AdRetryCount() >= GHData.Doc.AdRetry_Max())
		{
			return false;
		}
		return true;
	}
	// アイテム使用ページを開く.
	public void OnTapItemUse()
	{
		// The item is stored in the shared document before either window opens. With zero in
		// stock, the buy window opens instead of the use window.
		GHData.Doc.MenuSet();
		GHData.Doc.ItemSet(m_ItemID);
		if (m_ItemNum <= 0)
		{
			OpenItemBuy();
			return;
		}
		OpenItemUse();
	}
	// アイテム購入
	public void OpenItemBuy()
	{
		// If no buy window is active, one is created later and _OpenItemBuy sets it up. Otherwise
		// this window closes and the existing one reopens. ResetPageNo lets that window return
		// this one to page 0.
		WinItemBuy win = SingletonMonoBehaviour<MenuManager>.Instance.GetMenuClassActive<WinItemBuy>();
		if (win == null)
		{
			SingletonMonoBehaviour<MenuManager>.Instance.DeleyCreateOpen<WinItemBuy>(_OpenItemBuy);
			return;
		}
		OnTapClose();
		SingletonMonoBehaviour<MenuManager>.Instance.DeleyOpen<WinItemBuy>();
		win.ResetPageNo = ResetPageNo;
	}
	/// <summary>
	/// Setup callback for a newly created buy window; it passes on the jewel shop delegate and the
	/// page reset.
	/// </summary>
	public void _OpenItemBuy()
	{
		GameObject go = SingletonMonoBehaviour<GameMainData>.Instance.GetGameUIManager().Create(GameUIManager.ELEMENT.ITEM_BUY);
		WinItemBuy win = go.GetComponent<WinItemBuy>();
		win.OpenJewelShop = OpenJewelShop;
		win.ResetPageNo = ResetPageNo;
	}
	// アイテム使用
	public void OpenItemUse()
	{
		WinItemUse win = SingletonMonoBehaviour<MenuManager>.Instance.GetMenuClassActive<WinItemUse>();
		if (win == null)
		{
			SingletonMonoBehaviour<MenuManager>.Instance.DeleyCreateOpen<WinItemUse>(_OpenItemUse);
			return;
		}
		OnTapClose();
		SingletonMonoBehaviour<MenuManager>.Instance.DeleyOpen<WinItemUse>();
		win.ResetPageNo = ResetPageNo;
	}
	/// <summary>
	/// Setup callback for a newly created use window; it passes on only the page reset.
	/// </summary>
	public void _OpenItemUse()
	{
		GameObject go = SingletonMonoBehaviour<GameMainData>.Instance.GetGameUIManager().Create(GameUIManager.ELEMENT.ITEM_USE);
		WinItemUse win = go.GetComponent<WinItemUse>();
		win.ResetPageNo = ResetPageNo;
	}

	// 任務失敗ページ初期化.
	void PageInit_02()
	{
		// Chains the map code to the stage list, then to its mission, to show the mission message.
		// Tickets show as now/max, for example 3/5.
		TsvRecStageList stagelist = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblStageList, TsvRecStageList>().Find(GameStageData.Instance.MapCode);
		TsvRecMission mission = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblMission, TsvRecMission>().Find(stagelist.MissionID);
		MenuDataUser.User user = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().GetData();
		SetLabelText("LblTicketNum", user.Ticket_Now.ToString() + "/" + user.Ticket_Max.ToString());
		SetAllLabelText("LblJewelNum", user.SeishunCoin.ToString());
		SetLabelText("LblMission", mission.Message);
	}
	// 任務失敗ページ終了.
	void PageClose_02()
	{
		GHData.Doc.GoldVisibleSet(true);
		m_PgNo = 0;
	}

	// リトライは現在可能か、ネットワーク監視.
	IEnumerator CheckTicket()
	{
		// Polls once per frame until the request finishes. On failure it returns before storing
		// data, removing the request or redrawing the label.
		NWTicket nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWTicket>();
		nw.Connect();
		while (!nw.isDone())
		{
			yield return 0;
		}

		if (nw.GetErrorStatus() != NetWorkError.ErrorStatus.SUCCESS)
		{
			yield break;
		}

		// 通信結果から整声ティケット現在数/最大数をセット
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().SetData_Ticket(nw);

		// 通信クラス削除
		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWTicket>();

		MenuDataUser.User user = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().GetData();
		SetLabelText("LblTicketNum", user.Ticket_Now.ToString() + "/" + user.Ticket_Max.ToString());
		yield break;
	}

	public void OnTapMissionRetry()
	{
		// With zero or fewer tickets, a prompt to recover tickets is shown instead of retrying.
		if (SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().Ticket_Now() <= 0)
		{
			StartCoroutine("NotTicket");
			return;
		}

		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkUI.SelectWayRetryGame();
		OnTapClose();
	}

	public void OnTapNext()
	{
		OnTapClose();
	}

	// リトライできないと応答があった
	IEnumerator NotTicket()
	{
		// Waits for the yes/no popup to close. Only a yes answer opens ticket recovery.
		SingletonMonoBehaviour<SysPopManager>.Instance.ShowBtnYN(TextUtility.ID.CONTINUE_TICKET_NONE);
		while (SingletonMonoBehaviour<SysPopManager>.Instance.IsShow())
		{
			yield return 0;
		}

		if (SingletonMonoBehaviour<SysPopManager>.Instance.GetResult() != SysPop.RESULT.BTN_YES)
		{
			yield break;
		}

		OpenTicketRecover();
		yield break;
	}

	public void OpenTicketRecover()
	{
		// The ticket window is created later, and its setup callback passes on the jewel shop
		// delegate as WinScoinOpen.
		SingletonMonoBehaviour<MenuManager>.Instance.DeleyCreateOpen_T<WinTicket>(_OpenTicketRecover);
	}
	public void _OpenTicketRecover()
	{
		GameObject go = SingletonMonoBehaviour<GameMainData>.Instance.GetGameUIManager().Create(GameUIManager.ELEMENT.TICKET_RECOVER);
		WinTicket win = go.GetComponent<WinTicket>();
		win.WinScoinOpen = OpenJewelShop;
	}

	IEnumerator NotJewel()
	{
		// Same yes/no flow as NotTicket, except a yes answer opens the jewel shop.
		SingletonMonoBehaviour<SysPopManager>.Instance.ShowBtnYN(TextUtility.ID.TICKET_JEWEL_NONE);
		while (SingletonMonoBehaviour<SysPopManager>.Instance.IsShow())
		{
			yield return 0;
		}

		if (SingletonMonoBehaviour<SysPopManager>.Instance.GetResult() != SysPop.RESULT.BTN_YES)
		{
			yield break;
		}

		OpenJewelShop();
		yield break;
	}

	// 諦めますか初期化.
	void PageInit_03()
	{
		// Collects gained map items other than gold, item and capsule types into the give-up
		// summary; AddResultItem merges duplicates.
		GameStageResult stageResult = new GameStageResult();
		m_result = stageResult.ResultItemList;
		if (m_result == null)
		{
			m_result = new List<GameStageResult.ResultItem>();
		}
		for (int i = 0; i < SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkMapItem.GetGWMapItemNum(); i++)
		{
			GameWorkMapItem.GWMapItem item = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkMapItem.GetGWMapItem(i);
			if (item.m_State != GameDef.MapItemState.GAINED)
			{
				continue;
			}
			if (item.m_MapItemType == GameDef.MapItemType.GOLD)
			{
				continue;
			}
			if (item.m_MapItemType == GameDef.MapItemType.ITEM)
			{
				continue;
			}

			if (item.m_MapItemType == GameDef.MapItemType.CAPSULE)
			{
				continue;
			}

			AddResultItem(item);
		}

		// When a friend was selected, the two info labels have エリア replaced with ステージ.
		if (GameStageData.Instance.FriendSelect != 0)
		{
			string sta_top = GetLabel("LblInfoTop").text;
			SetLabelText("LblInfoTop", sta_top.Replace("エリア", "ステージ"));
			sta_top = GetLabel("LblInfoUnder").text;
			SetLabelText("LblInfoUnder", sta_top.Replace("エリア", "ステージ"));
		}

		SetLabelText("LblGold", SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetUIGold() + "G");

		PlateInit(m_result);
	}
	// リザルトアイテム追加.
	void AddResultItem(GameWorkMapItem.GWMapItem _item )
	{
		//	重複チェック
		foreach (GameStageResult.ResultItem res in m_result)
		{
			// Entries merge on type plus parameter; for example, two gained items of the same type
			// with parameter 7 become one entry with a count of 2.
			if (res.m_MapItemType != _item.m_MapItemType)
			{
				continue;
			}

			if (res.m_Enum != _item.m_Param)
			{
				continue;
			}

			res.m_Num++;
			return;
		}

		GameStageResult.ResultItem item = new GameStageResult.ResultItem();
		item.m_MapItemType = _item.m_MapItemType;
		item.m_Enum = _item.m_Param;
		item.m_Num = 1;
		m_result.Add(item);
	}

	// 諦めますか終了.
	void PageClose_03()
	{
		GHData.Doc.GoldVisibleSet(true);
		// Reset before the reopen so the reopened window picks its page from the over type again.
		m_PgNo = 0;

		// The opposite of the test in OnOpen that sends a give-up from options to page 3. When it
		// is false, the options window reopens; otherwise this window reopens.
		bool IsFriend = GameStageData.Instance.StageID > 1 || GameStageData.Instance.FriendSelect != 0;

		if (!IsFriend && GHData.Doc.IsOverType() == GHData.OverType.OptionGiveUp)
		{
			SingletonMonoBehaviour<MenuManager>.Instance.DeleyOpen<WinGameOption>();
		}
		else
		{
			SingletonMonoBehaviour<MenuManager>.Instance.DeleyOpen<WinContinue>();
		}
	}
	// 諦める.
	public void OnTapGiveUp()
	{
		// Sends the retire event, hands the give-up to the game work UI, then clears the page and
		// over type before calling the base close directly.
		TapjoyManager.EventKind evkind = TapjoyManager.EventKind.GAME_RETIRE;
		if (IsEventArea)
		{
			evkind = TapjoyManager.EventKind.EVENT_RETIRE;
		}
		SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventGame(evkind
			, GameStageData.Instance.AreaID
			, GameStageData.Instance.StageID
			, GameStageData.Instance.StageLevel
		);
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkUI.SelectWayGiveUp();
		m_PgNo = 0;
		GHData.Doc.OverTypeReset();
		GHData.Doc.GoldVisibleSet(true);
		base.OnTapClose();
	}
	// プレート初期化.
	void PlateInit(List<GameStageResult.ResultItem> dt)
	{
		// The first call creates one plate per result, and later calls only add what is missing.
		// For example, with a pool of 5 and 3 results, 3 plates are filled and shown and 2 are
		// hidden.
		if (m_IconList == null)
		{
			m_IconList = new List<PltResultIcon>();
			for (int i = 0; i < dt.Count; i++)
			{
				CreatePlate(i);
			}
		}
		if (m_IconList.Count < dt.Count)
		{
			for(int i = m_IconList.Count; i< dt.Count; i++)
			{
				CreatePlate(i);
			}
		}
		int j = 0;
		for (; j < dt.Count; j++)
		{
			m_IconList[j].OnInit(dt[j]);
			m_IconList[j].SetActive(true, false);
		}
		for (; j < m_IconList.Count; j++)
		{
			m_IconList[j].SetActive(false, true);
		}

		Grid[m_PgNo].Reposition();
	}
	void CreatePlate(int i)
	{
		// The plate's parent is the grid of the current page, and its name is the template name
		// plus its index.
		GameObject obj = NGUITools.AddChild(Grid[m_PgNo].gameObject, ResultIconBase);
		PltResultIcon plt = obj.GetComponent<PltResultIcon>();
		obj.name = ResultIconBase.name + i.ToString();
		m_IconList.Add(plt);
	}

	// ロビ寝確認画面終了
	void PageClose_04()
	{
		// Clears the page and over type so the next open picks its page again.
		m_PgNo = 0;
		GHData.Doc.OverTypeReset();
		GHData.Doc.GoldVisibleSet(true);
	}

	// はい
	public void OnTapYes()
	{
		DebugCommon.Log("Push TapMovie");

		// Sends the play event, hands the play choice to the game work UI, then closes through the
		// page dispatch.
		TapjoyManager.EventKind evkind = TapjoyManager.EventKind.GAME_LOBIREC_PLAY;
		if (IsEventArea)
		{
			evkind = TapjoyManager.EventKind.EVENT_LOBIREC_PLAY;
		}
		SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventGame(evkind
			, GameStageData.Instance.AreaID
			, GameStageData.Instance.StageID
			, GameStageData.Instance.StageLevel
		);
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkUI.SelectPlayDouga();
		OnTapClose();
	}
	// いいえ
	public void OnTapNo()
	{
		OnTapClose();
	}

	/// <summary>
	/// メニューを閉じる.
	/// </summary>
	public override void OnTapClose()
	{
		// Runs the current page's close steps before the base close; most of them reset m_PgNo to
		// 0.
		switch (m_PgNo)
		{
			// ゲームオーバーメニュー
			case 0:
				PageClose_00();
				break;
			// アイテム使用確認
			case 1:
				PageClose_01();
				break;
			// 任務失敗
			case 2:
				PageClose_02();
				break;
			// 諦めますか画面
			case 3:
				PageClose_03();
				break;
			// ロビ寝確認画面
			case 4:
				PageClose_04();
				break;
		}
		base.OnTapClose();
	}

	/// <summary>
	/// リトライページを開く.
	/// </summary>
	public void OnTapRetrySelect()
	{
		// Because the base close skips PageClose, m_PgNo stays 2 and the reopened window shows the
		// mission page instead of recomputing it.
		m_PgNo = 2;
		SingletonMonoBehaviour<MenuManager>.Instance.DeleyOpen<WinContinue>();
		base.OnTapClose();
	}

	/// <summary>
	/// 諦めますか確認ページを開く.
	/// </summary>
	public void OnTapGiveUpSelect()
	{
		// Same pattern as OnTapRetrySelect, forcing page 3 on reopen.
		m_PgNo = 3;
		SingletonMonoBehaviour<MenuManager>.Instance.DeleyOpen<WinContinue>();
		base.OnTapClose();
	}
	/// <summary>
	/// ジュエル購入.
	/// </summary>
	public void OnTapJewelBuy()
	{
		OpenJewelShop();
		GHData.Doc.GoldVisibleSet(true);
	}

	public void ResetPageNo()
	{
		m_PgNo = 0;
	}

	/// <summary>
	/// 広告ビデオボタン有効性チェック
	/// </summary>
	public bool ValEnable()
	{
		// Movie buttons are allowed only while no ad movie is in progress; MoviePlay sets that
		// state.
		return !GHData.Doc.IsAdMovie();
	}

	// 広告視聴
	IEnumerator MoviePlay()
	{
		// Marks a movie as in progress, which disables the movie buttons through ValEnable, then
		// sends the event and waits for playback to finish.
		GHData.Doc.AdMovieStart();

		TapjoyManager.EventKind evkind = TapjoyManager.EventKind.GAME_RETRY_ADMOVIE;
		if (IsEventArea)
		{
			evkind = TapjoyManager.EventKind.EVENT_RETRY_ADMOVIE;
		}
		SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventGame(evkind
			, GameStageData.Instance.AreaID
			, GameStageData.Instance.StageID
			, GameStageData.Instance.StageLevel
		);

		m_Tapjoy.StartPlay();
		while (m_Tapjoy.IsPlay())
		{
			yield return 0;
		}

		// An incomplete view only clears the in-progress state and leaves the window open. A
		// completed view is recorded by video kind, then the retry is chosen and the window
		// closes.
		if (!m_Tapjoy.IsComp())
		{
			GHData.Doc.AdMovieEnd();
			yield break;
		}
		if (m_Tapjoy.GetVideoKind() == TapjoyComponent.VideoKind.TAPJOY)
		{
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkUI.CommitAdMovieTapjoy();
		}
		else
		{
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkUI.CommitAdMovieFIVE();
		}
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkUI.SelectWayRetryGame();
		GHData.Doc.GoldVisibleSet(true);
		GHData.Doc.AdMovieEnd();
		base.OnTapClose();

		yield break;
	}
}
