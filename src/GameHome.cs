/*
 * Drives the home screen as a queue of steps. Start seeds m_NextState, the GameHomeInit coroutine
 * fetches server data and appends more steps, and InitEnd appends the closing AreaDetail,
 * AttackAreaDetail and Home steps before it sets IsInitEnd. Update then runs the step at index
 * m_StateNo each frame and passes true on the frame that step is entered. Each handler, or the
 * coroutine it starts, increments m_StateNo when it is done. Steps poll MenuManager to see whether
 * their windows have closed, and Home never advances, so it ends the queue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


// メイン画面.
// 説明 : ゲームのメイン画面
public class GameHome : MonoBehaviour {



	// ゲームグローバルメニュー.
	public MenuGlobal		m_MenuGlobal;

	// ワールドマップ.
	public MenuWorldMap		m_MenuWorldMap;


	// スピン画面.
	public GameObject		m_WinLoginRoulette;

	// 友達リスト / フレンドリスト.
	public GameObject		m_WinFriendList;

	// プレゼントリスト.
	public GameObject		m_WinPresent;


	// チュートリアル終了フラグ.
	private bool			IsTutorialEndNow;

	// 初期化終了フラグ.
	private bool			IsInitEnd;

	// イベント報酬の設定フラグ.
	private bool			IsEventRewardSet;



	// ステートマシン
	private enum state
	{
		/// <summary>
		/// Declaration order here does not drive the flow; the order comes only from how entries
		/// are appended to m_NextState.
		/// </summary>
		None				= 0,		// 何もしない

		Init,							// 初期化

		PowerUpAfter,					// 強化画面から戻ってきた時の処理
		EventAward,						// イベントから戻ってきた時の処理
		SSEXLvUpAfter,					// SSEXレベルアップから戻ってきた時の処理

		Fadein,							// フェードイン

		CheckWindow,					// ウインドウのチェック

		Telop,							// テロップ
		NewAreaOpen,					// 新エリア開放演出

		ItemPowerUp_Tutorial,			// 強化画面のチュートリアル

		LoginRoulette,					// ログインルーレット
		LoginBonus,						// ログインボーナス
		BonusPresent,					// ボーナスプレゼント
		TicketPresent,					// チケットプレゼント

		EventList,						// イベントリスト
	
		TicketRecover_Movie,			// 動画でチケット回復

		OnePoint,						// ワンポイント解説
		AreaDetail,						// エリアに入った時の報酬詳細
		AttackAreaDetail,				// エリアに入った時の詳細

		AdMovieForFive,					// Five の広告

		Home
	};
	// ステートマシンの状態.
	[SerializeField]
	state					m_State;
	// ステートマシンの次の状態
	List<state>				m_NextState;
	// ステートマシンのNo
	int						m_StateNo;



	// チュートリアルメッセージ
	readonly string[] TutoMessage = new string[]{
		// 0
		"さっきのエリアは大変だったね……\nそうだ。アイテムを強化すれば\n楽になるよ！　やってみよう！",
		string.Empty,
		// 1
		"「アイテムを強化」ボタンを\nタップしてみよう。",
		string.Empty,
		// 2
		"次は強化したいアイテムを\n選択するよ。\n青春ドリンクをタップしてね。",
		string.Empty,
		// 3
		"強化には青春玉が必要なんだ。\n今回は必要な青春玉をあげるから\n早速強化してみよう！",
		string.Empty,
		// 4
		"これでアイテムが強化されたよ！\n攻略に悩んだらアイテムを\n強化して切り抜けよう！",
	};



//=============================================================================
//
//------------------------------------------------------ GameHome のシーケンス.


	// Use this for initialization
	void Start() {

		// IsTutorialEndNow is set only when the item power-up tutorial finishes, and AreaDetail
		// reads it when it decides whether to show the new-area detail.
		IsTutorialEndNow	= false;
		IsInitEnd			= false;

		// Records that Start already queued EventAward, so GameHomeInit does not queue it again
		// when an event reward is selectable.
		IsEventRewardSet	= false;

		NendBannerManager.Instance.Show();

		// ステートマシン.
		if(m_NextState == null){
			// The list is created only if still null and is then emptied, so Init is always the
			// first queued entry.
			m_NextState		= new List<state>();
		}
		m_NextState.Clear();

		// m_State starts as None, which differs from Init, so the first Update marks Init as
		// entered.
		m_State				= state.None;
		m_NextState.Add(state.Init);

		// 前の画面が GameTitle だったら、ゲームデータをクリアする.
		if(SingletonMonoBehaviour<SceneManager>.Instance.GetScenePrev().Equals("GameTitle")){
			// Cleared before the return checks below read GHData.Doc, so an arrival from the title
			// starts from the cleared values.
			GHData.Clear();
		}

		// Set when the scene was entered from the power-up, event or SSEX level-up screens; those
		// paths get CheckWindow instead of the telop and new-area animation.
		bool			_fade		= false;

		// 強化画面（チュートリアル）から戻ってきた時.
		if(GHData.Doc.IsItemPowerUp()){
			m_NextState.Add(state.PowerUpAfter);
			_fade		= true;
		}

		// イベントから戻ってきた時.
		if(GHData.Doc.IsEvent()){
			m_NextState.Add(state.EventAward);
			IsEventRewardSet = true;
			_fade		= true;
		}

		// SSEXレベルアップから戻ってきた時.
		if(GHData.Doc.IsSSEXLevelUp()){
			m_NextState.Add(state.SSEXLvUpAfter);
			_fade		= true;
		}

		// Fadein always comes after the return handlers, so the menus they open are already in
		// place before the screen fades in.
		m_NextState.Add(state.Fadein);


		// Example: a plain arrival with no return flags queues Init, Fadein, Telop and
		// NewAreaOpen, and GameHomeInit later appends its steps after these.
		if(!_fade){
			m_NextState.Add(state.Telop);
			// 新エリアの開放.
			m_NextState.Add(state.NewAreaOpen);
		} else {
			// チュートリアル中でない場合は、ウインドウが閉じられるのを待つ.
			if(AppData.Doc.IsTutorial() == false){
				m_NextState.Add(state.CheckWindow);
			}
		}


		// Index into m_NextState of the step Update runs; only the step handlers and the
		// coroutines they start advance it.
		m_StateNo			= 0;


		// ゴールド表示の有効化.
		GHData.Doc.GoldVisibleSet(true);

		m_MenuGlobal.OnTapGlobal(false);		// グローバルメニューを初期化
		// Started by name so that CommUserDataHome and CommFriendList can end it with
		// StopCoroutine on a network error.
		StartCoroutine("GameHomeInit");			// ゲーム開始時の初期化
	}



	/// <summary>
	/// Draws the debug buttons only when DebugCommon reports debug mode; each button leaves the
	/// scene with a 0.3 second fade.
	/// </summary>
	void OnGUI() {
		if(DebugCommon.IsDebugMode() == false)
			return;

		float		H		= 50.0f;

		if( GUI.Button(new Rect(0, 0, 100, H), "DEBUG MENU") ){
			GHData.Clear();
			SingletonMonoBehaviour<SceneManager>.Instance.NextSceneFadeOut("DebugMenu", 0.3f);
		}
		// Reloads the GameHome scene itself and, unlike the button above, keeps GHData.
		if( GUI.Button(new Rect(100, 0, 100, H), "WolrdChange") ){
			SingletonMonoBehaviour<SceneManager>.Instance.NextSceneFadeOut("GameHome", 0.3f);
		}
	}



	// Update is called once per frame
	void Update() {

		// No step runs until InitEnd has appended the closing steps, and nothing is appended after
		// that, so the queue is complete before the first step executes.
		if(IsInitEnd == false)
			return;

		bool				_first		= false;

		// _first is true only when the entry differs from the current state, so two identical
		// states queued back to back would run the second without a first-frame call.
		if(m_State != m_NextState[m_StateNo]){
			m_State		= m_NextState[m_StateNo];

			_first		= true;
		}

		// Handlers that take _first do their setup on the entry frame and poll on later frames.
		// LoginBonus and BonusPresent share one handler and differ only in the present page
		// opened, 2 and 0.
		switch(m_State)
		{
		// 初期化.
		case state.Init:			Init();									break;

		// 強化から戻ってきた処理.
		case state.PowerUpAfter:	PowerUpAfter();							break;

		// イベントから戻ってきた処理.
		case state.EventAward:		EventAward();							break;

		// SSEXレベルアップから戻ってきた処理.
		case state.SSEXLvUpAfter:	SSEXLvUpAfter();						break;

		// フェードイン.
		case state.Fadein:			Fadein(_first);							break;

		// ウインドウのチェック.
		case state.CheckWindow:		CheckWindow(_first);					break;

		// テロップ.
		case state.Telop:			Telop();								break;

		// 新エリア.
		case state.NewAreaOpen:		NewAreaOpen(_first);					break;

		// 強化画面のチュートリアル.
		case state.ItemPowerUp_Tutorial:	ItemPowerUp_Tutorial(_first);	break;

		// ログインルーレット.
		case state.LoginRoulette:	LoginRoulette(_first);					break;

		// ログインボーナス.
		case state.LoginBonus:		BonusPresent(_first, 2);				break;

		// ボーナスプレゼント.
		case state.BonusPresent:	BonusPresent(_first, 0);				break;

		// チケットプレゼント.
		case state.TicketPresent:	TicketPresent(_first);					break;

		// イベントリスト.
		case state.EventList:		WebViewEventList(_first);				break;

		// 動画でチケット回復
		case state.TicketRecover_Movie:	TicketRecover_Movie(_first);		break;

		// ワンポイント解説.
		case state.OnePoint:		OnePoint(_first);						break;

		// エリアに入った時の報酬詳細
		case state.AreaDetail:		AreaDetail(_first);						break;

		// エリアに入った時の詳細.
		case state.AttackAreaDetail:	AttackAreaDetail(_first);			break;

		// Five の広告.
		case state.AdMovieForFive:		AdMovieForFive(_first);				break;

		// ゲームホーム.
		case state.Home:			Home(_first);							break;
		}
	}



//=============================================================================
//
//--------------------------------------------------- GameHome のシーケンス関数.


	// 初期化.
	void Init() {
		// メニューが初期化終了を待つ.
		if(m_MenuGlobal.IsEndInit() == true && m_MenuWorldMap.IsEndInit() == true){
			// Advances as soon as both menus report init done; CheckWorldMap is started here,
			// once, and keeps running for the rest of the scene.
			m_StateNo++;
			StartCoroutine("CheckWorldMap");
		}
	}

	// 強化から戻ってきた処理.
	void PowerUpAfter() {
		// The item type is set to power-up before the item menu opens, so the menu reads that type
		// when it opens.
		GHData.Doc.ItemTypeSet(PltItem.BtnType.PowerUp);
		m_MenuGlobal.OnTapItem();
		m_StateNo++;
	}

	// イベントから戻ってきた処理.
	void EventAward() {
		// Opens the event menu and advances in the same frame, without waiting for it.
		m_MenuGlobal.OnTapEvent();
		m_StateNo++;
	}

	// SSEXレベルアップから戻ってきた処理.
	void SSEXLvUpAfter() {
		m_MenuGlobal.OnTapItemTop();
		m_StateNo++;
	}

	// 新エリア.
	void NewAreaOpen(bool first) {

		// On later frames the step waits for the world map animation started by OpenNewArea to
		// end.
		if(!first){
			if(m_MenuWorldMap.IsAnimPlay){
				return;
			}
			m_StateNo++;
			return;
		}

		// 新エリアじゃない
		if(m_MenuWorldMap.IsNewArea == false){
			m_StateNo++;
			return;
		}

		// The step stays on this state, and the next frame takes the waiting branch above.
		m_MenuWorldMap.OpenNewArea();
	}

	// フェードイン.
	void Fadein(bool first) {
		if(first == true){
			// The entry frame hides the loading indicator and starts a 0.5 second fade-in; later
			// frames advance once FadeManager stops fading.
			SingletonMonoBehaviour<Nowloading>.Instance.ShowNowLoading(false);
			SingletonMonoBehaviour<FadeManager>.Instance.Fadein(0.5f);
			return;
		}
		if(SingletonMonoBehaviour<FadeManager>.Instance.IsFading() == true){
			return;
		}

		m_StateNo++;
	}

	// ウインドウが閉じられるのを待つ.
	void CheckWindow(bool first) {
		if(first == false)
			return;

		// Started once, on the entry frame; the coroutine advances the step itself.
		StartCoroutine("_CheckWindow");
	}
	IEnumerator _CheckWindow() {
		// Yields at least one frame before the first check, then waits until MenuManager reports
		// no active window.
		do{
			yield return 0;
		}while(SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive());
		m_StateNo++;
	}

	// テロップ.
	void Telop() {
		m_MenuGlobal.OpenMenuTelop();

		// テロップを消えるまで待つのは無し.
		m_StateNo++;
	}

	// 強化画面（チュートリアル）
	void ItemPowerUp_Tutorial(bool first) {
		if(first == false)
			return;

		// The tutorial flag is raised here and lowered by the coroutine when it finishes, and the
		// coroutine also advances the step.
		AppData.Doc.SetTutorial(true);
		StartCoroutine("_ItemPowerUp_Tutorial");
	}

	// ログインルーレット.
	void LoginRoulette(bool first) {
		if(first == true){
			// ルーレットのオープン.
			if(SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinLoginRoulette>() == false){
				// When MenuOpen reports false, a new roulette window is instantiated under the
				// global window panel.
				NGUITools.AddChild(m_MenuGlobal.m_PnlWindow, m_WinLoginRoulette);
			}
			return;
		}

		// Later frames wait until no window is active before moving on.
		if(SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive())
			return;

		m_StateNo++;
	}

	// ボーナスプレゼント（ログインボーナスも含む）.
	// first : 最初の処理.
	// page : 何ページ目を開くか.
	void BonusPresent(bool first, int pgno) {
		if(first == true){
			// 生成.
			WinPresent		_win		= SingletonMonoBehaviour<MenuManager>.Instance.GetMenuClassActive<WinPresent>();
			// An already active present window is reused. In both branches it is reinitialised and
			// set to the page passed in, for example page 2 for the login bonus.
			if(_win == null){
				GameObject	_obj		= NGUITools.AddChild(m_MenuGlobal.m_PnlWindow, m_WinPresent);
				_win					= _obj.GetComponent<WinPresent>();
				_win.Init();
				_win.SetPage(pgno);
			} else {
				_win.Init();
				_win.SetPage(pgno);
				SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinPresent>();
			}
			
			return;
		}

		if(SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive())
			return;

		m_StateNo++;
	}

	// チケットプレゼント.
	void TicketPresent(bool first) {
		if(first == true){
			// フレンドリストの表示設定.
			GHData.Doc.FriendListTicket();

			// ウインドウを開く.
			if(SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinFriendList>() == false){
				NGUITools.AddChild(m_MenuGlobal.m_PnlWindow, m_WinFriendList);
			}
			return;
		}

		// フレンドリストが消えるのを待つ.
		if(SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive())
			return;

		m_StateNo++;
	}

	// 動画でチケット回復
	void TicketRecover_Movie(bool first) {
		if(first == true){
			// チケット情報が出ていたら、次へ.
			if(SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive() == true){
				// When any window is already up, the movie recovery is skipped for this visit.
				m_StateNo++;
				return;
			}


			WinTicket		_win		= SingletonMonoBehaviour<MenuManager>.Instance.GetMenuClassActive<WinTicket>();
			if(_win == null){
				// A new ticket window gets the coin and ticket-check callbacks from MenuGlobal
				// before the movie recovery starts.
				GameObject	_obj		= NGUITools.AddChild(m_MenuGlobal.m_PnlWindow, m_MenuGlobal.m_WinTicket);
				_win					= _obj.GetComponent<WinTicket>();
				_win.WinScoinOpen		= m_MenuGlobal.OnTapCoin;
				_win.CheckTicket		= m_MenuGlobal.CheckTicket;
				_win.TicketRecoverMovie();
			} else {
				_win.TicketRecoverMovie();
				SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinTicket>();
			}
			return;
		}

		if(SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive_Check())
			return;

		m_StateNo++;
	}

	// ワンポイント解説.
	void OnePoint(bool first) {
		if(first == true){
			// Skipped when a window is open or when the save reports GameStart or GameRetry, which
			// are the same states AttackAreaDetail needs before it shows its resume detail.
			if(SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive() == true || SingletonMonoBehaviour<GameSave>.Instance.GetData.GameState == GameSaveData.GameStateE.GameStart ||
				SingletonMonoBehaviour<GameSave>.Instance.GetData.GameState == GameSaveData.GameStateE.GameRetry){
				m_StateNo++;
				return;
			}

			m_MenuGlobal.OpenOnePoint();
		} 

		// There is no return after the open call, so this check also runs on the entry frame, and
		// the step advances in that same frame if no window is reported.
		if(SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive_Check() == true)
			return;

		m_StateNo++;
	}

	// イベントリストを出します
	void WebViewEventList(bool first) {
		if(first == true){
			// An open window skips the event list for this visit; otherwise the check below runs
			// in the same frame, as in OnePoint.
			if(SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive() == true){
				m_StateNo++;
				return;
			}
			m_MenuGlobal.OpenWebViewEventList();
		} 
		
		if(SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive_Check() == true)
			return;
		
		m_StateNo++;
	}

	// エリアに入った時の報酬詳細.
	void AreaDetail(bool first) {
		if(first == true){
			// 新エリアの初回報酬、新ポイント開放の開放メッセージ.
			if(SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive() == true){
				// With a window already open, the new-area state is still saved before the step is
				// skipped.
				m_MenuWorldMap.NewAreaConf();
				m_StateNo++;
				return;
			}

			// World number taken from the selected world string with the W_ prefix and 0 as the
			// fallback; NewArea then gives the area number used below.
			int				_worldno	= StringConvert.GetSym2Int(GHData.Doc.WorldSelect(), "W_", 0);
			int				_newarea	= SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataWorld>().NewArea(_worldno);

			// _newanim starts from the world map flag and is then forced true or false by the
			// checks below. A later check wins, so an open window or a missing telop always
			// cancels it.
			bool			_newanim	= m_MenuWorldMap.IsNewArea;

			// チュートリアルを終了した場合は、開かせる所まで通信する前に組み込んでしまうと
			// エリア情報を更新しておかないとバグが発生する為、ここで処理.
			if(IsTutorialEndNow == true)
				_newanim = true;

			// ポイント開放情報じゃない場合で報酬を受け取られていなかったら通らない.
			if(AppSave.Doc.GetLastOpenArea().IndexOf("_p") < 0){
				// Applies only when the last opened entry contains no "_p": when RewardAccept
				// returns true for this area, no detail is shown.
				if(SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataArea>().RewardAccept(_newarea) == true){
					_newanim = false;
				}
			}

			// テロップが無い場合通らない.
			if(SingletonMonoBehaviour<MenuManager>.Instance.IsMenuClassActive<MenuTelop>() == false){
				_newanim = false;
			}

			// ウインドウが開いている場合.
			if(SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive()){
				_newanim	= false;
			}

			// 新エリア開放のセーブ.
			m_MenuWorldMap.NewAreaConf();

			// 新エリアじゃない.
			if(_newanim == false){
				m_StateNo++;
				return;
			}

			// ポイントが開放された場合
			if(AppSave.Doc.GetLastOpenArea().IndexOf("_p") >= 0){
				// ポイントが開放された場所を取得する
				int		_point = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataZone>().IsOpenPoint(_worldno);
				// The zone changes only for a positive point number. The step then stays on this
				// state and advances once the windows close.
				if(_point > 0){
					GHData.Doc.ZoneSet(_point);
					m_MenuWorldMap.OpenPointChange();
				}

				return;
			}

			// 新エリアの報酬詳細を出現させる.
			GHData.Doc.AreaSet(string.Format("area_{0:0000}", _newarea));
			// AreaSet above receives the area number padded to four digits, so 12 becomes
			// area_0012, before the detail window opens.
			m_MenuWorldMap.OpenAreaDetail();
			return;
		} 

		if(SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive_Check() == true)
			return;

		// Saved again after the window closes, so NewAreaConf is called on every path out of this
		// step.
		m_MenuWorldMap.NewAreaConf();	// 新エリア開放のセーブ.
		m_StateNo++;
	}

	// ゲーム中に強制終了させられた場合の復帰処理.
	void AttackAreaDetail(bool first) {
		if(first == true){
			// 次へ.
			if(SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive() == true ||						// ウインドウが開いている時は通らない
				SingletonMonoBehaviour<GameSave>.Instance.GetData.SecurityCode == 0  ||						// セーブデータが無い場合は通らない.
				SingletonMonoBehaviour<GameSave>.Instance.GetData.AreaID >= 5001  ||						// チュートリアルエリアは無視する
				(SingletonMonoBehaviour<GameSave>.Instance.GetData.GameState != GameSaveData.GameStateE.GameStart &&	// ゲーム中状態じゃない場合は通らない.
				SingletonMonoBehaviour<GameSave>.Instance.GetData.GameState != GameSaveData.GameStateE.GameRetry)){
				m_StateNo++;
				return;
			}

			// 復帰させて良いかの判定.
			int				_worldno	= StringConvert.GetSym2Int(GHData.Doc.WorldSelect(), "W_", 0);
			// The saved AreaID is used as it is; the window opens only when the previous scene was
			// GameMain and a telop menu is active.
			int				_area		= SingletonMonoBehaviour<GameSave>.Instance.GetData.AreaID;
			bool			_anim		= false;

			// 前の画面が GameMain 以外だったら通らない.
			if(SingletonMonoBehaviour<SceneManager>.Instance.GetScenePrev().Equals("GameMain")){
				_anim		= true;
			}
			// テロップが無い場合は通らない.
			if(SingletonMonoBehaviour<MenuManager>.Instance.IsMenuClassActive<MenuTelop>() == false){
				_anim		= false;
			}

			// 復帰ウインドウを出さない設定
			if(_anim == false){
				m_StateNo++;
				return;
			}

			// Uses the same four-digit key format as AreaDetail, here for the saved area, so 37
			// becomes area_0037.
			GHData.Doc.AreaSet(string.Format("area_{0:0000}", _area));
			m_MenuWorldMap.OpenAreaDetail();
			return;
		} 

		if(SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive_Check() == true)
			return;

		m_StateNo++;
	}

	// Five の広告.
	void AdMovieForFive(bool first) {
		if(first == true){
			// 広告が準備中.
			if(SingletonMonoBehaviour<FiveManager>.Instance.InterstitialLoaded() == false){
				// When no interstitial is loaded, the ad is skipped without waiting.
				m_StateNo++;
				return;
			}

			SingletonMonoBehaviour<FiveManager>.Instance.InterstitialShow();
			return;
		}

		// Only VIDEO_ERROR or VIDEO_CLOSE advance; every other status keeps this step waiting on
		// later frames.
		FiveManager.VideoStatus		_status		= SingletonMonoBehaviour<FiveManager>.Instance.GetVideoStatus();
		switch(_status){
		// 次へ
		case FiveManager.VideoStatus.VIDEO_ERROR:
		case FiveManager.VideoStatus.VIDEO_CLOSE:
			m_StateNo++;
			break;
		}
	}

	// ゲームホーム.
	void Home(bool first) {
		if(first){
			// Home never increments m_StateNo, so it stays the current step for the rest of the
			// scene; DeleyOpen_OtherEnd is called once, on entry.
			SingletonMonoBehaviour<MenuManager>.Instance.DeleyOpen_OtherEnd();
		}
	}



//=============================================================================
//
//-------------------------------------------------------- GameHome のコルーチン.

	// ワールドマップのチェック.
	IEnumerator CheckWorldMap() {

		// Polls each frame until a ListOption menu is active, then enters the endless loop below.
		ListOption		m_option	= null;
		do{
			yield return 0;
			m_option	= SingletonMonoBehaviour<MenuManager>.Instance.GetMenuClassActive<ListOption>();
		}while(m_option == null);
		
		// ワールドマップを消す
		while(true){
			yield return 0;

			bool			vis = true;
			// The world map is hidden while the option list window is in the Stay state and shown
			// in any other state, rechecked every frame.
			if(m_option.m_MenuWindow.State == MenuListView.WindowState.Stay){
				vis			= false;
			}

			m_MenuWorldMap.gameObject.SetActive(vis);

		}
	}

	// ゲーム開始のデータ取得.
	IEnumerator GameHomeInit() {

		NWUserDataHome			nw			= SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWUserDataHome>();
		// When the home data request has already reached DONE, its response is used directly;
		// otherwise CommUserDataHome requests it and runs the same setup.
		if(nw.m_NetWorkState != NetWorkBase.NETWORK_STATE.DONE){
			DebugCommon.Log("NWUserDataHome : NetWorkBase.NETWORK_STATE is NONE.");
			yield return StartCoroutine("CommUserDataHome");
		} else {
			GHData.Doc.MenuDataSetup(nw);	// 通信データをローカルクラスに設定.

			// Only a positive max area is sent to Tapjoy, but the GPGS block below receives it
			// even when it is 0. Score, step and people totals fall back to 0 when conversion
			// fails.
			int			_newArea	= NetWorkUtility.GetMaxArea(nw.GetRespons);
			if(_newArea > 0){
				SingletonMonoBehaviour<TapjoyManager>.Instance.SetUserAreaActiveNo(_newArea);
			}

			if(GPGSManager.IsGPGSUse() == true && SingletonMonoBehaviour<GPGSManager>.Instance.IsSignIn() == true){
				SingletonMonoBehaviour<GPGSManager>.Instance.SetAchievementMaxArea(_newArea);
				SingletonMonoBehaviour<GPGSManager>.Instance.SetAchievementScore(StringConvert.GetInt(nw.GetRespons.total_score, 0));
				SingletonMonoBehaviour<GPGSManager>.Instance.SetAchievementStep(StringConvert.GetInt(nw.GetRespons.total_steps, 0));
				SingletonMonoBehaviour<GPGSManager>.Instance.SetAchievementLine(StringConvert.GetInt(nw.GetRespons.total_peoples, 0));
			}

			// The request object is discarded once MenuDataSetup has read it.
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWUserDataHome>();
		}

		// 日替わりチャレンジのフラグが立っていたら、日替わりチャレンジのセーブデータを消しておく.
		if(SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().IsDailyChallenge()){
			// Clears the daily challenge save, then waits one frame and keeps waiting until
			// IsDoneSave, before any later step is decided.
			DebugCommon.Log("DailyChallengeSave saving...");
			SingletonMonoBehaviour<DailyChallengeSave>.Instance.GetData.Clear();
			SingletonMonoBehaviour<DailyChallengeSave>.Instance.RequestSave();
			yield return 0;
			while(SingletonMonoBehaviour<DailyChallengeSave>.Instance.IsDoneSave == false)
				yield return 0;
			DebugCommon.Log("DailyChallengeSave save done!");
		}

		// Facebookフレンド.
		if(SingletonMonoBehaviour<FacebookManager>.Instance.isLogin() == true){
			if(AppData.Doc.IsFbLink() == true){
				NWFriendList	_nw		= SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWFriendList>();
				// Uses a friend request that has already finished if there is one; otherwise it
				// fetches through CommFriendList, which ends this coroutine on error.
				if(_nw.m_NetWorkState != NetWorkBase.NETWORK_STATE.DONE){
					DebugCommon.Log("NWFriendList : NetWorkBase.NETWORK_STATE is NONE.");
					yield return StartCoroutine("CommFriendList");
				} else {
					SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataFriend>().SetData(_nw);
					SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWFriendList>();
				}
			}
		}

		// イベントを取得する.
		// 強化からはWebView開かない
		if(GHData.Doc.IsEvent() == false){
			yield return StartCoroutine("CommGetEvent");
		}

		// 強化画面（チュートリアル）の開始.
		if(AppSave.Doc.GetItemPowerUpTutorial() == false || AppData.Doc.IsTutorial() == true){
			// Tutorial item id taken from TutoItemID with the I_ prefix and 0 as the fallback; its
			// level and world 1's NewArea value choose the branch below.
			int				_itemid		= StringConvert.GetSym2Int(GHData.Doc.TutoItemID(), "I_", 0);
			int				_newarea	= SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataWorld>().NewArea(1);
			int				_itemlv		= SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataItem>().FindData(_itemid).Lv;

			// エリア開放を行った後の処理.
			if(_newarea >= 3 && _itemlv == 1){
				// Example: NewArea(1) returning 3 with the item still at level 1 queues the
				// tutorial and ends init at once, so the roulette, notice, ticket and ad checks
				// below are skipped.
				m_NextState.Add(state.ItemPowerUp_Tutorial);
				InitEnd();
				yield break;
			}

			// アイテムのレベルアップ済み.
			if(_itemlv > 1){
				AppSave.Doc.SetItemPowerUpTutorial(true);
			}

			// This save runs on the path whether or not the flag changed.
			AppSave.Doc.Save();

			// チュートリアル繰り返し？
			if(AppData.Doc.IsTutorial() == true){
				// While the tutorial flag is still raised, the tutorial step is queued again here.
				m_NextState.Add(state.ItemPowerUp_Tutorial);
			}
		}

		// 強化画面から戻ってきた or SSEXレベルアップから戻ってきた時、
		// ワンポイント・ログインルーレット・チケットプレゼント等の処理を通らない.
		if(GHData.Doc.IsItemPowerUp() == true || GHData.Doc.IsSSEXLevelUp() == true){
			// Returns from the power-up or SSEX screens end init here, so none of the later
			// dialogs are queued.
			InitEnd();
			yield break;
		}

		// _onepoint tracks whether a random tip may still be shown. Each dialog queued below turns
		// it off and calls OnePointOpen_Reset on the counter that OnePointOpen_Dec updates on
		// every visit.
		bool			_onepoint	= true;
		GHData.Doc.OnePointOpen_Dec();

		// ログインルーレットを所得するかを決める.
		// ログインルーレットの通信.
		if(SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().IsDaily() == false){
			_onepoint	= false;
			GHData.Doc.OnePointOpen_Reset();
			// On success CommLoginRoulette queues LoginRoulette and possibly LoginBonus; on
			// failure nothing is queued.
			yield return StartCoroutine("CommLoginRoulette");
		}

		// お知らせ.
		yield return StartCoroutine("CommGetNotice");


		// イベント報酬を所得できる時、スルー.
		if(SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().EventReawrdSelect() > 0){
			_onepoint	= false;
			GHData.Doc.OnePointOpen_Reset();
			if(IsEventRewardSet == false){
				// Telop is swapped for EventAward unless Start already queued EventAward.
				// List.Remove drops only the first Telop, and EventAward goes after every entry
				// queued so far.
				m_NextState.Remove(state.Telop);
				m_NextState.Add(state.EventAward);
			}

			InitEnd();
			yield break;
		}

		// チケットのプレゼント.
		if(ValTicketPresent() == true){
			m_NextState.Add(state.TicketPresent);	// チケットプレゼントのオープン.
		}

		// Five広告.
		GHData.Doc.AdOpen_Dec();
		// When IsAdOpen reports true, the ad counter is reset, AdMax_Dec is called and the Five ad
		// step is queued, after the ticket present if that was queued.
		if(GHData.Doc.IsAdOpen()){
			GHData.Doc.AdOpen_Reset();
			GHData.Doc.AdMax_Dec();
			DebugCommon.Log("AdMovieForFive Play!");
			m_NextState.Add(state.AdMovieForFive);
		}


		// タイトルからスルー.
		if(SingletonMonoBehaviour<SceneManager>.Instance.GetScenePrev() == "GameTitle"){
			// イベントリストの処理
			m_NextState.Add(state.EventList);
			// An arrival from the title queues the event list and ends init, so the ticket movie
			// and the tips below are not considered.
			_onepoint	= false;

			InitEnd();
			yield break;
		}

		// チケットが無い時、動画でのチケット回復が可能ならチケット回復を行わせる.
		if(SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().Ticket_Now() <= 0 &&
			SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().AdRecoveryCount() < GHData.Doc.AdTicketRecovery_Max() &&
			GHData.Doc.IsTicketMovie_Home()){
			// Example: 0 tickets with 1 of 3 movie recoveries used qualifies, provided
			// IsTicketMovie_Home allows it; 3 of 3 does not.
			m_NextState.Add(state.TicketRecover_Movie);	// 動画でチケット回復
			_onepoint	= false;
			GHData.Doc.OnePointOpen_Reset();

			InitEnd();
			yield break;
		}


		// ************************************************************************
		// ************************************************************************
		// ************************************************************************
		// イベント中はここから先は処理しない.
		if(GHData.Doc.IsEvent()){
			InitEnd();
			yield break;
		}


		// ************************************************************************
		// ************************************************************************
		// ************************************************************************
		// ワンポイント.
		if(AppSave.Doc.GetOnePointTutorial() == false){
			// _area is world 1's NewArea value. Below 2 no tip is shown yet; exactly 2 shows
			// TUTORIAL_01 once and stores the flag; above 2 only stores the flag.
			int			_area	= SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataWorld>().NewArea(1);
			_onepoint			= true;
		
			// 2エリア目に入る前はスルー.
			if(_area < 2){
				_onepoint		= false;
			}

			// 2エリア目を終えたら設定を。.
			if(_area > 2){
				AppSave.Doc.SetOnePointTutorial(true);
				AppSave.Doc.Save();
				_onepoint		= false;
			}

			if(_onepoint == true){
				// ワンポイントチュートリアル.
				AppSave.Doc.SetOnePointTutorial(true);
				AppSave.Doc.Save();
				GHData.Doc.OnePointOpen_Reset();
				GHData.Doc.OnePointSet(WinOnePoint.PageType.TUTORIAL_01);
				m_NextState.Add(state.OnePoint);	// ワンポイントのオープン.

				InitEnd();
				yield break;
			}
		}

		// Otherwise a random tip is queued only when no earlier dialog cleared _onepoint and
		// IsOnePointOpen reports it as due.
		if(_onepoint == true && GHData.Doc.IsOnePointOpen() == true){
			GHData.Doc.OnePointOpen_Reset();
			GHData.Doc.OnePointSet(OnePointRandom());
			m_NextState.Add(state.OnePoint);	// ワンポイントのオープン.
		}

		// Every exit of this coroutine that is not stopped by a network error passes through
		// InitEnd, and Update depends on that.
		InitEnd();

		yield break;
	}

	// 初期化終了への処理
	void InitEnd() {
		// 復帰処理
		m_NextState.Add(state.AreaDetail);

		// ゲーム中に強制終了させられた場合の復帰処理.
		m_NextState.Add(state.AttackAreaDetail);

		// Home is appended last and never advances, so any entry queued after it would never run.
		m_NextState.Add(state.Home);

		m_MenuGlobal.gameObject.SetActive(true);
		// Delegates are wired between the two menus here, before IsInitEnd lets the steps call
		// into them.
		m_MenuGlobal.GameStart		= m_MenuWorldMap.GameStart;

		m_MenuWorldMap.gameObject.SetActive(true);
		m_MenuWorldMap.OpenWinTicket		= m_MenuGlobal.OnTapTicket;
		m_MenuWorldMap.OpenWinPurchase		= m_MenuGlobal.OnTapCoin;
		m_MenuWorldMap.m_MenuAvatar			= m_MenuGlobal.m_MenuAvatar;

		//キャラストーリーが途中の場合、キャラクターを即座に移動しておく
		SingletonMonoBehaviour<AvatarManager>.Instance.PrepareHome();

		IsInitEnd			= true;
	}



	// チケットを送れる状態かの判定
	bool ValTicketPresent() {
		// フェイスブックのオープン状況を見てチケットを送るか分岐
		if(GHData.Doc.IsTicketPresent() == false)		return false;

		// イベントがある時は通らない.
		if(GHData.Doc.IsEvent() == true)				return false;

		// ログインしていない.
		if(SingletonMonoBehaviour<FacebookManager>.Instance.isLogin() == false)	return false;

		// 途中でフェイスブックを外した。
		if(AppData.Doc.IsFbLink() == false) 			return false;

		// 自分をフレンドに登録していない.
		if(SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataFriend>().DataCount() <= 0) return false;

		// 完売済み.
		if(SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().IsChargeTicketPresent()) return false;

		// True only when the present is due, no event is running, Facebook is logged in and
		// linked, the friend list is not empty and IsChargeTicketPresent is false.
		return true;
	}

	// ワンポイントランダム.
	WinOnePoint.PageType OnePointRandom() {
		// ランダム.
		List<int>	m_RandList	= new List<int>();
		// The page returned by OnePointSelect is excluded from the candidates. The integers 1 to 6
		// are cast straight to WinOnePoint.PageType, so they depend on that enum's values.
		WinOnePoint.PageType	_sel	= GHData.Doc.OnePointSelect();

		if(_sel != WinOnePoint.PageType.TUTORIAL_01 && _sel != WinOnePoint.PageType.TUTORIAL_02){
			m_RandList.Add(1);
		}
		if(_sel != WinOnePoint.PageType.ITEM_BUY){
			m_RandList.Add(2);
		}
		if(_sel != WinOnePoint.PageType.ITEM_POWERUP){
			m_RandList.Add(3);
		}
		if(_sel != WinOnePoint.PageType.AVATAR_BUY){
			m_RandList.Add(4);
		}
		// Candidate 5 also needs LobiRecWrapper support and GetSettingRokuga to be false.
		if(LobiRecWrapper.IsSupported() == true && AppSave.Doc.GetSettingRokuga() == false && _sel != WinOnePoint.PageType.LOBI_REC){
			m_RandList.Add(5);
		}
		// 次のレベルが無い場合は除外
		int				_ssexlv		= SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().SSEXLv();
		// Candidate 6 needs an SSEX table row for the next level, so level 4 needs a row for level
		// 5.
		if(SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblSSEX, TsvRecSSEX>(false).Find(_ssexlv + 1) != null &&
			_sel != WinOnePoint.PageType.SSEX_LEVELUP){
			m_RandList.Add(6);
		}

		// リストが空の場合.
		if(m_RandList.Count <= 0)
			return WinOnePoint.PageType.AVATAR_BUY;

		// ランダムにワンポイントを取る.
		System.Random	rand		= new System.Random();
		// A new System.Random is made on each call. Example: with candidates {1, 3, 4, 6}, Next(4)
		// returns 0 to 3, and index 2 yields page 4.
		int				_numrand	= rand.Next(m_RandList.Count);

		return (WinOnePoint.PageType)m_RandList[_numrand];
	}



	// 強化画面（チュートリアル）のコルーチン.
	IEnumerator _ItemPowerUp_Tutorial() {

		WinTutorialMessage			win	= null;
		bool						tutoend	= false;
		// Starts from the step stored in GHData.Doc, and each of steps 0 to 8 stores its successor
		// through TutoStateSet.
		int							m_TutoNo		= GHData.Doc.GetTutoState();
		// Counts loop passes spent waiting in step 10; if a window is still open, the tutorial
		// ends on the 91st check anyway.
		int							m_CntWinClose	= 0;	// 最大90F

		while(tutoend == false){
			switch(m_TutoNo)
			{
			// 0.
			case 0:
				if(win == null){
					win = OpenTutoMessage();
				}
				win.Open();
				// Messages sit at even indices 0, 2, 4, 6 and 8 with empty strings between them,
				// so each message step reads the entry whose index equals its step number.
				win.SetText(TutoMessage[0], false);
				do{
					yield return 0;
				}while(SingletonMonoBehaviour<MenuManager>.Instance.IsMenuClassActive<WinTutorialMessage>() == true);

				m_TutoNo++;
				GHData.Doc.TutoStateSet(m_TutoNo);
				break;

			// 1.
			case 1:
				//　「アイテムを強化」ボタンをタップしてみよう。
				m_MenuGlobal.SetTutoArrow();
				// Waits for the ListItemTop menu to become active before moving to the next
				// message.
				do{
					yield return 0;
				}while(SingletonMonoBehaviour<MenuManager>.Instance.IsMenuClassActive<ListItemTop>() == false);

				m_TutoNo++;
				GHData.Doc.TutoStateSet(m_TutoNo);
				break;

			// 2.
			case 2:
				if(win == null){
					win = OpenTutoMessage();
				}
				win.Open();
				win.SetText(TutoMessage[2], false);
				do{
					yield return 0;
				}while(SingletonMonoBehaviour<MenuManager>.Instance.IsMenuClassActive<WinTutorialMessage>() == true);

				m_TutoNo++;
				GHData.Doc.TutoStateSet(m_TutoNo);
				break;

			// 3.
			case 3:
				//　どの事から強化するか選択する。青春ドリンクを選択しよう。
				do{
					yield return 0;
				}while(SingletonMonoBehaviour<MenuManager>.Instance.IsMenuClassActive<ListItem>() == false);

				m_TutoNo++;
				GHData.Doc.TutoStateSet(m_TutoNo);
				break;

			// 4.
			case 4:
				if(win == null){
					win = OpenTutoMessage();
				}
				win.Open();
				win.SetText(TutoMessage[4], false);
				do{
					yield return 0;
				}while(SingletonMonoBehaviour<MenuManager>.Instance.IsMenuClassActive<WinTutorialMessage>() == true);

				m_TutoNo++;
				GHData.Doc.TutoStateSet(m_TutoNo);
				break;

			// 5.
			case 5:
				//　これで強化完了！
				do{
					yield return 0;
				}while(SingletonMonoBehaviour<MenuManager>.Instance.IsMenuClassActive<WinItemPowerUp>() == false);
				WinItemPowerUp			wm			= SingletonMonoBehaviour<MenuManager>.Instance.GetMenuClassActive<WinItemPowerUp>();
				// Once the power-up window appears, it is switched into tutorial mode.
				wm.SetTutorial();

				m_TutoNo++;
				GHData.Doc.TutoStateSet(m_TutoNo);
				break;

			// 6.
			case 6:
				if(win == null){
					win = OpenTutoMessage();
				}
				win.Open();
				win.SetText(TutoMessage[6], false);
				do{
					yield return 0;
				}while(SingletonMonoBehaviour<MenuManager>.Instance.IsMenuClassActive<WinTutorialMessage>() == true);

				m_TutoNo++;
				GHData.Doc.TutoStateSet(m_TutoNo);
				break;

			// 7.
			case 7:
				// 強化が終わったチュートリアル.
				{
					// vis is computed once: when the previous scene was ItemPowerUp, the wait
					// below ends after one frame.
					bool		vis		= SingletonMonoBehaviour<SceneManager>.Instance.GetScenePrev().Equals("ItemPowerUp");
					// 戻ってきた時に１コマ待って光りはじめる.
					if(   vis == false){
						// When the previous scene was not ItemPowerUp, the arrow is turned off for
						// one frame and back on, and since vis never changes, the loop below keeps
						// yielding from then on.
						GameArrow		arrow		= SingletonMonoBehaviour<MenuManager>.Instance.GetMenuClassActive<GameArrow>();
						arrow.ArrowActive(false);
						yield return 0;
						arrow.ArrowActive(true);
					}
					do{
						yield return 0;
					}while(vis == false);
				}

				m_TutoNo++;
				GHData.Doc.TutoStateSet(m_TutoNo);
				break;

			// 8.
			case 8:
				if(win == null){
					win = OpenTutoMessage();
				}
				win.Open();
				win.SetText(TutoMessage[8], false);
				do{
					yield return 0;
				}while(SingletonMonoBehaviour<MenuManager>.Instance.IsMenuClassActive<WinTutorialMessage>() == true);

				m_TutoNo++;
				GHData.Doc.TutoStateSet(m_TutoNo);
				break;

			// 9.
			case 9:
				//　TOPに戻りましょう。
				m_MenuGlobal.OnTapHome();

				// Step 9 only taps home and moves on, without storing the new step number.
				m_TutoNo++;
				break;

			// 10.
			case 10:
				if(   SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive() == true){
					if(++m_CntWinClose <= 90)
						break;
				}
				IsTutorialEndNow	= true;
				tutoend				= true;
				break;
			}

			// One yield per loop pass, so every step and every check in step 10 takes at least a
			// frame.
			yield return 0;
		}

		AppData.Doc.SetTutorial(false);

		// The coroutine advances the state queue itself, because ItemPowerUp_Tutorial only starts
		// it.
		m_StateNo++;

		yield break;
	}

	// チュートリアルメッセージの表示
	// 表示中の場合は、既にある物を返す。
	WinTutorialMessage OpenTutoMessage() {
		WinTutorialMessage		win		= SingletonMonoBehaviour<MenuManager>.Instance.GetMenuClassActive<WinTutorialMessage>();

		if(win == null){
			return m_MenuGlobal.OpenTutorialMessage();
		}

		return win;
	}


	// ユーザーデータのホーム画面用取得.
	IEnumerator CommUserDataHome() {
		while(true){
			NWUserDataHome		nw		= SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWUserDataHome>();

			NetWorkSysPopStep	nwpop	= new NetWorkSysPopStep();

			// 繋ぐ.
			if(AppData.Doc.IsFbLink() == true){
				
				string			fb_ac		= SingletonMonoBehaviour<FacebookManager>.Instance.GetUserID();
				string			token		= SingletonMonoBehaviour<FacebookManager>.Instance.GetAccessToken();
				// A null Facebook id or token is sent as an empty string.
				if(fb_ac == null)		fb_ac	= string.Empty;
				if(token == null)		token	= string.Empty;
				nw.Connect(fb_ac, token);
			} else {
				nw.Connect(string.Empty, string.Empty);
			}

			// 通信が終わるのを待つ.
			while(nw.isDone() == false){
				yield return 0;
			}

			// エラーの場合.
			if(nwpop.ShowNetWorkError(nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.RETRY_CLOSE) == true){
				// Retryがクローズされるのを待つ.
				while(nwpop.IsSysPopShow() == true){
					yield return 0;
				}
				// The failed request is discarded before the decision, so a retry pass asks
				// GetNWClass for it again.
				SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWUserDataHome>();
				// Any result other than Retry leaves for GameTitle unless IsMaintenance accepts
				// the status, and stops GameHomeInit, so InitEnd never runs.
				if(SingletonMonoBehaviour<SysPopManager>.Instance.GetResult() != SysPop.RESULT.BTN_RETRY){
					// メンテナンスチェック.
					if(IsMaintenance(nw.GetErrorStatus()) == false){
						SingletonMonoBehaviour<SceneManager>.Instance.NextSceneFadeOut("GameTitle", 0.3f);
					}
					StopCoroutine("GameHomeInit");
					yield break;
				}
				// One frame passes before the retry request.
				yield return 0;
			} else {
				GHData.Doc.MenuDataSetup(nw);	// 通信データをローカルクラスに設定.

				int			_newArea	= NetWorkUtility.GetMaxArea(nw.GetRespons);
				if(_newArea > 0){
					SingletonMonoBehaviour<TapjoyManager>.Instance.SetUserAreaActiveNo(_newArea);
				}

				if(GPGSManager.IsGPGSUse() == true && SingletonMonoBehaviour<GPGSManager>.Instance.IsSignIn() == true){
					SingletonMonoBehaviour<GPGSManager>.Instance.SetAchievementMaxArea(_newArea);
					SingletonMonoBehaviour<GPGSManager>.Instance.SetAchievementScore(StringConvert.GetInt(nw.GetRespons.total_score, 0));
					SingletonMonoBehaviour<GPGSManager>.Instance.SetAchievementStep(StringConvert.GetInt(nw.GetRespons.total_steps, 0));
					SingletonMonoBehaviour<GPGSManager>.Instance.SetAchievementLine(StringConvert.GetInt(nw.GetRespons.total_peoples, 0));
				}

				SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWUserDataHome>();

				// Success is the only way out of the retry loop other than stopping.
				break;
			}
		}

		yield break;
	}

	// Facebookフレンドのデータを取得
	IEnumerator CommFriendList() {
		NWFriendList		nw			= SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWFriendList>();
		NetWorkSysPopStep	nwpop		= new NetWorkSysPopStep();

		// Id and token are passed as returned, without the empty-string fallback used for the home
		// data request.
		string				fb_ac		= SingletonMonoBehaviour<FacebookManager>.Instance.GetUserID();
		string				token		= SingletonMonoBehaviour<FacebookManager>.Instance.GetAccessToken();

		// 繋ぐ.
		nw.Connect(fb_ac, token);
		
		// 通信が終わるのを待つ.
		while(nw.isDone() == false){
			yield return 0;
		}

		// エラーの場合.
		if(nwpop.ShowNetWorkError(nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.CLOSE) == true){
			// Retryがクローズされるのを待つ.
			while(nwpop.IsSysPopShow() == true){
				yield return 0;
			}
			// This popup offers only Close, so any error ends GameHomeInit, with no retry.
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWFriendList>();
			// メンテナンスチェック.
			if(IsMaintenance(nw.GetErrorStatus()) == false){
				SingletonMonoBehaviour<SceneManager>.Instance.NextSceneFadeOut("GameTitle", 0.3f);
			}
			StopCoroutine("GameHomeInit");
			yield break;
		}

		// The friend total is read before the request is discarded, with 0 as the fallback, and is
		// then sent to Tapjoy.
		int				allnum		= StringConvert.GetInt(nw.GetRespons.FBFriendAllNum, 0);

		// 通信データをローカルクラスに設定.
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataFriend>().SetData(nw);
		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWFriendList>();

		SingletonMonoBehaviour<TapjoyManager>.Instance.SetUserFriendCount(allnum);

		yield break;
	}

	// ログインルーレットの通信.
	IEnumerator CommLoginRoulette() {
		NWLoginBonus		nw			= SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWLoginBonus>();
		nw.Connect();

		// 通信が終わるのを待つ.
		while(nw.isDone() == false){
			yield return 0;
		}

		// Errors are not shown here: the request is dropped and no roulette or bonus step is
		// queued.
		if(nw.GetErrorStatus() != NetWorkError.ErrorStatus.SUCCESS){
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWLoginBonus>();
			yield break;
		}

		// 通信データをローカルクラスに設定.
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataLoginBonus>().SetData(nw);
		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWLoginBonus>();

		// ログインルーレットのオープン.
		m_NextState.Add(state.LoginRoulette);

		// ログインボーナスが受け取れる場合、ボーナスページを開く
		if(SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataLoginBonus>().IsLoginBonus() == true){
			// LoginBonus follows LoginRoulette in the queue, so the bonus page opens only after
			// the roulette window closes.
			m_NextState.Add(state.LoginBonus);
		}

		yield break;
	}

	// イベント通信.
	IEnumerator CommGetEvent() {

		NWEventList			nw			= SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWEventList>();
		nw.Connect();

		// 通信が終わるのを待つ.
		while(nw.isDone() == false){
			yield return 0;
		}

		// A failed event request is dropped without a popup, and init carries on.
		if(nw.GetErrorStatus() != NetWorkError.ErrorStatus.SUCCESS){
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWEventList>();
			yield break;
		}

		// 通信データをローカルクラスに設定.
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataEvent>().SetData(nw);
		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWEventList>();

		yield break;
	}

	// お知らせの通信.
	IEnumerator CommGetNotice() {

		NWNoticeList			nw			= SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWNoticeList>();
		nw.Connect();

		// 通信が終わるのを待つ.
		while(nw.isDone() == false){
			yield return 0;
		}

		if(nw.GetErrorStatus() != NetWorkError.ErrorStatus.SUCCESS){
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWNoticeList>();
			yield break;
		}

		// 通信データをローカルクラスに設定.
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataNotice>().SetData(nw);
		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWNoticeList>();

		// プレゼントボックスにアイテムが入っているかの判定
		if(SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataNotice>().IsData(0) == true){
			// When IsData(0) is true, the present step is queued, and it opens the window on page
			// 0.
			m_NextState.Add(state.BonusPresent);
		}

		yield break;
	}

	// メンテナンスチェック.
	bool IsMaintenance(NetWorkError.ErrorStatus _status) {
		// Callers skip the return to GameTitle for maintenance and store-version errors.
		switch(_status){
		case NetWorkError.ErrorStatus.MAINTENANCE:			// メンテナンス中.
		case NetWorkError.ErrorStatus.APP_VERSION_CHECK_NOTNEW:	// ストアバージョンのチェック.
			return true;
		}

		return false;
	}
};
