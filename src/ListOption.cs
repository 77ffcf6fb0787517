/*
 * Builds the option menu: a scrolling grid of plates, one per entry in a callback list, where each
 * plate opens a sub-window, a web view, a scene change or a server request. Start runs EventInit
 * to decide which entries exist and in what order, then PlateInit creates or reuses plates to
 * match. Plate labels come from m_pltname and also serve as keys when Update later shows or hides
 * the ticket-present and achievement plates. OnOpen hides the plates, and Update shows them again
 * and resets the scroll once the menu reaches the Stay state. Server-backed entries run coroutines
 * that poll a network class, show an error popup on failure and delete the class on both the error
 * and success paths.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ListOption : MenuBase
{
	/// <summary>
	/// Called by AndroidEscape to leave this menu. It is never assigned in this class, so the owner
	/// must set it before the back key can be handled.
	/// </summary>
	public EventDelegate.Callback GoHome;
	private UIPanel Panel;
	/// <summary>
	/// Its local position is saved in Awake into pos, so Update can put the list back at its start
	/// after the window reopens.
	/// </summary>
	public UIScrollView Scroll;
	public UIGrid Grid;
	public GameObject PlatePrefab;

	//========================================================================
	[Header("表示ウィンドウ一覧")]
	public GameObject m_WinSound;
	public GameObject m_WinMoveCheck;
	public GameObject m_WinRec;
	public GameObject m_WinTutoList;
	public GameObject m_WinTuto;
	public GameObject m_WinGiftCodeList;
	public GameObject m_WinGiftCode;
	public GameObject m_WinHikkoshi;
	public GameObject m_WinCoinCheck;
	/// <summary>
	/// The web view prefab is instantiated under m_WebParent rather than m_Parent.
	/// </summary>
	public GameObject m_WinWebView_L;
	/// <summary>
	/// Also instantiated with the WinWebView_L component under m_WebParent, only from
	/// OnTapRiyousya.
	/// </summary>
	public GameObject m_WinRiyousya;
	public GameObject m_WinFriendList;
	public GameObject m_WinResumeCheck;
	public GameObject m_WinProfileChange;
	public GameObject m_WinFBLogin;
	public GameObject m_WinCapsule;
	//========================================================================
	private List<PltOption> m_PltList;
	/// <summary>
	/// Built in EventInit. Its order is the display order, and its Count is the number of plates
	/// that PlateInit, OnOpen and Update treat as in use.
	/// </summary>
	private List<Callback> calls;

	/// <summary>
	/// Parent for every sub-window except the web views, set through SetWinParent before any tap
	/// handler runs.
	/// </summary>
	private GameObject m_Parent;
	/// <summary>
	/// Parent for the web view windows, set through SetWebWinParent.
	/// </summary>
	private GameObject m_WebParent;

	/// <summary>
	/// Plate titles, indexed by Callback.pltno; the trailing numbers are those indices. The text
	/// also identifies a plate in CheckPltActive, so no two titles may be equal.
	/// </summary>
	private readonly string[] m_pltname = new string[]
	{
			"サウンド", //0

			"移動確認", //1
			"動画設定", //2
			"遊び方", //3
			"問いあわせ", //4
			"特典コード", //5

			"バックアップ", //6	<<--- ユーザーデータ引き継ぎ
			"タイトルへ", //7

			"宝石の確認", //8
			"利用規約", //9
			"資金決済法に基づく表記", //10
			"特定商取引に基づく表記", //11

			"利用者情報外部送信について", //12
			"プレゼント切符送信", //13
			"進行確認", //14 (GPGS連携)
			"実績", //15 (GPGS連携)
			"ニックネーム", //16

			"Facebook連携",//17

			"カプセル選択テスト",//18
	};

	//プレートリスト作成用
	private class Callback
	{
		/// <summary>
		/// An index into m_pltname, not the plate's position; for example, entry 13 sits at
		/// position 0 whenever EventInit adds it.
		/// </summary>
		public int pltno;
		public EventDelegate.Callback tap;		//タップイベント
		public ButtonBase.valid val;            //動作判定イベント
		/// <summary>
		/// When true, PltOption.SetEvent switches the plate button to its second sprite; only entry
		/// 13 sets this.
		/// </summary>
		public bool spbtn;						//リンクボタンか

		public Callback(int _no, EventDelegate.Callback _tap, ButtonBase.valid _val, bool _spbtn = false)
		{
			pltno = _no;
			tap = _tap;
			val = _val;
			spbtn = _spbtn;
		}
	}

	//public
	//=========================================

	public void SetWinParent(GameObject obj)
	{
		m_Parent = obj;
	}
	public void SetWebWinParent(GameObject obj)
	{
		m_WebParent = obj;
	}

	//=========================================

	protected override void Awake()
	{
		// Update and AndroidEscape read the window state from this MenuListView.
		m_MenuWindow = this.gameObject.AddComponent<MenuListView>();
		//メニュー管理に登録
		SingletonMonoBehaviour<MenuManager>.Instance.Add(this);

		// Saved before any drag can move the scroll view, so it stays a valid reset target.
		pos = Scroll.transform.localPosition;
		Panel = Scroll.gameObject.GetComponent<UIPanel>();
	}

	protected override void Start()
	{
		// EventInit must run first, because PlateInit, OnOpen and Update all read calls.
		EventInit();
		PlateInit(calls.Count);

		base.Start();
		SetSyspopCheck();
		// Every button gets ValWinActiveCheck as its validity test, so taps are refused while
		// another window is open.
		SetAllBtnLink(ValWinActiveCheck);

		OnOpen();

		//全てのボタンへイベ送信リンク
		BtnInitEnd();
	}

	protected override void OnOpen()
	{
		//ウィンドウ復帰時のプレート復帰
		m_PltCheck = true;
		// Plates are hidden here and shown again in Update once the window is in Stay, together
		// with the scroll reset.
		ActivePlate(calls.Count, false);

		//ここでワンポイントチュートリアルON判定
		if (!GHData.Doc.IsOptionOpen())
			return;
	
		//開くウィンドウ指定
		switch (GHData.Doc.OnePointSelect())
		{
			// Both tutorial page types open the tutorial list, and LOBI_REC opens the recording
			// window. Any other page type opens nothing, but the flag is still cleared afterwards,
			// so this does not repeat on the next OnOpen unless the flag is set again.
			case WinOnePoint.PageType.TUTORIAL_01:
			case WinOnePoint.PageType.TUTORIAL_02:
				OnTapTuto();
				break;

			case WinOnePoint.PageType.LOBI_REC:
				OnTapRec();
				break;

		}

		//表示有効ビットを無効にする
		GHData.Doc.OptionOpenSet(false);	
	}

	/// <summary>
	/// Set by OnOpen and consumed by the first Update that runs in the Stay state.
	/// </summary>
	bool m_PltCheck;
	Vector3 pos;
	/// <summary>
	/// Does nothing until the window is in Stay. After that, every frame it re-checks the
	/// ticket-present plate and, when IsGPGSUse is true, the achievement plate, so they appear or
	/// vanish as conditions change. A plate that EventInit never added has no matching title, so
	/// its check changes nothing.
	/// </summary>
	void Update()
	{
		if (m_MenuWindow.State != MenuListView.WindowState.Stay)
			return;

		AndroidEscape();

		//プレートの最終判定
		if(m_PltCheck)
		{
			// Cleared first so the restore runs once per OnOpen.
			m_PltCheck = false;
			ActivePlate(calls.Count, true);

			//プレートリストのドラッグを戻す
			Scroll.SetDragAmount(0, 0, true);
			// A drag may have moved both the transform and the panel clip offset. Both are reset
			// along with the drag amount, then the grid is laid out again.
			Scroll.transform.localPosition = pos;
			Panel.clipOffset = Vector2.zero;
			Grid.Reposition();
		}

		//プレアゲ出来る人の確認
		CheckPltActive(m_pltname[13], ValTicketPresent());

		//実績プレート
		if( GPGSManager.IsGPGSUse() )
			CheckPltActive(m_pltname[15], ValAchievement());

		//スクロールはメニューの有無で判定
		Scroll.enabled = ValWinActiveCheck();
	}

	/// <summary>
	/// Calls GoHome only when the back key is pressed, the menu is in Stay, no other window is
	/// active and IsComm reports no communication.
	/// </summary>
	protected override void AndroidEscape()
	{
		if (!SystemInput.IsAndroidEscape())
			return;

		if (m_MenuWindow.State != MenuListView.WindowState.Stay)
			return;
		
		//もしメニューが表示されていれば終了
		if (SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive ())
			return;

		//通信中は無視
		if( IsComm())
			return;

		GoHome();
	}

	//iOSでの引き継ぎコードエンター確認
	private bool m_GiftSelect;
	/// <summary>
	/// m_GiftSelect is set by CommGiftCode_iOS just before the browser opens. When the app resumes
	/// (pauseStatus false), the flag is cleared and UserDataUpdate reloads user data; pausing does
	/// nothing. The coroutine is started by name, so renaming the method breaks this call.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		//============================================================
		//引き継ぎモードの判定表記
		//============================================================
	
		//アプリへ戻ったとき
		if (pauseStatus == false)
		{
			//引き継ぎモードの選択終了
			if (m_GiftSelect)
			{
				//引き継ぎモード終了
				m_GiftSelect = false;

				//現在のユーザーデータを上書き設定
				StartCoroutine("UserDataUpdate");
				return;
			}
		}
	}

	//=========================================

	void EventInit()
	{
		// Entries are shown top to bottom in the order they are added. The conditional ones are:
		// 13 when ValTicketPresent is true at start, 17 when Facebook is not logged in or the link
		// is off, 15 when GPGS is in use and signed in, and 12 when IsAuMarket is true. No entry
		// passes a validity callback.
		calls = new List<Callback>();

		//宝石配布確認
		if (ValTicketPresent())
			calls.Add(new Callback(13, OnTapTicketPresent, null, true));
		
		calls.Add(new Callback(0, OnTapSound, null));
		calls.Add(new Callback(1, OnTapMoveCheck, null));
		calls.Add(new Callback(2, OnTapRec, null));
		calls.Add(new Callback(16, OnTapProfileChange, null) );
		//--------------------------------------------------
		//FB連携/動画設定/サウンド/ユーザー切り替え
		//--------------------------------------------------
		if(!SingletonMonoBehaviour<FacebookManager>.Instance.isLogin() || !(AppData.Doc.IsFbLink()))
			calls.Add(new Callback(17, OnTapFBLogin, null));

		calls.Add(new Callback(3, OnTapTuto, null));
		calls.Add(new Callback(4, OnTapToiawase, null));

		calls.Add(new Callback(5, OnTapGiftCode, null));
		calls.Add(new Callback(6, OnTapHikkoshi, null));
		calls.Add(new Callback(7, OnTapTitle, null));

		//--------------------------------------------------
		//交換/特典コード/
		//--------------------------------------------------
		calls.Add(new Callback(8, OnTapCoinCheck, null));
		//--------

		//GPGS連携とサインインで表示切替
		if(GPGSManager.IsGPGSUse() && SingletonMonoBehaviour<GPGSManager>.Instance.IsSignIn())
			calls.Add(new Callback(15, OnTapAchievement, null));

		calls.Add(new Callback(9, OnTapKiyaku, null));
		calls.Add(new Callback(10, OnTapShikin, null));
		calls.Add(new Callback(11, OnTapTokusho, null));

		//--------------------------------------------------
		//規約/切符利用/進行/実績/
		//--------------------------------------------------
		if( AppData.Doc.IsAuMarket() )
			calls.Add(new Callback(12, OnTapRiyousya, null));
	}

	//ユーザー名変更強制から
	public void OnTapProfileChange()
	{
		// When MenuOpen reports true, no new window is created. The same guard comes before the
		// CreateWindow calls in the handlers below.
		if( SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinProfileChange> () )
			return;

		CreateWindow<WinProfileChange> (m_Parent, m_WinProfileChange);
	}

	//FacebookLogin
	public void OnTapFBLogin()
	{
		if(SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinFBLogin>())
			return;

		CreateWindow<WinFBLogin> (m_Parent, m_WinFBLogin);
	}

	//サウンドデータを開く
	public void OnTapSound()
	{
		if(SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinSound>())
			return;
		
		CreateWindow<WinSound>(m_Parent, m_WinSound);
	}

	//移動確認を開く
	public void OnTapMoveCheck()
	{
		if (SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinMoveCheck>())
			return;

		CreateWindow<WinMoveCheck>(m_Parent, m_WinMoveCheck);
	}

	//進行確認を開く
	public void OnTapResumeCheck()
	{
		if (SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinResumeCheck>())
			return;

		CreateWindow<WinResumeCheck>(m_Parent, m_WinResumeCheck);
	}

	//録音を設定する
	public void OnTapRec()
	{
		if (SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinRec>())
			return;

		CreateWindow<WinRec>(m_Parent, m_WinRec);
	}

	//遊び方リストを開く
	public void OnTapTuto()
	{
		if (SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinTutoList>())
			return;

		WinTutoList win = CreateWindow<WinTutoList>(m_Parent, m_WinTutoList);
		// The list window calls OpenTuto when an item is chosen, and OpenTuto creates WinTuto
		// through MenuManager.CreateOpen.
		win.WinTutoOpen = OpenTuto;
	}
		
	//問い合わせ
	public void OnTapToiawase()
	{
		// Opens no window; the contact mail is handed to OpenURLWrapper.
		OpenURLWrapper.ContactEMail();
	}

	//特典コード入力を開く
	public void OnTapGiftCode()
	{
		// Started by name. The list window opens only after the campaign list has been fetched.
		StartCoroutine("CommGiftCodeListGet");
	}
	
	//ユーザー情報の引継ぎ
	public void OnTapHikkoshi()
	{
		if (SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinHikkoshi>())
			return;

		CreateWindow<WinHikkoshi>(m_Parent, m_WinHikkoshi);
	}

	//タイトルへ戻る
	public void OnTapTitle()
	{
		// Game data is cleared before the 0.3 second fade to the GameTitle scene.
		GHData.Clear();
		SingletonMonoBehaviour<SceneManager>.Instance.NextSceneFadeOut("GameTitle", 0.3f);
	}

	//GPGS連携共有の実績
	public void OnTapAchievement()
	{
		SingletonMonoBehaviour<GPGSManager>.Instance.ShowAchievement();
	}

	/// <summary>
	/// Fetches current coin numbers from the server first, so WinCoinCheck shows fresh values. It
	/// is started by name.
	/// </summary>
	public void OnTapCoinCheck()
	{
		//ここも自動でサーバーへ取りに行く
		StartCoroutine("CommSeishunCoinCheck");
	}

	//利用規約
	public void OnTapKiyaku()
	{
		// The URL kind is set before the MenuOpen check, so an already open web view still gets
		// the new kind. The next two handlers differ only in the kind.
		GHData.Doc.UrlKindSet(WebViewScene.URL_KIND.POLICY);

		if(SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinWebView_L>())
			return;
		
		CreateWindow<WinWebView_L>(m_WebParent, m_WinWebView_L);
	}

	//資金決済法に基づく表記
	public void OnTapShikin()
	{
		GHData.Doc.UrlKindSet(WebViewScene.URL_KIND.SETTLEMENT);

		if(SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinWebView_L>())
			return;
		
		CreateWindow<WinWebView_L>(m_WebParent, m_WinWebView_L);
	}

	//特定商取引法に基づく表記
	public void OnTapTokusho()
	{
		GHData.Doc.UrlKindSet(WebViewScene.URL_KIND.AOSCT);

		if(SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinWebView_L>())
			return;
		
		CreateWindow<WinWebView_L>(m_WebParent, m_WinWebView_L);
	}

	//利用者情報外部について
	public void OnTapRiyousya()
	{
		GHData.Doc.UrlKindSet(WebViewScene.URL_KIND.AU_POLICY);

		if(SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinWebView_L>())
			return;
		
		// Uses the WinWebView_L component with a separate prefab, m_WinRiyousya.
		CreateWindow<WinWebView_L>(m_WebParent, m_WinRiyousya);
	}

	//プレアゲ(友達リスト)
	public void OnTapTicketPresent()
	{
		// FriendListTicket runs before the guard, so it is called even when the friend list window
		// already exists.
		GHData.Doc.FriendListTicket();

		if (SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinFriendList>())
			return;

		CreateWindow<WinFriendList>(m_Parent, m_WinFriendList);
	}

	//==============================================================

	//アチーブメント
	public bool ValAchievement()
	{
		// Read in Update only when GPGS is in use.
		return SingletonMonoBehaviour<GPGSManager>.Instance.IsSignIn();
	}

	//プレアゲ可能判定表記
	public bool ValTicketPresent()
	{
		// True only when Facebook is logged in, the app's Facebook link is on, the friend data has
		// at least one entry, and IsChargeTicketPresent is false. It decides both whether
		// EventInit adds entry 13 and whether Update shows that plate.
		if( !SingletonMonoBehaviour<FacebookManager>.Instance.isLogin() )
			return false;

		if( !AppData.Doc.IsFbLink() )
			return false;

		if(SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataFriend>().DataCount() <= 0)
			return false;

		//もし今日チャージ済みならfalse
		if( SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().IsChargeTicketPresent() )
			return false;

		//表示
		return true;
	}

	//==============================================================

	//ウィンドウ表示の有無で判定
	public bool ValWinActiveCheck()
	{
		// True while no window is active. This one value gates both the buttons and the scroll
		// view.
		return !SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive();
	}

	//カプセル変更
	public void OnTapCapsule()
	{
		// An active WinCapsule is reset and opened again instead of a second one being created.
		WinCapsule win = SingletonMonoBehaviour<MenuManager>.Instance.GetMenuClassActive<WinCapsule>();
		if (win == null)
		{
			CreateWindow<WinCapsule>(m_Parent, m_WinCapsule);
		}
		else
		{
			win.CapsuleSelectReset();
			win.Open();
		}
	}


	//プレート作成表記
	private void PlateInit(int num)
	{
		//ここはバグチェックの為に置いておく
		if (m_PltList == null)
		{
			// First use: one plate is created for each entry.
			m_PltList = new List<PltOption>();
			for (int i = 0; i < num; i++)
			{
				CreatePlate(i);
			}
		}

		//足りない分は追加
		if (m_PltList.Count < num)
		{
			// Only the missing plates are added; for example, with 3 existing plates and num 5,
			// indices 3 and 4 are created.
			for (int i = m_PltList.Count; i < num; i++)
			{
				CreatePlate(i);
			}
		}

		for (int i = 0; i < num; i++)
		{
			// Plate i takes the title and handlers of calls[i], so num must not exceed
			// calls.Count.
			m_PltList[i].OnInit(m_pltname[calls[i].pltno]);
			//イベント設定にリンクボタン設定をつける
			m_PltList[i].SetEvent(calls[i].tap, calls[i].val, calls[i].spbtn);
			m_PltList[i].SetActive(true);
		}

		for (int i = num; i < m_PltList.Count; i++)
		{
			// Extra plates are hidden, not destroyed, so a later larger list can reuse them.
			m_PltList[i].SetActive(false);
		}

		Grid.Reposition();
	}

	//指定インデックス番号のプレートを作成
	private void CreatePlate(int i)
	{
		GameObject obj = NGUITools.AddChild(Grid.gameObject, PlatePrefab);
		PltOption plate = obj.AddComponent<PltOption>();
		// The name is the prefab name plus the index. PltOption.SetEvent links only the button
		// whose name equals the plate object's name.
		obj.name = PlatePrefab.name + i.ToString();
		//調整用リストへ登録
		m_PltList.Add(plate);
	}

	//全て OFF / ON
	private void ActivePlate(int max, bool vis)
	{
		// No plates yet means nothing to toggle. Otherwise max must not exceed m_PltList.Count.
		if (m_PltList == null)
			return;

		for (int i = 0; i < max; i++)
		{
			m_PltList[i].SetActive(vis);
		}
	}

	//指定のプレートが該当したら有効化する
	private void CheckPltActive(string pltname, bool vis)
	{
		// On a title match, the method returns when the plate already has the requested state.
		// Otherwise it toggles the plate and lays the grid out again, so the grid is repositioned
		// only on a change.
		for (int i = 0; i < m_PltList.Count; i++)
		{
			//タイトルと一致がおけば
			if (m_PltList[i].PltTitle.Equals(pltname))
			{
				//現在の状態と一致していれば対応しない
				if (m_PltList[i].IsActive() == vis)
					return;

				//表示有効判定を外す
				m_PltList[i].SetActive(vis);
				Grid.Reposition();
			}
		}
	}

	/// <summary>
	/// Instantiates prefab as a child of parent with NGUITools.AddChild and returns its T
	/// component, adding one when the prefab lacks it.
	/// </summary>
	private T CreateWindow<T>(GameObject parent ,GameObject prfb) where T : Component
	{
		//ウィンドウ作成
		GameObject obj = NGUITools.AddChild(parent, prfb);
		T box = obj.GetComponent<T>();
		if (box == null)
		{
			box = obj.AddComponent<T>();
		}

		return box;
	}

	//出力されたコードのCampaign_cd
	public void OpenGiftCode()
	{
		// WinGiftCodeList calls this through WinGiftCodeOpen, and MenuManager.CreateOpen receives
		// COGiftCode as the creation callback.
		SingletonMonoBehaviour<MenuManager>.Instance.CreateOpen<WinGiftCode>(COGiftCode);
	}
	public void COGiftCode()
	{
		CreateWindow<WinGiftCode>(m_Parent, m_WinGiftCode);
	}

	//遊び方を開く
	public void OpenTuto()
	{
		SingletonMonoBehaviour<MenuManager>.Instance.CreateOpen<WinTuto>(COTuto);
	}
	public void COTuto()
	{
		CreateWindow<WinTuto>(m_Parent, m_WinTuto);
	}

	//青春コイン数の更新
	IEnumerator CommSeishunCoinCheck()
	{
		// Connects, then polls once per frame until isDone. On an error, ShowNetWorkError with
		// CLOSE shows a popup; the coroutine waits until the popup closes, deletes the network
		// class and stops. The next two coroutines follow the same shape.
		NWSeishunCoinNum nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWSeishunCoinNum>();
		NetWorkSysPopStep nwpop = new NetWorkSysPopStep ();
		nw.Connect();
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
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWSeishunCoinNum>();
			yield break;
		}

		//データの取得
		//復元しないといけない何かが抜けているので宣言する
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser> ().SetDat_SCoinNum(nw);

		// The coin numbers are copied into MenuDataUser before the class is deleted; WinCoinCheck
		// reads them there.
		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWSeishunCoinNum>();

		if (SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinCoinCheck>())
		{
			yield break;
		}

		// Reached only after a successful fetch, when no coin check window is already open.
		CreateWindow<WinCoinCheck>(m_Parent, m_WinCoinCheck);
	}

	//iOSコード入力対応
	IEnumerator CommGiftCodeListGet()
	{
		NWCampaignList nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWCampaignList>();
		NetWorkSysPopStep nwpop = new NetWorkSysPopStep();
		nw.Connect();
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
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWCampaignList>();
			yield break;
		}

		//データの取得
		//復元しないといけない何かが抜けているので宣言する
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataGiftCode>().SetData( nw );

		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWCampaignList>();

		//===================================================

		//キャンペーンが実施されていなかったら
		if (SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataGiftCode>().GetDataAll().Count <= 0)
		{
			//新規取得完了
			SingletonMonoBehaviour<SysPopManager>.Instance.Show (TextUtility.ID.CAMPAIGN_NOTOPEN , string.Empty);
			// An empty campaign list shows the CAMPAIGN_NOTOPEN popup and opens no window.
			yield break;
		}

		//もしウィンドウが表示されていたら
		if (SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinGiftCodeList>())
		{
			yield break;
		}

		//ここまで来たら必要
		WinGiftCodeList win = CreateWindow<WinGiftCodeList>(m_Parent, m_WinGiftCodeList);
		// Choosing a code in the list routes through OpenGiftCode.
		win.WinGiftCodeOpen = OpenGiftCode;


		yield break;
	}

	//【送信部分】iOSで引き継ぎコードをADID送信する
	IEnumerator CommGiftCode_iOS()
	{
		NWOnetimeCode nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWOnetimeCode>();
		NetWorkSysPopStep nwpop = new NetWorkSysPopStep();
		nw.Connect();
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
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWOnetimeCode>();
			yield break;
		}

		// The passcode must be read before DelNWClass releases the response.
		string code = nw.GetRespons.Onetime_passcode;
		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWOnetimeCode>();

		//urlgenerate
		string url = NetWorkURL.GetURLBase() + "codeinput.php?CODE=" + code;

		//iOSではここでAdidをサーバー送信して、表を表示させる
		m_GiftSelect = true;
		// m_GiftSelect is set before leaving the app, so OnApplicationPause(false) reloads user
		// data on return.
		Application.OpenURL(url);
	}

	//ユーザーデータのアップデートをする
	IEnumerator UserDataUpdate()
	{
		// The loop exists only for retries; every other path ends with yield break.
		while (true)
		{
			//ここを有効にするとログイン関係を持っているユーザーは上書きするとリセットされる
			NWUserDataHome nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWUserDataHome>();
			NetWorkSysPopStep nwpop = new NetWorkSysPopStep ();
			//fb連携なら
			if (AppData.Doc.IsFbLink())
			{
				// A null Facebook id or token is replaced with an empty string before Connect.
				string fb_ac = SingletonMonoBehaviour<FacebookManager>.Instance.GetUserID();
				string token = SingletonMonoBehaviour<FacebookManager>.Instance.GetAccessToken();
				if (fb_ac == null)
					fb_ac = string.Empty;
				if (token == null)
					token = string.Empty;

				nw.Connect(fb_ac, token);
			}
			else //連携なし
			{
				nw.Connect(string.Empty, string.Empty);
			}

			while (!nw.isDone())
			{
				yield return 0;
			}

			// RETRY_CLOSE gives the popup a retry choice, which is read back from SysPopManager
			// after the popup closes.
			if (nwpop.ShowNetWorkError(nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.RETRY_CLOSE))
			{
				while (nwpop.IsSysPopShow())
				{
					yield return 0;
				}
				// Deleted before a retry, so the next pass gets a new instance from GetNWClass.
				SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWUserDataHome>();

				//もしリトライが押されたら
				if (SingletonMonoBehaviour<SysPopManager>.Instance.GetResult() == SysPop.RESULT.BTN_RETRY)
				{
					// Waits one frame, then reconnects from the top of the loop.
					yield return 0;
					continue;
				}

				//リトライ以外ならそのまま抜け
				//メンテナンス終了ならタイトルへ
				if (IsMaintenance(nw.GetErrorStatus()) == false)
					SingletonMonoBehaviour<SceneManager>.Instance.NextSceneFadeOut("GameTitle", 0.3f);

				// Without a retry, a maintenance or app-version status leaves the scene as it is;
				// any other error fades to GameTitle.
				yield break;
			}

			//初期ポジションを更新する
			GHData.Doc.MenuDataSetup(nw);

			// On success, the data is applied through MenuDataSetup before the class is deleted.
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWUserDataHome>();
			yield break;
		}
	}

	//メンテナンスならtrue
	private bool IsMaintenance(NetWorkError.ErrorStatus _status)
	{
		// True for MAINTENANCE and APP_VERSION_CHECK_NOTNEW, false for every other status.
		switch (_status)
		{
			case NetWorkError.ErrorStatus.MAINTENANCE:
				return true;
			case NetWorkError.ErrorStatus.APP_VERSION_CHECK_NOTNEW:
				return true;
		}
		return false;
	}

}
