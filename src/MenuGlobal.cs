/*
 * Builds the home menu's header and footer bars, wires their buttons to handlers, and sends each
 * tap to one of two coroutines that open either a full list menu or a single window. Start creates
 * both bars, collects the named buttons into m_ButtonList and the named header labels into
 * m_LabelList, and attaches tap handlers and shared validity checks to them. Later lookups find
 * buttons in that list by name. Update refreshes the badges, the ticket, coin and gold counters
 * and the rank button every frame. The openers close what is open, wait for it to go, may fetch
 * server data through a Comm coroutine, then create the prefab and give it callbacks into this
 * class.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuGlobal : MonoBehaviour
{

	/// <summary>
	/// Header prefab created in Start; the FindChild paths there expect its clone at
	/// Headder(Clone)/BG_Hedder with Button_Rank beneath it.
	/// </summary>
	public GameObject	m_Header;
	/// <summary>
	/// Footer prefab created in Start; the badge paths expect its clone at Footer(Clone)/BG_Footer.
	/// </summary>
	public GameObject 	m_Footer;

	/// <summary>
	/// Never assigned in this class, yet OpenListMenu calls OnInit on it and hands it to the avatar
	/// lists, so it must be set before any list menu opens.
	/// </summary>
	[HideInInspector]
	public MenuAvatar	m_MenuAvatar;

	//表示ウィンドウ・メニュー一覧
	[Header("表示ウィンドウ・メニュー一覧")]
	public GameObject	m_WinTicket;				//チケット回復
	public GameObject	m_WinRank;					//Top10ランキング
	public GameObject	m_WinSeishunCoin;			//青春コイン
	public GameObject	m_WinAgeCheck;				//年齢確認
	public GameObject	m_WinSale;					//落下データセール
	public GameObject	m_ListEvent;				//イベント一覧
	public GameObject	m_ListCollection;			//コレクション
	public GameObject	m_ListMessageBox;			//ゲスト情報
	public GameObject	m_ListItemTop;				//アイテムトップ
	public GameObject	m_ListItem;					//アイテム一覧
	public GameObject	m_ListOption;				//オプション
	public GameObject	m_ListAvatar;				//アバター
	public GameObject	m_ListAvatarBuy;			//アバター購入
	public GameObject	m_ListAvatarDressUp;		//アバター着せ替え
	public GameObject	m_ListGoldConvert;			//ゴールド変換
	public GameObject	m_ListChallenge;			//ランキング
	public GameObject	m_MenuTelop;				//ニュース読込み中画面
	public GameObject	m_WinOnePoint;				//かんたん1点アプローチ
	public GameObject	m_WebViewEventList;			//過去のイベント一覧
	public GameObject	m_WinTutorialMessage;		//チュートリアルメッセージ用ウィンドウ
	public GameObject	m_GameArrow;				//チュートリアル用矢印
	public GameObject	m_PltSaleInfoPrefab;		//セール情報
	public GameObject	m_WinExpPowerUp;			//SSEXパワーアップ

	//親オブジェクト用パネル
	[Header("親オブジェクト用パネル")]
	public GameObject	m_PnlList;			//表示ウィンドウ・メニュー一覧
	/// <summary>
	/// Parent for single windows created by OpenWindowMenu, and passed through SetWinParent to the
	/// lists so the windows they open land here too.
	/// </summary>
	public GameObject	m_PnlWindow;		//表示ウィンドウのみ

	/// <summary>
	/// Handed unchanged to ListEvent in OpenListMenu; this class never invokes it.
	/// </summary>
	public EventDelegate.Callback	GameStart;

    /// <summary>
    /// Base sprite names per footer slot, indexed in ChangeButtonSprite as 0 Home, 1 Event, 2
    /// Avatar, 3 Shop, 4 Message, 5 Setting; the selected slot gets a "_B" suffix.
    /// </summary>
    readonly string[]	btnImgName = {
						"com_btn_011",
						"com_btn_010",
						"com_btn_009",
						"com_btn_008",
						"com_btn_007",
						"com_btn_006" };

	/// <summary>
	/// Exact GameObject names of header buttons; Start collects only children with these names, and
	/// every later lookup matches on them.
	/// </summary>
	public readonly string	m_BtnTicket		 = "Button_TicketAdd";
	public readonly string	m_BtnRank		 = "Button_Rank";
	public readonly string	m_BtnCoin		 = "Button_JuelAdd";
	public readonly string	m_BtnGoldConvert = "Button_GoldConvert";

	/// <summary>
	/// Exact GameObject names of footer buttons, matched the same way; ChangeButtonSprite also maps
	/// each to a slot in btnImgName.
	/// </summary>
	public readonly string	m_BtnHome		= "Button_Home";
	public readonly string	m_BtnEvent		= "Button_Event";
	public readonly string	m_BtnAvatar		= "Button_Avatar";
	public readonly string	m_BtnMessageBox	= "Button_Message";
	public readonly string	m_BtnItem		= "Button_Shop";
	public readonly string	m_BtnOption		= "Button_Setting";

	/// <summary>
	/// Badge objects found by path in Start; Update toggles the first three, and SetChallengeButton
	/// toggles m_SprExChallenge.
	/// </summary>
	GameObject		m_SprExMessage;
	GameObject		m_SprExEvent;
	GameObject		m_SprExShop;
	GameObject		m_SprExChallenge;

	/// <summary>
	/// Filled only in Start and searched by name. If two buttons share a name, both are added, but
	/// SetBtnLink and GetButton act only on the first one.
	/// </summary>
	List<ButtonBase>	m_ButtonList = new List<ButtonBase>();
	/// <summary>
	/// Header labels collected in Start; Update decides what to write into each by its name.
	/// </summary>
	List<UILabel>		m_LabelList = new List<UILabel>();

	/// <summary>
	/// Rank button object; SetChallengeButton shows and hides it.
	/// </summary>
	GameObject			m_GmRank;
	Animator			m_AnimatorRank;
	/// <summary>
	/// True while SetChallengeButton has the rank button shown; it stops the show step from running
	/// again each frame.
	/// </summary>
	bool				m_IsOpenRank;
	/// <summary>
	/// Counts calls to SetChallengeButton that met every condition; the button appears at the 20th
	/// and the count returns to 0 when it hides.
	/// </summary>
	int					m_WaitActiveRank;
    PltSaleInfo			m_PltSaleinfo;

	/// <summary>
	/// Set true as the last step of Start.
	/// </summary>
	bool				m_ititend;

	/// <summary>
	/// Lets other components poll until the bars are built and every button is wired.
	/// </summary>
	public bool IsEndInit()
	{
		return m_ititend;
	}

	void Awake()
	{
		// Cleared in Awake so it reads false until Start has finished.
		m_ititend = false;
	}

	void Start ()
	{
		//Headerオブジェクトを生成
		GameObject gmHeader = NGUITools.AddChild(this.gameObject, m_Header);
        // The true argument includes inactive children, so buttons hidden in the prefab are still
        // collected and wired.
        ButtonBase[] cpHeaderButton = gmHeader.GetComponentsInChildren<ButtonBase>(true);
		for(int i=0 ; i<cpHeaderButton.Length ; i++)
		{
			// Buttons whose names match none of these strings are not added and never get handlers
			// or checks.
			if(cpHeaderButton[i].name == m_BtnTicket) {
				m_ButtonList.Add(cpHeaderButton[i]);
			}
            if (cpHeaderButton[i].name == m_BtnRank)
            {
                m_ButtonList.Add(cpHeaderButton[i]);
            }
            if (cpHeaderButton[i].name == m_BtnCoin) {
				m_ButtonList.Add(cpHeaderButton[i]);
			}
			if (cpHeaderButton[i].name == m_BtnGoldConvert)
			{
				m_ButtonList.Add(cpHeaderButton[i]);
			}
		}

		//Footerオブジェクトを生成
		GameObject gmFooter = NGUITools.AddChild(this.gameObject, m_Footer);
        ButtonBase[] cpFooterButton = gmFooter.GetComponentsInChildren<ButtonBase>(true);
		for(int i=0 ; i<cpFooterButton.Length ; i++)
		{
			if(cpFooterButton[i].name == m_BtnHome) {
				m_ButtonList.Add(cpFooterButton[i]);
			}
			if(cpFooterButton[i].name == m_BtnEvent) {
				m_ButtonList.Add(cpFooterButton[i]);
			}
			if(cpFooterButton[i].name == m_BtnAvatar) {
				m_ButtonList.Add(cpFooterButton[i]);
			}
			if(cpFooterButton[i].name == m_BtnMessageBox) {
				m_ButtonList.Add(cpFooterButton[i]);
			}
			if(cpFooterButton[i].name == m_BtnItem) {
				m_ButtonList.Add(cpFooterButton[i]);
			}
			if(cpFooterButton[i].name == m_BtnOption) {
				m_ButtonList.Add(cpFooterButton[i]);
			}
		}
		
		// Labels are taken only from the header, so only these five names are ever refreshed by
		// Update.
		UILabel[] cpLabel = gmHeader.GetComponentsInChildren<UILabel>(true);
		for(int i=0 ; i<cpLabel.Length ; i++)
		{
			if(cpLabel[i].name == "Text_TicketBunshi"){
				m_LabelList.Add(cpLabel[i]);
			}
			if(cpLabel[i].name == "Text_TicketBunbo"){
				m_LabelList.Add(cpLabel[i]);
			}
			if(cpLabel[i].name == "Text_KaihukuNumber"){
				m_LabelList.Add(cpLabel[i]);
			}
			if(cpLabel[i].name == "Text_JuelNumber"){
				m_LabelList.Add(cpLabel[i]);
			}
			if(cpLabel[i].name == "Text_GoldNumber"){
				m_LabelList.Add(cpLabel[i]);
			}
		}
        
		// Transform.FindChild returns null for a missing path, and then .gameObject throws, which
		// stops Start here and leaves m_ititend false.
		m_SprExMessage		= transform.FindChild("Footer(Clone)/BG_Footer/Button_Message/Button_MessageBG/SprEx").gameObject;
		m_SprExEvent		= transform.FindChild("Footer(Clone)/BG_Footer/Button_Event/Button_EventBG/SprEx").gameObject;
		m_SprExShop			= transform.FindChild("Footer(Clone)/BG_Footer/Button_Shop/Button_ShopBG/SprEx").gameObject;
		m_SprExChallenge	= transform.FindChild("Headder(Clone)/BG_Hedder/Button_Rank/Button_RankBG/SprEx").gameObject;

		m_IsOpenRank = false;
		m_WaitActiveRank = 0;

		m_GmRank = transform.FindChild("Headder(Clone)/BG_Hedder/Button_Rank").gameObject;
		if(m_GmRank != null){
			m_AnimatorRank = m_GmRank.GetComponent<Animator>();
		}

		// セール情報表示
		GameObject saleInfo = NGUITools.AddChild(gmHeader, m_PltSaleInfoPrefab);
		saleInfo.transform.localPosition = new Vector3(220, 280, 0);
		m_PltSaleinfo = saleInfo.GetComponent<PltSaleInfo>();

		m_PltSaleinfo.SetWinParent(m_PnlWindow);
		// GetButton needs m_ButtonList filled first, so this must stay after the collection loops;
		// the panel receives the coin button.
		m_PltSaleinfo.m_HeadBtn = GetButton(m_BtnCoin);

		// Adds the six common ButtonBase checks to every collected button before the per-button
		// links below.
		BtnListInit();
		SetBtnLink(m_BtnTicket, OnTapTicket		, null,				false	);
		SetBtnLink(m_BtnRank,	OnTapChallenge	, null,				false	);
		SetBtnLink(m_BtnCoin,	OnTapCoin		, null,				false	);
		SetBtnLink(m_BtnGoldConvert, OnTapGoldConvert, null, false	);

		SetBtnLink(m_BtnHome,	OnTapHome		, null,				false	);
		SetBtnLink(m_BtnEvent,	OnTapEvent		, null,				false	);
		SetBtnLink(m_BtnAvatar,	OnTapAvatar		, null,				false	);
		SetBtnLink(m_BtnMessageBox,	OnTapMessageBox, null,			false	);
		// Only the shop button gets the IsTutorial check and TutoBtnOn, so it stays usable at the
		// tutorial step that SetTutoArrow points at.
		SetBtnLink(m_BtnItem,	OnTapItemTop	, IsTutorial,		true	);
		SetBtnLink(m_BtnOption,	OnTapOption		, null,				false	);

		// Every button also runs OnTapGlobal. The lambda uses the default argument, so all is true
		// for every button, home and shop included.
		SetAllBtnEvent(delegate { OnTapGlobal(); });
		// Each of these checks returns false while its blocking state holds, and each is added to
		// every collected button.
		SetAllBtnLink(IsWebViewActive);
		SetAllBtnLink(IsDaily);
		SetAllBtnLink(IsLoginStamp);
		SetAllBtnLink(IsPointChange);
		SetAllBtnLink(IsSceneChange);
		SetAllBtnLink(IsJewelBuy);
		SetAllBtnLink(IsAdMovie);
		SetAllBtnLink(IsCapsuleSelect);

		// Starts with the Home slot shown as selected.
		ChangeButtonSprite(0);

		m_ititend = true;
	}

	void Update ()
	{
		//新着お知らせ
		bool spr = true;

		//チケット補充演出中
		if(GHData.Doc.IsDaily())
		{
			// spr stays true only if none of the six busy states holds; it gates all three badges
			// and the rank button below.
			spr = false;
		}
		//ログインスタンプアニメ中
		if(GHData.Doc.IsLoginStamp())
		{
			spr = false;
		}
		//ポイント交換演出中
		if(GHData.Doc.IsPointChange())
		{
			spr = false;
		}
		//ガチャ強制選択中
		if(GHData.Doc.IsCapsuleSelect())
		{
			spr = false;
		}
		//チュートリアル中
		if(AppData.Doc.IsTutorial())
		{
			spr = false;
		}

		//システムポップアップ表示中
		if(SingletonMonoBehaviour<SysPopManager>.Instance.IsShow())
		{
			spr = false;
		}


		if(m_SprExMessage != null)
		{
			bool vis = spr;
			if(vis == true) {
				// The message badge needs IsMessage_All, the event badge IsRewardEvent(true) and
				// the shop badge IsCollectionComplete, each checked only when spr is true.
				vis = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().IsMessage_All();
			}
			m_SprExMessage.SetActive(vis);
		}

		if(m_SprExEvent != null)
		{
			bool vis = spr;
			if(vis == true) {
				vis = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataEvent>().IsRewardEvent(true);
			}
			m_SprExEvent.SetActive(vis);
		}

		if(m_SprExShop != null)
		{
			bool vis = spr;
			if(vis == true) {
				vis = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().IsCollectionComplete();
			}
			m_SprExShop.SetActive(vis);
		}

		// Called every frame, which is what makes its 20-call count act as a delay of about 20
		// frames.
		SetChallengeButton(spr);

		if(m_PltSaleinfo != null)
		{
			// The sale panel is ticked from here each frame.
			m_PltSaleinfo.OnUpdate();
		}

		// With no matching header labels, the counter refresh is skipped; badges and rank were
		// handled above.
		if(m_LabelList.Count <= 0) {
			return;
		}

		MenuDataUser.User UserData = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().GetData();
		// Stays "00:00" when tickets are full; the recovery label is hidden below in that case.
		string RecTime = "00:00";

		if(UserData.Ticket_Now < UserData.Ticket_Max)
		{
			int time = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().Get_RecTime();
			// Seconds split into mm:ss, e.g. 125 gives "02" and "05", so "02:05"; D2 is a minimum
			// width, so 6000 seconds gives "100:00".
			RecTime = string.Format("{0:D2}", (time / 60)) + ":" + string.Format("{0:D2}", (time % 60));
		}


		foreach(UILabel NowLabel in m_LabelList)
		{
			if(NowLabel.name == "Text_TicketBunshi"){
				NowLabel.text = UserData.Ticket_Now.ToString();
			}
			if(NowLabel.name == "Text_TicketBunbo"){
				NowLabel.text = UserData.Ticket_Max.ToString();
			}
			if(NowLabel.name == "Text_JuelNumber"){
				NowLabel.text = UserData.SeishunCoin.ToString();
			}
			if(NowLabel.name == "Text_KaihukuNumber"){
				NowLabel.text = RecTime.ToString();
				NowLabel.gameObject.SetActive(true);
				// The recovery timer shows only while Ticket_Now is below Ticket_Max.
				if(UserData.Ticket_Now >= UserData.Ticket_Max){
					NowLabel.gameObject.SetActive(false);
				}
			}
			if(NowLabel.name == "Text_GoldNumber"){
				int Gold = UserData.Gold;
				// Clamps only the displayed copy, e.g. 12345678 shows as 9999999; UserData.Gold is
				// untouched.
				if(Gold > 9999999){ Gold = 9999999; }
				NowLabel.text = Gold.ToString();
			}
		}
	}
//チケットウィンドウを開く
	public void OnTapTicket()
	{
		// StopCoroutine by name ends an earlier OpenWindowMenu started by name on this object, so
		// repeated taps leave only the latest request. The number picks the case in
		// OpenWindowMenu.
		StopCoroutine("OpenWindowMenu");
		StartCoroutine("OpenWindowMenu", 1);
	}
//ランキングウィンドウを開く
	public void OnTapRank()
	{
		StopCoroutine("OpenWindowMenu");
		StartCoroutine("OpenWindowMenu", 2);
	}
//青春コインショップウィンドウを開く
	public void OnTapCoin()
	{
		// Sends the Tapjoy purchase event before opening; type 3 is started only here, so every
		// route to the coin shop sends it.
		SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventPurchase(TapjoyManager.EventKind.PURCHASE_PUSH_TOP, TapjoyManager.EventParam.HOME, 0);
		StopCoroutine("OpenWindowMenu");
		StartCoroutine("OpenWindowMenu", 3);
	}
    
//グローバルメニューをクリックした時
	public void OnTapGlobal(bool all = true)
	{
		// These five resets always run; the four area and event resets below run only when all is
		// true.
		GHData.Doc.MenuReset();
		GHData.Doc.ZoneReset();
		GHData.Doc.StageReset();
		GHData.Doc.CheckAreaReset();
		GHData.Doc.FriendTypeReset();
		//ホーム、ショップをクリックした場合はリセット不要
		if(all){
			GHData.Doc.AreaReset();
			GHData.Doc.AreaLevelReset();
			GHData.Doc.IsEventReset();
			GHData.Doc.IsEventTypeReset();
		}
	}
//ホームを開く
	public void OnTapHome()
	{
		// The argument is a footer slot, not the list type: Collection, Item, ItemTop and
		// GoldConvert all highlight slot 3, the shop.
		ChangeButtonSprite(0);
		StopCoroutine("OpenListMenu");
		// The number picks the case in OpenListMenu; stopping by name first leaves only the newest
		// list request running.
		StartCoroutine("OpenListMenu", 0);
	}
//イベントウィンドウを開く
	public void OnTapEvent()
	{
		ChangeButtonSprite(1);
		StopCoroutine("OpenListMenu");
		StartCoroutine("OpenListMenu", 1);
	}
//コレクションウィンドウを開く
	public void OnTapCollection()
	{
		ChangeButtonSprite(3);
		StopCoroutine("OpenListMenu");
		StartCoroutine("OpenListMenu", 2);
	}
//ゲスト情報ウィンドウを開く
	public void OnTapMessageBox()
	{
		ChangeButtonSprite(4);
		StopCoroutine("OpenListMenu");
		StartCoroutine("OpenListMenu", 3);
	}
//アイテムトップウィンドウを開く
	public void OnTapItemTop()
	{
		ChangeButtonSprite(3);
		StopCoroutine("OpenListMenu");
		StartCoroutine("OpenListMenu", 4);
	}
//オプションウィンドウを開く
	public void OnTapOption()
	{
		ChangeButtonSprite(5);
		StopCoroutine("OpenListMenu");
		StartCoroutine("OpenListMenu", 5);
	}
//アイテム一覧を開く
	public void OnTapItem()
	{
		ChangeButtonSprite(3);
		StopCoroutine("OpenListMenu");
		StartCoroutine("OpenListMenu", 6);
	}
//アバター一覧ウィンドウを開く
	public void OnTapAvatar()
	{
		ChangeButtonSprite(2);
		StopCoroutine("OpenListMenu");
		StartCoroutine("OpenListMenu", 7);
	}
//アバター購入一覧ウィンドウを開く
	public void OnTapAvatarBuy()
	{
		ChangeButtonSprite(2);
		StopCoroutine("OpenListMenu");
		StartCoroutine("OpenListMenu", 8);
	}
//アバター着せ替え一覧ウィンドウを開く
	public void OnTapAvatarDressUp()
	{
		ChangeButtonSprite(2);
		StopCoroutine("OpenListMenu");
		StartCoroutine("OpenListMenu", 9);
	}
//ゴールド変換一覧ウィンドウを開く
	public void OnTapGoldConvert()
	{
		ChangeButtonSprite(3);
		StopCoroutine("OpenListMenu");
		StartCoroutine("OpenListMenu", 10);
	}
//ニュースウィンドウを開く
	public void OpenMenuTelop()
	{
		// Unlike OnTapHome, this skips OpenListMenu, so it neither closes other menus nor waits.
		// The Comm coroutines use it as a fallback after stopping OpenListMenu.
		ChangeButtonSprite(0);
		if(!SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<MenuTelop>())
		{
			CreateWindow<MenuTelop>(gameObject, m_MenuTelop);
			return;
		}
	}
//SSEXパワーアップウィンドウを開く
	public void OnTapExpPowerUp()
	{
		StopCoroutine("OpenWindowMenu");
		StartCoroutine("OpenWindowMenu", 4);
	}
//かんたん1点アプローチを開く
	public void OpenOnePoint()
	{
		StopCoroutine("OpenWindowMenu");
		StartCoroutine("OpenWindowMenu", 5);
	}
//過去のイベント一覧を開く
	public void OpenWebViewEventList()
	{
		StopCoroutine("OpenWindowMenu");
		StartCoroutine("OpenWindowMenu", 6);
	}
	//チュートリアルメッセージを開く
	public WinTutorialMessage OpenTutorialMessage()
	{
		// Has no MenuOpen check and closes nothing, so each call adds a new window; the caller
		// gets the component to fill in.
		WinTutorialMessage TutorialMessage = CreateWindow<WinTutorialMessage>(m_PnlWindow,m_WinTutorialMessage);
		return TutorialMessage;
	}
	//チャレンジ一覧ウィンドウを開く
	public void OnTapChallenge()
	{
		StopCoroutine("OpenListMenu");
		// The header rank button is linked here, so it opens the ranking list (type 11) rather
		// than the rank window.
		StartCoroutine("OpenListMenu", 11);
	}
	
    void BtnListInit()
    {
        for (int i = 0 ; i < m_ButtonList.Count ; i++)
        {
			// Adds the six checks ButtonBase provides to each collected button; Start runs this
			// once before the specific links.
			m_ButtonList[i].SetValidEvent(m_ButtonList[i].IsComm);
			m_ButtonList[i].SetValidEvent(m_ButtonList[i].IsSceneChange);
			m_ButtonList[i].SetValidEvent(m_ButtonList[i].IsSysPopShow);
			m_ButtonList[i].SetValidEvent(m_ButtonList[i].IsShare);
			m_ButtonList[i].SetValidEvent(m_ButtonList[i].IsTutorial);
			m_ButtonList[i].SetValidEvent(m_ButtonList[i].IsRestart);
        }
	}
	
	/// <summary>
	/// Acts on the first button with exactly this name: it adds the tap handler, adds the validity
	/// check, and turns on tutorial handling when isTuto is set. Null callbacks are skipped, so a
	/// call can add just one of them. An empty name does nothing, and a name with no match is only
	/// logged.
	/// </summary>
	void SetBtnLink(string btnname ,EventDelegate.Callback tapcall = null, ButtonBase.valid valcall = null, bool isTuto = false)
	{
		if(m_ButtonList == null){
			return;
		}
		if(btnname.Equals(string.Empty)){
			return;
		}
		foreach(ButtonBase Btn in m_ButtonList){
			if(Btn.name.Equals(btnname) == false){ continue; }
			// 機能の割り当て
			if(tapcall != null){
				Btn.AddOnTapEvent(tapcall);
			}
			if(valcall != null){
				Btn.SetValidEvent(valcall);
			}
			// クリック処理の割り当て
			if(isTuto){
				Btn.TutoBtnOn();
			}
			return;
		}
		DebugCommon.Log("SetBtnLink [ " + btnname + " ] was not found.");
	}
	/// <summary>
	/// Adds the same tap handler to every collected button; does nothing on null.
	/// </summary>
	void SetAllBtnEvent(EventDelegate.Callback tapcall = null)
	{
		if(m_ButtonList == null){
			return;
		}
		if(tapcall == null){
			return;
		}
		foreach(ButtonBase Btn in m_ButtonList){
			if(tapcall != null){
				Btn.AddOnTapEvent(tapcall);
			}
		}
		return;
	}
	/// <summary>
	/// Adds the same validity check to every collected button; does nothing on null.
	/// </summary>
	void SetAllBtnLink(ButtonBase.valid valcall)
	{
		if(m_ButtonList == null){
			return;
		}
		if(valcall == null){
			return;
		}
		foreach(ButtonBase Btn in m_ButtonList){
			if(valcall != null){
				Btn.SetValidEvent(valcall);
			}
		}
		return;
	}

	/// <summary>
	/// Returns the first button with exactly this name, or null (logged) if none matches or the
	/// name is empty.
	/// </summary>
	ButtonBase GetButton(string btnname)
	{
		if(m_ButtonList == null){
			return null;
		}
		if(btnname.Equals(string.Empty)){
			return null;
		}
		foreach(ButtonBase Btn in m_ButtonList){
			if(Btn.name.Equals(btnname) == false){ continue; }
			return Btn;
		}
		DebugCommon.Log("GetButton [ " + btnname + " ] was not found.");
		return null;
	}

	void BtnInitEnd()
	{
		// After this, SetBtnLink and GetButton return early or null.
		m_ButtonList = null;
	}
	
	//プロフィール画面を開いていないか確認
	public bool IsWebViewActive()
	{
		// Blocks buttons while a WinWebView_L is active.
		if(SingletonMonoBehaviour<MenuManager>.Instance.IsMenuClassActive<WinWebView_L>()){
			return false;
		}
		return true;
	}
	//ログインスタンプセリフを再生中は不可
	public bool IsDaily(){
		if(GHData.Doc.IsDaily()) {
			return false;
		}
		return true;
	}
	//ログインスタンプアニメ中は不可
	public bool IsLoginStamp(){
		if(GHData.Doc.IsLoginStamp()) {
			return false;
		}
		return true;
	}
	//ポイント交換演出中は不可
	public bool IsPointChange(){
		if(GHData.Doc.IsPointChange()) {
			return false;
		}
		return true;
	}
	//チュートリアル中は不可
	public bool IsTutorial(){
		if(AppData.Doc.IsTutorial()) {
			// During the tutorial, the button is valid only when the tutorial state equals 1;
			// outside it, the button is always valid.
			return ( GHData.Doc.GetTutoState().Equals(1) );
		}
		return true;
	}
	//シーン遷移中は不可
	public bool IsSceneChange(){
		// Blocks buttons while a fade runs or a scene change is under way.
		if(SingletonMonoBehaviour<FadeManager>.Instance.IsFading())
		{
			return false;
		}
		if(SingletonMonoBehaviour<SceneManager>.Instance.IsSceneChange())
		{
			return false;
		}
		return true;
	}
	//青春コインショップ表示不可確認
	public bool IsJewelBuy()
	{
		if(GHData.Doc.IsJewelBuy()){
			return false;
		}
		return true;
	}
	//広告動画表示不可確認
	public bool IsAdMovie()
	{
		if(GHData.Doc.IsAdMovie()){
			return false;
		}
		return true;
	}
	//ガチャ強制選択中
	public bool IsCapsuleSelect()
	{
		if(GHData.Doc.IsCapsuleSelect()){
			return false;
		}
		return true;
	}
	//ボタンスプライトを変更する
	void ChangeButtonSprite(int index)
	{
		string[] ButtonOn = new string[btnImgName.Length];

		for(int i = 0; i < ButtonOn.Length; i++)
		{
			// Only the selected slot gets "_B". For index 1, Button_Event gets "com_btn_010_B" and
			// Button_Home plain "com_btn_011"; an index outside 0..5 highlights none.
			ButtonOn[i] = string.Empty;
			if(index == i){
				ButtonOn[i] = "_B";
			}
		}

		bool bFlg;
		int  Index;
        foreach (ButtonBase Btn in m_ButtonList)
		{
			Index = -1;
			bFlg  = false;
			if(Btn.name == m_BtnHome){
				bFlg  = true;
				Index = 0;
			}
			if(Btn.name == m_BtnEvent){
				bFlg  = true;
				Index = 1;
			}
			if(Btn.name == m_BtnAvatar){
				bFlg  = true;
				Index = 2;
			}
			if(Btn.name == m_BtnItem){
				bFlg  = true;
				Index = 3;
			}
			if(Btn.name == m_BtnMessageBox){
				bFlg  = true;
				Index = 4;
			}
			if(Btn.name == m_BtnOption){
				bFlg  = true;
				Index = 5;
			}
			// Header buttons leave bFlg false and Index -1, so their sprites are never touched.
			if(bFlg && Index >= 0){
				Btn.SetBtnSprite(btnImgName[Index] + ButtonOn[Index]);
			}
		}
	}
	//チュートリアル用の矢印を指示する
	public void SetTutoArrow()
	{
		// Reuses an active GameArrow if MenuManager reports one; otherwise creates one from
		// m_GameArrow and adds a new GameArrow component to it.
		GameArrow GmTuto = SingletonMonoBehaviour<MenuManager>.Instance.GetMenuClassActive<GameArrow>();
		if(GmTuto == null)
		{
			GameObject gmArrow = NGUITools.AddChild(gameObject, m_GameArrow);
			GmTuto = gmArrow.AddComponent<GameArrow>();
		}
					
		foreach(ButtonBase Btn in m_ButtonList){
			if(Btn.name.Equals(m_BtnItem)){
				// The arrow type is set before ArrowInit, and the arrow is aimed at the shop
				// button.
				GHData.Doc.ArrowTypeSet(GameArrow.ArrowType.HOME_MenuItem);
				GmTuto.ArrowInit(Btn);
			}
		}
	}
	//ランキングボタンを作成するかどうか
	public void SetChallengeButton(bool vis = true)
	{
		// Shows the rank button only when exactly one menu is active and it is the news telop, no
		// connection is pending, vis is true, and 20 such calls have passed. Failing calls while
		// it is hidden do not reset the count, so the 20 need not be in a row. When conditions
		// fail while it is shown, it hides and the count returns to 0.
		if(m_GmRank != null)
		{
			int cnt = SingletonMonoBehaviour<MenuManager>.Instance.GetActiveCnt();
			bool	isTelopShow = SingletonMonoBehaviour<MenuManager>.Instance.IsMenuClassActive<MenuTelop>();
			bool	bFlg = true;

			//ニュースウィンドウは許可
			if(cnt == 1 && isTelopShow == true){
				bFlg = true;
			}else{
				bFlg = false;
			}
			//通信中はNG
			if( SingletonMonoBehaviour<NetWorkHelper>.Instance.GetConnectCnt() > 0) {
				bFlg = false;
			}

			//引数visがFalseはとにかくNG
			if(bFlg == true && vis == false) {
				bFlg = false;
			}

			if(bFlg == true)
			{
				m_WaitActiveRank++;
				if(m_WaitActiveRank < 20){
					bFlg = false;
				}
			}
			
			if(bFlg == true)
			{
				if(m_IsOpenRank == false)
				{
					m_GmRank.SetActive(true);
					// The reward badge is checked once, when the button appears; later changes are
					// not seen until it hides and shows again.
					m_AnimatorRank.SetInteger ("AnimState", 1);
					m_IsOpenRank = true;

					// チャレンジ情報を見て報酬があるか表示
					if(m_SprExChallenge != null)
					{
						if( SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataChallenge>().IsDailyChallengeComp() 
							|| SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataChallenge>().IsTotalChallengeComp()) {
							m_SprExChallenge.SetActive(true);
						}else{
							m_SprExChallenge.SetActive(false);
						}
					}
				}
			}else if(m_IsOpenRank == true){
				m_GmRank.SetActive(false);
				m_IsOpenRank = false;
				m_WaitActiveRank = 0;

				if(m_SprExChallenge != null)
				{
					m_SprExChallenge.SetActive(false);
				}
			}
		}
	}

	//ウィンドウを生成
	T CreateWindow<T>(GameObject parent, GameObject child)where T:Component
	{
		// Creates the prefab under parent and returns its T, adding a T if the prefab has none.
		GameObject gmWnd = NGUITools.AddChild(parent, child);
		T Item = gmWnd.GetComponent<T>();
		if(Item == null) Item = gmWnd.AddComponent<T>();
		return Item;
	}

	//ウィンドウ・メニュー一覧：本体
	IEnumerator OpenListMenu(int type)
	{
		// Closes every menu and resets the avatar display first. The do-while yields at least one
		// frame even if nothing was open.
		SingletonMonoBehaviour<MenuManager>.Instance.AllClose();
		m_MenuAvatar.OnInit(MenuAvatar.MenuType.None);

		//読込中WINが消えるまで待つ
		do
		{
			yield return 0;
		}while(SingletonMonoBehaviour<MenuManager>.Instance.GetActiveCnt() > 0);

		switch(type){
		case 0:
			//新着ニュースを表示
			if(!SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<MenuTelop>())
			{
				CreateWindow<MenuTelop>(gameObject, m_MenuTelop); 
			}
			yield break;
		case 1://イベント一覧
			// A nested fetch; on a failure or empty result it stops this coroutine by name, so no
			// list is created after it.
			yield return StartCoroutine("CommGetEvent");

			if(!SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<ListEvent>())
			{
				ListEvent wm = CreateWindow<ListEvent>(m_PnlList, m_ListEvent);
				wm.SetWinParent(m_PnlWindow);
				wm.OpenWinTicket = OnTapTicket;
				wm.OpenListEvent = OnTapEvent;
				wm.GoHome = OnTapHome;
				wm.GameStart = GameStart;

				//セレクト中の聖地ガチャ
				if(SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().EventReawrdSelect() > 0)
				{
					wm.OpenEventAwardCapsule();
					yield break;
				}

				//プレゼントボックスを開く聖地のガチャ
				if(!GHData.Doc.IsEvent()){ yield break; }
				// The area id comes from AreaSelect after "area_", default 0; evtype is true when
				// IsEventType is 0. The award opens only if IsReward holds for that area, level
				// and reward count.
				int id = StringConvert.GetSym2Int(GHData.Doc.AreaSelect(), "area_", 0);
				bool evtype = (GHData.Doc.IsEventType().Equals(0))? true : false;
				if(!SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataEvent>().IsReward(id, GHData.Doc.AreaLevelSelect(), GHData.Doc.RewardCountGet(), evtype)){ yield break; }
				wm.OpenEventAward();
			}
			yield break;

		case 2://コレクション
			yield return StartCoroutine("CommGetCollection");
			if(!SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<ListCollection>())
			{
				ListCollection wm = CreateWindow<ListCollection>(m_PnlList, m_ListCollection);
				wm.SetWinParent(m_PnlWindow);
				wm.BackListMenu = OnTapItemTop;
				wm.GoHome = OnTapHome;
			}
			yield break;

		case 3://ゲスト情報
			yield return StartCoroutine("CommGetMessage");
			if(!SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<ListMessageBox>())
			{
				ListMessageBox wm = CreateWindow<ListMessageBox>(m_PnlList, m_ListMessageBox);
				wm.SetWinParent(m_PnlWindow);
				wm.GoHome = OnTapHome;
			}
			yield break;

		case 4://アイテムトップ
			if(!SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<ListItemTop>())
			{
				ListItemTop wm = CreateWindow<ListItemTop>(m_PnlList, m_ListItemTop);
				wm.OpenItem		= OnTapItem;
				wm.OpenCollection = OnTapCollection;
				wm.OpenGoldConvert	= OnTapGoldConvert;
				wm.OpenJewelBuy	= OnTapCoin;	
				wm.OpenSSEXLvup = OnTapExpPowerUp;
				wm.GoHome = OnTapHome;
			}
			yield break;

		case 5://オプション
			if(!SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<ListOption>())
			{
				ListOption wm = CreateWindow<ListOption>(m_PnlList, m_ListOption);
				wm.SetWinParent(m_PnlWindow);
				wm.SetWebWinParent(this.gameObject);
				wm.GoHome = OnTapHome;
			}
			yield break;

		case 6: //アイテム一覧
			if(!SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<ListItem>())
			{
				ListItem wm = CreateWindow<ListItem>(m_PnlList, m_ListItem);
				wm.SetWinParent(m_PnlWindow);
				wm.OpenJewelShop = OnTapCoin;
				wm.BackListMenu	 = OnTapItemTop;
			}
			yield break;

		case 7://アバター一覧
			if(!SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<ListAvatar>())
			{
				ListAvatar wm = CreateWindow<ListAvatar>(m_PnlList, m_ListAvatar);
				wm.OpenAvatarBuy = OnTapAvatarBuy;
				wm.OpenAvatarDressUp = OnTapAvatarDressUp;
				wm.GoHome = OnTapHome;
				wm.m_MenuAvatar = m_MenuAvatar;
			}
			yield break;

		case 8://アバター購入一覧

			yield return StartCoroutine("CommGetAvatarProduct");

			if(!SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<ListAvatarBuy>())
			{
				ListAvatarBuy wm = CreateWindow<ListAvatarBuy>(m_PnlList, m_ListAvatarBuy);
				wm.SetWinParent(m_PnlWindow);
				wm.OpenJewelShop = OnTapCoin;
				wm.BackListMenu  = OnTapAvatar;
				wm.m_MenuAvatar = m_MenuAvatar;
				//ガチャから着せ替えに飛ぶリンク追加。常設の着せ替えを経由しなくても着せ替えのウィンドウを出せるようにする。
				wm.OpenAvatarDressUp = OnTapAvatarDressUp;
			}
			yield break;

		case 9://アバター着せ替え一覧
			if(!SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<ListAvatarDressUp>())
			{
				ListAvatarDressUp wm = CreateWindow<ListAvatarDressUp>(m_PnlList, m_ListAvatarDressUp);
				wm.BackListMenu = OnTapAvatar;
				wm.m_MenuAvatar = m_MenuAvatar;
				//常設アバター着せ替えからガチャに飛ぶ
				wm.OpenAvatarBuy = OnTapAvatarBuy;
			}
			yield break;
		case 10://ゴールド変換一覧
			if(!SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<ListGoldConvert>())
			{
				ListGoldConvert wm = CreateWindow<ListGoldConvert>(m_PnlList, m_ListGoldConvert);
				wm.SetWinParent(m_PnlWindow);
				wm.BackListMenu	  = OnTapItemTop;
				wm.GoHome  = OnTapHome;
			}
			yield break;

		case 11://ランキング一覧

			yield return StartCoroutine("CommChallenge");

			if(!SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<ListChallenge>())
			{
				ListChallenge wm = CreateWindow<ListChallenge>(m_PnlList, m_ListChallenge);
				wm.SetWinParent(m_PnlWindow);
				wm.GoHome = OnTapHome;
			}
			yield break;

		default:
			yield break;
		}
	}

	//単体ウィンドウ：本体
	IEnumerator OpenWindowMenu(int type)
	{
		// DeleyOpen_OtherStart and DeleyOpen_OtherEnd bracket the whole open sequence.
		SingletonMonoBehaviour<MenuManager>.Instance.DeleyOpen_OtherStart();
		//開いているウィンドウがあったら閉じる
		if( SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive_Check() )
		{
			//ショップ系の移動
			if(GHData.Doc.MenuSelect() >= 0){
				// While MenuSelect is 0 or more, the open window is closed with WinTempClose;
				// otherwise WinClose is used.
				SingletonMonoBehaviour<MenuManager>.Instance.WinTempClose();
			}else{
				SingletonMonoBehaviour<MenuManager>.Instance.WinClose();
			}
		}

		//閉じ演出が終わるまで待つ
		do
		{
			yield return 0;
		}while(SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive_Check());
		// One more frame passes after the last window is gone before the new one is made.
		yield return 0;

		switch(type){
		case 1://チケットウィンドウを開く
			if(!SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinTicket>())
			{
				WinTicket wm = CreateWindow<WinTicket>(m_PnlWindow, m_WinTicket);
				wm.WinScoinOpen		= OnTapCoin;
				wm.CheckTicket = CheckTicket;
			}
			break;
		case 2://ランキングウィンドウを開く
			if(!SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinRank>())
			{
				CreateWindow<WinRank>(m_PnlWindow, m_WinRank);
			}
			break;
		case 3://青春コインショップ
			{
				if(AppData.Doc.IsPurchaseStop()){
					SingletonMonoBehaviour<SysPopManager>.Instance.Show( TextUtility.ID.IAB_STOP, string.Empty );
				}else{
					// The sale window shows first only if the save's sale flag is off and
					// MenuDataUser reports a sale; the age check opens once it has closed.
					if(!AppSave.Doc.GetSaleInfo())
					{
						if(SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().IsSale()){
							CreateWindow<WinSale>(m_PnlWindow, m_WinSale);
							do{ yield return 0; }while(SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive_Check());
						}
					}
					if(!SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinAgeCheck>())
					{
						CreateWindow<WinAgeCheck>(m_PnlWindow, m_WinAgeCheck);
					}
				}
			}
			break;
		case 4://SSEXパワーアップ
			if(!SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinExpPowerUp>())
			{
                GameObject Obj = NGUITools.AddChild(m_PnlWindow, m_WinExpPowerUp);
				// Uses GetComponent, not CreateWindow, so it needs the prefab to carry
				// WinExpPowerUp already.
				WinExpPowerUp wm = Obj.GetComponent	<WinExpPowerUp>();
				wm.OpenJewelShop = OnTapCoin;
			}
			break;
		case 5://かんたん1点アプローチ
			if(!SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinOnePoint>())
			{
				WinOnePoint wm = CreateWindow<WinOnePoint>(m_PnlWindow, m_WinOnePoint);
				wm.OpenOption		 = OnTapOption;
				wm.OpenItemBuy		 = OnTapItem;
				// Item buy and item power-up both open the same item list.
				wm.OpenItemPowerUp	 = OnTapItem;
				wm.OpenAvatarBuy	 = OnTapAvatarBuy;
				wm.OpenSSEXLvup      = OnTapExpPowerUp;
			}
			break; 
		case 6:
			// The URL kind is set even when a WinWebView_S is already open.
			GHData.Doc.UrlKindSet(WebViewScene.URL_KIND.EVENT_LIST);
			if(!SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinWebView_S>())
			{
				CreateWindow<WinWebView_S>(m_PnlWindow, m_WebViewEventList);
			}
			break;
		}

		SingletonMonoBehaviour<MenuManager>.Instance.DeleyOpen_OtherEnd();

		yield break;
	}
    
	/// <summary>
	/// Each Comm coroutine gets a NW class, connects, polls isDone each frame, then either stores
	/// the data or shows the error; the NW class is released on both paths.
	/// </summary>
	IEnumerator CommGetEvent()
	{
		DebugCommon.Log("CommGetEvent Start.");

		NWEventList				nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWEventList>();
		NetWorkSysPopStep		nwpop = new NetWorkSysPopStep();

		nw.Connect();
		//通信に失敗した場合。
		while(nw.isDone() == false)
		{
			yield return 0;
		}
		// When ShowNetWorkError returns true, it waits for the popup to close, then stops
		// OpenListMenu and falls back to the news telop.
		if(nwpop.ShowNetWorkError(nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.CLOSE)){
			while(nwpop.IsSysPopShow() == true) {
				yield return 0;
			}
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWEventList>();

			StopCoroutine("OpenListMenu");
			OpenMenuTelop();
			yield break;
		}
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataEvent>().SetData(nw);
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().SetData_Event(nw);
		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWEventList>();

		// Uses the same evtype rule as OpenListMenu; with no events of that type, it shows
		// EVENT_OPEN_NONE and falls back to the news telop.
		bool evtype = (GHData.Doc.IsEventType().Equals(0))? true : false;

		//取得終了
		List<MenuDataEvent.Event> dt = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataEvent>().GetDataAll( evtype );
		if(dt.Count <= 0) {
			SingletonMonoBehaviour<SysPopManager>.Instance.Show( TextUtility.ID.EVENT_OPEN_NONE, string.Empty );
			StopCoroutine("OpenListMenu");
			OpenMenuTelop();
			yield break;
		}
        yield break;
	}

	IEnumerator CommGetMessage()
	{
		DebugCommon.Log("CommGetMessage Start.");

		NWMessageList			nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWMessageList>();
		NetWorkSysPopStep		nwpop = new NetWorkSysPopStep();

		nw.Connect();
		//通信に失敗した場合。
		while(nw.isDone() == false)
		{
			yield return 0;
		}
		if(nwpop.ShowNetWorkError(nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.CLOSE)){
			while(nwpop.IsSysPopShow() == true) {
				yield return 0;
			}
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWMessageList>();

			StopCoroutine("OpenListMenu");
			OpenMenuTelop();
			yield break;
		}
		//取得終了
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataMessage>().SetData(nw);
		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWMessageList>();
		yield break;
	}

	
	IEnumerator CommGetCollection()
	{
		DebugCommon.Log("Collection Connect Start.");
		
		NWCollection			nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWCollection>();
		NetWorkSysPopStep		nwpop = new NetWorkSysPopStep();
		nw.Connect();

		//通信に失敗した場合。
		while(nw.isDone() == false)
		{
			yield return 0;
		}
		if(nwpop.ShowNetWorkError(nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.CLOSE)){
			while(nwpop.IsSysPopShow() == true) {
				yield return 0;
			}
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWCollection>();

			StopCoroutine("OpenListMenu");
			OpenMenuTelop();
			yield break;
		}

		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataClctList>().SetData(nw);
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataClctItem>().SetData(nw);
		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWCollection>();
		yield break;
	}


	//アバター商品リスト
	IEnumerator CommGetAvatarProduct()
	{
		DebugCommon.Log("CommGetAvatarProduct Start.");
        
		NWAvatarProductList		nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWAvatarProductList>();
		NetWorkSysPopStep		nwpop = new NetWorkSysPopStep();
		nw.Connect();

		//通信に失敗した場合。
		while(nw.isDone() == false)
		{
			yield return 0;
		}
		if(nwpop.ShowNetWorkError(nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.CLOSE)){
			while(nwpop.IsSysPopShow() == true) {
				yield return 0;
			}
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWAvatarProductList>();

			StopCoroutine("OpenListMenu");
			OpenMenuTelop();
			yield break;
		}

		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataAvatar>().SetData_Product(nw);
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().SetData_Avatarproduct(nw);
		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWAvatarProductList>();
		yield break;
	}

	IEnumerator CommChallenge()
	{
		DebugCommon.Log("Challenge Connect Start.");
		
		NWChallengeList		nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWChallengeList>();
		NetWorkSysPopStep		nwpop = new NetWorkSysPopStep();
		nw.Connect();
		
		//通信に失敗した場合。
		while(nw.isDone() == false)
		{
			yield return 0;
		}
		if(nwpop.ShowNetWorkError(nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.CLOSE)){
			while(nwpop.IsSysPopShow() == true) {
				yield return 0;
			}
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWChallengeList>();
			
			StopCoroutine("OpenListMenu");
			OpenMenuTelop();
			yield break;
		}
		
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataChallenge>().SetData(nw);
		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWChallengeList>();
		yield break;
	}

	//3倍チケットの反映を確認する
	public void CheckTicket()
	{
		// Restarting by name keeps only one ticket check running.
		StopCoroutine("_CheckTicket");
		StartCoroutine("_CheckTicket");
	}
	/// <summary>
	/// Polls the ticket count on the server until it rises above the local count read just before
	/// each request, up to seven requests.
	/// </summary>
	IEnumerator _CheckTicket()
	{
		// 5秒毎に確認する
		float time = 0;
		bool checkend = false;
		int nowticket = 0;
		int nextticket = 0;
		int count = 0;
		do
		{
			//次の更新まで待つ
			while( time >= 0 ) {
				// time starts at 0, so the first check comes after one frame; later checks wait
				// about 5 seconds.
				yield return 0;
				time -= Time.deltaTime;
			}
			
			//現在のチケット数を取得
			nowticket = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().Ticket_Now();
			//ユーザー情報取得
			NWTicket	nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWTicket>();
			nw.Connect();
			while( nw.isDone()==false ) {
				yield return 0;
			}
			
			//通信に失敗した場合。
			if(nw.GetErrorStatus() != NetWorkError.ErrorStatus.SUCCESS) {
				SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWTicket>();
				// もう一度確認する
				if(count >= 6)
				{
					DebugCommon.Log( "Ad Recovery Failed." );
					// やり直しても取得できない場合、チケット回復が行われたと思われる
					// 広告3倍をやり直せないように
					GHData.Doc.IsAdTicketReset();
					yield break;
				}
				time = 5;
				count++;
			}
			else
			{
				// A response that cannot be parsed counts as 0 tickets, which never beats the
				// local count.
				nextticket = StringConvert.GetInt(nw.GetRespons.UserTicket, 0);
				SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().SetData_Ticket(nw);
				SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWTicket>();

				//チケットが増えていれば終了
				if( nowticket < nextticket )
				{
					checkend = true;
				}

				if(checkend)
				{
					// Counts one ad recovery only when the ticket count actually rose.
					SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().AdRecoveryCount_Inc();

					yield break;
				}

				time = 5;

				// もう一度確認する
				if(count >= 6)
				{
					DebugCommon.Log( "Ad Recovery Failed." );
					checkend = true;
				}
				count++;
			}
		}while(!checkend);

		yield break;
	}
}
