/*
 * Drives the confirm-purchase window for the currently selected item, with two layouts chosen by
 * scene: page 0 outside the GameMain scene and page 1 inside it. OnOpen reads the user data, the
 * owned item and its level-price record. It fills in the prices and title and sets the flags that
 * the buy handlers check before any purchase starts. OnTapBuy_SCoin and OnTapBuy_Gold pick a
 * coroutine by scene; the coroutine talks to the server, applies the result to menu data and
 * closes the window. IsSelect stays true while a coroutine runs so ValBuy blocks further taps, and
 * m_PgNo selects the Grid, the layout and whether Update watches the sale flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WinItemBuy : MenuBase
{
	/// <summary>
	/// This class invokes these callbacks but never assigns them: OpenJewelShop runs when the user
	/// asks for more coins, and ResetPageNo, when set, runs after a successful in-game purchase.
	/// </summary>
	public EventDelegate.Callback	OpenJewelShop;
	public EventDelegate.Callback	ResetPageNo;

	// ベース
	public	GameObject		platebaseHome;

	private	PltItem			m_PltItem;
	public	List<UIGrid>	Grid;
	/// <summary>
	/// Page index: 0 for the home layout, 1 for the in-game layout; it indexes Grid and is passed
	/// to SetActive, so Grid needs at least two entries.
	/// </summary>
	private	int				m_PgNo;

	/// <summary>
	/// Records which currency the pending purchase pays with; the coroutines read it to choose the
	/// payment method and the analytics event kind.
	/// </summary>
	private	bool			IsJewelUse;
	/// <summary>
	/// IsItemOver, IsGoldNone and IsJewelNone are recomputed on every OnOpen and act as gates that
	/// the buy handlers check before any network call.
	/// </summary>
	private	bool			IsItemOver;
	private	bool			IsGoldNone;
	private	bool			IsJewelNone;
	/// <summary>
	/// True while a purchase coroutine runs; ValBuy returns its negation.
	/// </summary>
	private	bool			IsSelect;

	/// <summary>
	/// Menu index saved before the jewel shop opens; -1 means none is pending, and OnTapClose
	/// consumes it once.
	/// </summary>
	private	int				m_MenuSelect;
	/// <summary>
	/// Copied from GameStageData in OnOpen_Game and used only to pick event or normal analytics
	/// kinds.
	/// </summary>
	private	bool			IsEventArea;

	private	bool			IsSale;		// セール中か

	/// <summary>
	/// Index 0 is the normal plus-button sprite, index 1 the one shown during a sale.
	/// </summary>
	private readonly string[] spname =
	{
		"PlusButton",
		"PlusButton_Red"
	};

	// ------------------------------------------------
	// Awake/Start
	// ------------------------------------------------
	protected override void Awake()
	{
		base.Awake();

		// 0=HOME 1=BTNGAME
		m_PgNo = 0;
		m_MenuSelect = -1;

		IsGoldNone		= false;
		IsJewelNone		= false;
		IsItemOver		= false;
		IsSelect		= false;
	}

	protected override void Start()
	{
		base.Start();

		// ポップアップチェック
		SetSyspopCheck();

		// リンク設定
		SetAllBtnEvent("BtnJewel", OnTapBuy_SCoin, true);
		SetAllBtnEvent("BtnGold", OnTapBuy_Gold, true);
		SetAllBtnEvent("close", null, true);

		SetBtnLink("BtnJewelAdd",	OnTapJewelAdd,		ValAll,			true);

		// 有効設定
		SetAllBtnValid("BtnJewel",		ValTutorial,		false);
		SetAllBtnValid("BtnGold",		ValAll,				false);
		SetAllBtnValid("close",			ValAll,				false);

		// ValBuy is registered as the link check for all buttons, tying their availability to
		// IsSelect.
		SetAllBtnLink(ValBuy);

		// Start calls OnOpen directly so the first display is filled.
		OnOpen();
	}

	protected override void OnOpen()
	{
		IsGoldNone	= false;
		IsJewelNone	= false;
		IsItemOver	= false;
		IsSelect	= false;

		// The selected item symbol carries an I_ prefix, which is stripped to get the numeric ID
		// used to look up the user's item data.
		int					ItemID	= StringConvert.GetSym2Int(GHData.Doc.ItemSelect(), "I_");
		MenuDataUser.User	user	= SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().GetData();
		MenuDataItem.Item	dtItem	= SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataItem>().FindData(ItemID);
		// The level-price record for the owned item's current level supplies both prices and the
		// item ID passed to the plate.
		TsvRecItemLevelParam rec	= SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblItemLevelParam, TsvRecItemLevelParam>().FindItemIDAndLevel(GHData.Doc.ItemSelect(), dtItem.Lv);

		// 値段差替え
		SetAllLabelText("LblJewelPrice",	rec.CoinPrice.ToString() + "個");
		SetAllLabelText("LblGoldPrice",		string.Format("{0:#,0}", rec.GoldPrice));

		// ボタンの押せる判定
		SetButtonActive("BtnJewel",	rec.CoinPrice > 0);
		// A price of zero hides that currency's button, so an item may be coin-only or gold-only.
		SetButtonActive("BtnGold",	rec.GoldPrice > 0);

		if(user.Gold < rec.GoldPrice)
		{
			IsGoldNone = true;
		}

		if(user.SeishunCoin < rec.CoinPrice)
		{
			IsJewelNone = true;
		}

		// An owned count of 99 or more blocks both kinds of purchase.
		if(dtItem.Num >= 99)
		{
			IsItemOver = true;
		}

		// タイトル文言に反映
		int							LvAll	= SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblItemLevelParam, TsvRecItemLevelParam>().FindItemID(GHData.Doc.ItemSelect()).Count;
		TsvRecItem					tsv		= SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblItem, TsvRecItem>().Find(GHData.Doc.ItemSelect());
		// Title suffix example: with three levels in the table and owned level 2, the suffix is
		// two spaces, LvInterval and 2; level 1 uses LvFirst and level 3 uses LvLast. The checks
		// run in order and later ones win, so a single-level item always gets no suffix.
		string						LvName	= "  " + tsv.LvInterval + dtItem.Lv;

		// 1の場合
		if(dtItem.Lv == 1)
		{
			LvName = "  " + tsv.LvFirst;
		}

		// 最後の場合
		if(dtItem.Lv == LvAll)
		{
			LvName = "  " + tsv.LvLast;
		}

		// 一つしかない場合
		if(LvAll == 1)
		{
			LvName = "";
		}
		SetLabelText ("LblTitle", tsv.Name + LvName);

		// 0=HOME 1=BTNGAME
		m_PgNo = 0;
		// In-game mode: during a tutorial that does not yet permit items, the cursor is pointed at
		// the coin button on the game grid.
		if(SingletonMonoBehaviour<SceneManager>.Instance.m_NowScene.Equals("GameMain"))
		{
			m_PgNo = 1;

			if(AppData.Doc.IsTutorial() &&
					SingletonMonoBehaviour <GameMainData>.Instance.m_GameWorkTutorial.IsPermitItem() == false)
			{
				GameObject		obj = FindObj("BtnJewel", Grid[1].gameObject);
				ButtonBase		btn = obj.GetComponent<ButtonBase>();

				GHData.Doc.ArrowTypeSet(GameArrow.ArrowType.GAME_ItemBuy);
		
				SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.SetCursorUI(btn);
			}
		}
		SetActive(m_PgNo, true);

		// The item plate is built once from the prefab under the base child and reused on later
		// opens.
		if (m_PltItem == null) {
			GameObject objbase = transform.FindChild("base").gameObject;

			GameObject plate = NGUITools.AddChild (objbase, platebaseHome);

			m_PltItem = plate.AddComponent<PltItem>();
		}
		m_PltItem.OnInit (rec.ItemID, PltItem.BtnType.NoBtn);

		// HOME SPECIAL
		// 0=HOME 1=BTNGAME
		if(m_PgNo == 0)	OnOpen_Home();
		if(m_PgNo == 1)	OnOpen_Game(user);

	}

	// 起動時は必ずOpenされるので
	void OnEnable()
	{
		// オープン時にリポジション掛けておく
		Grid[m_PgNo].Reposition();
	}


	/// <summary>
	/// Each frame: handles the Android back key, then, on the game page only, polls the sale flag
	/// and swaps the plus-button sprite whenever it changes, so the sprite follows a sale starting
	/// or ending while the window is open.
	/// </summary>
	void Update()
	{
		AndroidEscape();
		
		// ゲーム
		if(m_PgNo != 1)	return;

		// セールのオンオフで＋ボタンの差替え
		if(IsSale != SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().IsSale())
		{
			IsSale = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().IsSale();
			if(IsSale == false)
			{
				SetBtnSprite("BtnJewelAdd", spname[0]);
			}
			else
			{
				SetBtnSprite("BtnJewelAdd", spname[1]);
			}
		}
	}

	/////////////////////////////////////////////////////////////

	// HOME SPECIAL
	void OnOpen_Home()
	{
		// The home layout places the plate at y=202; the game layout uses 156.
		m_PltItem.transform.localPosition = new Vector3(0, 202f, 0);
	}
	void OnOpen_Game(MenuDataUser.User dt)
	{
		// 手持ちの残高を反映する
		SetLabelText("LblJewelNum",			dt.SeishunCoin.ToString());
		int		tmpInt = dt.Gold;
		// The gold display is capped at seven digits: 12,345,678 gold shows as 9999999, while the
		// stored value is left as is.
		if(tmpInt > 9999999)	tmpInt = 9999999;
		SetLabelText("LblGoldNum",			tmpInt.ToString());

		m_PltItem.transform.localPosition = new Vector3(0, 156f, 0);

		IsEventArea = GameStageData.Instance.IsEvent;

		// チュートリアル判定
		if (AppData.Doc.IsTutorial() &&
			SingletonMonoBehaviour <GameMainData>.Instance.m_GameWorkTutorial.IsPermitItem() == false)
		{
			m_PltItem.TutoInit();
		}

		// セール関係
		IsSale = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().IsSale();
		// Initial sprite choice; Update keeps it in sync afterwards by comparing against IsSale.
		if(IsSale == false)
		{
			SetBtnSprite("BtnJewelAdd", spname[0]);
		}
		else
		{
			SetBtnSprite("BtnJewelAdd", spname[1]);
		}
	}

	/////////////////////////////////////////////////////////////

	void SetButtonActive(string btnname, bool vis)
	{
		// Does nothing when the button list is missing or the name is empty; every button with a
		// matching name is toggled, not only the first.
		if(m_ButtonList == null)					return;
		if(btnname.Equals(string.Empty) == true)	return;

		foreach(ButtonBase btnm in m_ButtonList)
		{
			if(btnm.name.Equals(btnname))
			{
				btnm.SetActive(vis);
			}
		}
	}

	// 閉じるボタンが押された場合
	public override void OnTapClose()
	{
		IsJewelUse = false;
		GHData.Doc.ItemReset();

		// ゲーム内のとき元に戻す
		if(SingletonMonoBehaviour<SceneManager>.Instance.m_NowScene.Equals("GameMain"))
		{
			// Reopens a menu after a delay, preferring the index saved by the jewel-shop path;
			// that index is then reset to -1 so it is used only once.
			int		selectindex = GHData.Doc.MenuSelect();

			// デイリーボーナス等、直前の状態から作る必要がある場合はそっちを使う
			if(m_MenuSelect >= 0)
			{
				selectindex = m_MenuSelect;
				m_MenuSelect = -1;
			}

			SingletonMonoBehaviour<MenuManager>.Instance.DeleyOpenIndex(selectindex);
		}

		base.OnTapClose();
	}

	// ＣＯＩＮで購入する場合
	public void OnTapBuy_SCoin()
	{
		// Scripted tutorial stage (area 1, stage 3, step 5 reached but not step 7): the
		// owned-count and coin checks are cleared so the coin purchase always proceeds.
		if (GameStageData.Instance.AreaID == 1 && GameStageData.Instance.StageID == 3 &&
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IsTutorialStep(GameDef.TutorialStep.Step_5) &&
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IsTutorialStep(GameDef.TutorialStep.Step_7) == false)
		{
			IsItemOver		= false;
			IsJewelNone		= false;
		}

		// アイテム数限界
		if(IsItemOver == true)
		{
			SingletonMonoBehaviour<SysPopManager>.Instance.Show(TextUtility.ID.ITEMBUY_HAVE_MAX);
			return;
		}

		// ジュエル処理
		if(IsJewelNone == true)
		{
			StartCoroutine("NotJewel");
			return;
		}

		IsJewelUse = true;

		// 0=HOME 1=BTNGAME
		if(SingletonMonoBehaviour<SceneManager>.Instance.m_NowScene.Equals("GameMain"))
		{
			// チュートリアル判定
			if (GameStageData.Instance.AreaID == 1 && GameStageData.Instance.StageID == 3 &&
				SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IsTutorialStep(GameDef.TutorialStep.Step_5) &&
				SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IsTutorialStep(GameDef.TutorialStep.Step_7) == false)
			{
				// チュートリアルで
				string		forceitemid = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.GetForceItem();
				// The tutorial path skips the server: it takes the level-1 coin price of the
				// forced item, removes it from the local balance, then applies the item use and
				// closes just as a successful in-game purchase does.
				TsvRecItemLevelParam rec	= SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblItemLevelParam, TsvRecItemLevelParam>().FindItemIDAndLevel(forceitemid, 1);

				// セーブにエミュレートさせるために手持ちの値を下げておく
				SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().SeishunCoin_Remove(rec.CoinPrice);

				// 非表示にしておく
				m_PgNo = 0;

				int		ItemID	= StringConvert.GetSym2Int(GHData.Doc.ItemSelect(), "I_");
				// 使用設定
				SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkUI.SelectWayUseItem(ItemID);

				// メニュー選択情報
				GHData.Doc.ItemReset();
				GHData.Doc.MenuReset();
				GHData.Doc.GoldVisibleSet(true);

				// 戻ったら外で決めたページナンバーに一度戻す
				if(ResetPageNo != null)
				{
					ResetPageNo();
				}

				// 閉じる
				base.OnTapClose();
			}
			else
			{
				// Normal in-game purchase; the coroutine is started by name, so the method must
				// keep the name CommItemBuyGame.
				StartCoroutine("CommItemBuyGame");
			}
			return;
		}

		// ここはHOMEのみ
		StartCoroutine("CommItemBuyHome");
	}

	// ＧＯＬＤで購入する場合
	public void OnTapBuy_Gold()
	{
		// The gold purchase has no tutorial bypass; its checks run in the same order as for coins,
		// item cap first.
		if(IsItemOver == true)
		{
			SingletonMonoBehaviour<SysPopManager>.Instance.Show(TextUtility.ID.ITEMBUY_HAVE_MAX);
			return;
		}

		// ゴールド処理
		if(IsGoldNone == true)
		{
			SingletonMonoBehaviour<SysPopManager>.Instance.Show(TextUtility.ID.ITEMBUY_GOLD_NONE);
			return;
		}

		// 0=HOME 1=BTNGAME
		IsJewelUse = false;
		if(SingletonMonoBehaviour<SceneManager>.Instance.m_NowScene.Equals("GameMain"))
		{
			StartCoroutine("CommItemBuyGame");
			return;
		}

		// ここはHOMEのみ
		StartCoroutine("CommItemBuyHome");
	}

	// ダイヤ追加ボタン
	public void OnTapJewelAdd()
	{
		// メニューフラグ保持
		m_MenuSelect = GHData.Doc.MenuSelect();
		// When no menu index is selected, MenuSet is called; the saved value may still be -1, in
		// which case OnTapClose falls back to MenuSelect.
		if(m_MenuSelect < 0)
		{
			GHData.Doc.MenuSet();
		}

		// 外の処理を呼ばせる
		OpenJewelShop();
	}

	/////////////////////////////////////////////////////////////

	public bool ValBuy()
	{
		return (IsSelect == false);
	}

	/// <summary>
	/// During a tutorial the coin button is refused while a tutorial message window is active, and
	/// is otherwise allowed only when items are permitted or a use item is selected; outside
	/// tutorials it is always allowed.
	/// </summary>
	public bool ValTutorial()
	{
		if(AppData.Doc.IsTutorial())
		{
			// シンボルが出ていたら止める
			if(SingletonMonoBehaviour<MenuManager>.Instance.IsMenuClassActive<WinTutorialMessage>() == true)		return false;

			// アイテムを作っているところか使用させるところか判定する
			if(SingletonMonoBehaviour <GameMainData>.Instance.m_GameWorkTutorial.IsPermitItem() == true)
			{
				return true;
			}

			// 使用のアイテムが選択されていれば
			if(SingletonMonoBehaviour <GameMainData>.Instance.m_GameWorkTutorial.IsUseItem() == true)
			{
				return true;
			}

			// それ以外は却下
			return false;
		}
		return true;
	}

	/// <summary>
	/// The home page always allows; the game page allows outside tutorials, or inside one only once
	/// items are permitted.
	/// </summary>
	public bool ValAll()
	{
		// ホーム画面はいつでも何処でも
		if(m_PgNo == 0)
		{
			return true;
		}

		// チュートリアルじゃなければtrue
		if(AppData.Doc.IsTutorial() == false)
		{
			return true;
		}

		// チュートリアルでかつアイテムのとき
		if(SingletonMonoBehaviour <GameMainData>.Instance.m_GameWorkTutorial.IsPermitItem() == true)
		{
			return true;
		}

		return false;
	}

	/////////////////////////////////////////////////////////////
	// NotJewel
	/////////////////////////////////////////////////////////////
	private IEnumerator NotJewel()
	{
		// Shows a yes/no popup and waits frame by frame until it closes; any answer but yes ends
		// the coroutine without side effects.
		SingletonMonoBehaviour<SysPopManager>.Instance.ShowBtnYN(TextUtility.ID.ITEMBUY_JEWEL_NONE);
		while(SingletonMonoBehaviour<SysPopManager>.Instance.IsShow() == true)				yield return 0;

		if(SingletonMonoBehaviour<SysPopManager>.Instance.GetResult() != SysPop.RESULT.BTN_YES)	yield break;


		// メニューフラグ保持
		m_MenuSelect = GHData.Doc.MenuSelect();
		if(m_MenuSelect < 0)
		{
			GHData.Doc.MenuSet();
		}

		// 外の処理を呼ばせる
		OpenJewelShop();
	}

	/////////////////////////////////////////////////////////////

	// ★アイテム購入HOME画面
	private IEnumerator CommItemBuyHome()
	{
		// Blocks further buy taps through ValBuy until the coroutine finishes; both exit paths
		// reset it.
		IsSelect	= true;

		int		ItemID = StringConvert.GetSym2Int(GHData.Doc.ItemSelect(), "I_");

		// 支払方法
		NWItemBuy.PaymentMethod		paytype = NWItemBuy.PaymentMethod.GOLD;
		if(IsJewelUse == true)	paytype = NWItemBuy.PaymentMethod.COIN;

		// 直接指定で生成
		NWItemBuy		nw		= SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWItemBuy>();
		NetWorkSysPopStep nwpop	= new NetWorkSysPopStep();

		// アセスメント
		nw.Connect(ItemID, paytype);
		while(nw.isDone() == false)		yield return 0;

		// 通信エラー
		if(nwpop.ShowNetWorkError(nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.CLOSE) == true)
		{
			while(nwpop.IsSysPopShow() == true)			yield return 0;

			// 終了
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWItemBuy>();
			IsSelect	= false;
			yield break;
		}

		// TapJoy
		TapjoyManager.EventKind evkind = (IsJewelUse == true) ? TapjoyManager.EventKind.HOME_ITEMBUY_JEWEL : TapjoyManager.EventKind.HOME_ITEMBUY_GOLD;
		// The analytics event is sent only after a successful response and before local data is
		// updated.
		SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventItem(
																evkind,
																GHData.Doc.ItemSelect(),
																string.Empty);

		// データ反映
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().SetData_ItemBuy(nw);
		// The user balance and the item count are both updated from the same response.
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataItem>().SetData_Buy(nw);

		// 終了
		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWItemBuy>();
		// The page is reset before OnTapClose runs, though OnTapClose itself checks the scene
		// name, not m_PgNo.
		m_PgNo = 0;
		OnTapClose();
		IsSelect	= false;
	}

	// ★アイテム購入Game画面
	private IEnumerator CommItemBuyGame()
	{
		IsSelect		= true;
		bool	success	= false;
		int		ItemID = StringConvert.GetSym2Int(GHData.Doc.ItemSelect(), "I_");

		// ポーズ処理
		NetWorkBase.PauseLobiRec();
		yield return 0;

		// 支払方法
		NWItemBuyGame.PaymentMethod		paytype = NWItemBuyGame.PaymentMethod.GOLD;
		if(IsJewelUse == true)	paytype = NWItemBuyGame.PaymentMethod.COIN;

		// ★ローカルデータを反映させる
		SingletonMonoBehaviour <GameMainData>.Instance.m_GameWorkItem.UseItem((GameDef.ItemType)ItemID);
		SingletonMonoBehaviour <GameMainData>.Instance.m_GameWorkItem.TransUseItem(true);

		// この時点でセーブも同期しておいてロード失敗に備える
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.ExportSaveGame();

		// The item was consumed locally and exported before this save; the coroutine then waits
		// for IsDoneSave before contacting the server.
		SingletonMonoBehaviour<GameSave>.Instance.RequestSave();
		yield return 0;
		while(SingletonMonoBehaviour <GameSave>.Instance.IsDoneSave == false)		yield return 0;

		// 直接指定で生成
		NWItemBuyGame		nw		= SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWItemBuyGame>();
		NetWorkSysPopStep	nwpop	= new NetWorkSysPopStep();

		// アセスメント
		int		retryCount = 3;		// リトライ件数(３回に一回は通ってくれ。。。)
		// Up to three attempts: a TIMEOUT waits one second and retries, and any other status stops
		// the loop. After three timeouts the counter reaches zero and the loop exits with TIMEOUT
		// still set, which the error popup below then handles.
		while(retryCount-- > 0)
		{
			// 接続処理
			nw.Connect(ItemID,
						paytype,
						GameStageData.Instance.StageID,
						SingletonMonoBehaviour <GameMainData>.Instance.m_GameWorkItem.GetUseItemHash());
			while(nw.isDone() == false)		yield return 0;

			// タイムアウトの場合はリトライ
			if(nw.GetErrorStatus() == NetWorkError.ErrorStatus.TIMEOUT)
			{
				// 1秒待つ
				yield return new WaitForSeconds(1f);
				continue;
			}
			// リトライでもダメならそのまま進む
			break;
		}

		// 通信エラー
		if(nwpop.ShowNetWorkError(nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.CLOSE) == true)
		{
			while(nwpop.IsSysPopShow() == true)			yield return 0;

			// On failure the window stays open; only IsSelect is reset at the end.
			success = false;
		}
		else
		{
			success = true;
		}

		// データ反映
		if(success == true)
		{
			DebugCommon.Log("ItemBuyGame success.");	

			SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().SetData_ItemBuy_Game(nw);

			// TapJoy
			TapjoyManager.EventKind evkind;
			TapjoyManager.EventKind evkind2;
			// Event areas use EVENT_ kinds and others use GAME_ kinds; the buy kind switches to
			// jewel when coins were spent, and a matching item-use event is sent with count 1.
			if(IsEventArea == true)
			{
				evkind	 = TapjoyManager.EventKind.EVENT_ITEMBUY_GOLD;
				evkind2	 = TapjoyManager.EventKind.EVENT_ITEMUSE;
				if(IsJewelUse == true)	evkind = TapjoyManager.EventKind.EVENT_ITEMBUY_JEWEL;
			}
			else
			{
				evkind	 = TapjoyManager.EventKind.GAME_ITEMBUY_GOLD;
				evkind2	 = TapjoyManager.EventKind.GAME_ITEMUSE;
				if(IsJewelUse == true)	evkind = TapjoyManager.EventKind.GAME_ITEMBUY_JEWEL;
			}
			SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventItem(
																	evkind,
																	GameStageData.Instance.AreaID,
																	GameStageData.Instance.StageID,
																	GHData.Doc.ItemSelect(),
																	1);
			SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventItem(
																	evkind2,
																	GameStageData.Instance.AreaID,
																	GameStageData.Instance.StageID,
																	GHData.Doc.ItemSelect(),
																	1);
		}

		// 終了
		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWItemBuyGame>();

		// 薬草オーバーフラグ
		GHData.Doc.OverTypeSet();

		// Lobi酔い対策
		yield return new WaitForSeconds(1f);

		// ポーズ処理
		NetWorkBase.ResumeLobiRec();

		// 成功の場合のみ以下を通る
		if(success == true)
		{
			// 非表示にしておく
			m_PgNo = 0;

			// m_PgNo is reset before closing, and base.OnTapClose is called directly, bypassing
			// this class's override, so no menu is reopened and m_MenuSelect is left unchanged.
			int		_ItemID = StringConvert.GetSym2Int(GHData.Doc.ItemSelect(), "I_");
			// 使用設定
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkUI.SelectWayUseItem(_ItemID);

			// メニュー選択情報
			GHData.Doc.ItemReset();
			GHData.Doc.MenuReset();
			GHData.Doc.GoldVisibleSet(true);

			// 戻ったら外で決めたページナンバーに一度戻す
			if(ResetPageNo != null)
			{
				ResetPageNo();
			}

			// 閉じるボタンループ防止を解除するまでは先で呼ばないと。。
			base.OnTapClose();
		}
		// Reached on both outcomes, after the one-second wait and the resume, which re-enables the
		// buy buttons.
		IsSelect	= false;
	}
}
