/*
 * Wraps the Tapjoy SDK for the game as one persistent component. It connects the user identity and
 * platform cohort, preloads ad placements, tracks video ad progress, and reports analytics events
 * and purchases. Update polls the wrapper each frame; once the wrapper reports a connection, it
 * sends the user ID and cohort (only on the master server) and creates and requests all
 * placements. Each Send method passes IsSendEvent first, then turns enum values into strings
 * through name tables indexed by the enum's integer value, and calls TapjoyWrapper.TrackEvent. The
 * SDK callbacks registered in OnEnable update m_VideoStatus, pause and resume background music,
 * and re-request a placement after its view closes.
 */
using UnityEngine ;
using TapjoyUnity ;

public class TapjoyManager 
	: SingletonMonoBehaviour<TapjoyManager>
{
	/// <summary>
	/// Prefixes that are joined with zero-padded numbers to build event parameters. For example,
	/// m_Area + 12.ToString("D4") gives "Area0012" and m_Stage + 3.ToString("D2") gives "Stage03".
	/// </summary>
	public readonly string m_Zone = "Zone" ;
	public readonly string m_Area = "Area" ;
	public readonly string m_Stage =  "Stage" ;
	public readonly string m_Level =  "Level" ;

	/// <summary>
	/// Each value indexes both m_TJPlacement and m_PlacementName. Values from VIDEO_START upward
	/// count as video placements: VIDEO_START equals GAME_FAILED_RETRY (2), so GAME_FAILED_RETRY
	/// and GAME_HOME_TICKET are video and GAME_HOME_AD and GAME_AD are not.
	/// </summary>
	public enum Placement {
		GAME_HOME_AD = 0 ,
		GAME_AD ,
		GAME_FAILED_RETRY ,
		GAME_HOME_TICKET ,

		// 広告動画有り
		VIDEO_START = GAME_FAILED_RETRY ,
		/// <summary>
		/// One past the last real placement (4). It sizes m_TJPlacement in Awake and bounds the
		/// second loop in OnConnectPlacement, so a placement added after GAME_HOME_TICKET must move
		/// it.
		/// </summary>
		NUM = GAME_HOME_TICKET + 1
	} ;
	
	/// <summary>
	/// Progress of the current video placement. SDK callbacks set it, SetDirectPlay resets it to
	/// VIDEO_NONE before showing, and callers read it through GetVideoStatus.
	/// </summary>
	public enum PlacementStatus
	{
		VIDEO_NONE = 0 ,
		VIDEO_START ,
		VIDEO_ERROR ,
		VIDEO_COMPLETE
	} ;

	public enum CohortPlatform
	{
		IOS = 0 ,
		ANDROID ,
		AUSMARTPASS
	} ;
	/// <summary>
	/// Indexed by CohortPlatform, so its order must match that enum.
	/// </summary>
	private string [ ] m_CohortPlatform = {
		"iOS" , 
		"Android" , 
		"AuSmartPass" 
	} ;
	/// <summary>
	/// SendCohortPlatform passes the literal slot number 1 to SetUserCohortVariable, which equals
	/// PLATFORM.
	/// </summary>
	public enum CohortType
	{
		PLATFORM = 1 ,
		B ,
		C ,
		D ,
		E ,
		MAX = E
	} ;
	//----------------------------------------------
	// 購入成功通知 ID
	public enum PurchaseID
	{
		/// <summary>
		/// Each value indexes m_PurchaseName. GetPurchaseId returns JEWEL_9999 for any product ID
		/// it does not recognise.
		/// </summary>
		JEWEL_0001 = 0 ,						
		JEWEL_0002 ,
		JEWEL_0003 ,
		JEWEL_0004 ,
		JEWEL_0005 ,
		JEWEL_0006 ,
		JEWEL_0007 ,
		JEWEL_9999 
	} ;
	/// <summary>
	/// Indexes m_EventCategory. NUM lines up with that table's trailing empty string.
	/// </summary>
	public enum EventCategory
	{
		SYSTEM = 0 ,						//	システム
		HOME ,								//	HOME画面
		GAME ,								//	ゲーム
		PURCHASE ,							//	購入
		NUM
	} ;
	/// <summary>
	/// Each value indexes m_EventKindName by its integer value, so the two lists must keep the same
	/// order. A value inserted here without a matching name there shifts every later event name by
	/// one.
	/// </summary>
	public enum EventKind
	{
		COLLECTION_SHARE = 0 ,				//	(C)コレクションシェア受け取り
		COLLECTION_PRESENTSEND ,			//	(C)コレクションプレゼント送信
		COLLECTION_PRESENTSHARE_FB ,		//	(C)コレクションプレゼントSNS投稿送信
		COLLECTION_PRESENTSHARE_TWITTER ,	//	(C)コレクションプレゼントSNS投稿送信
		COLLECTION_PRESENTSHARE_LINE ,		//	(C)コレクションプレゼントSNS投稿送信
		TICKET_RECOVER ,					//	(H)チケット回復(LIVE)
		POINTCHANGE ,						//	(H)ポイント交換
		TICKET_USE ,						//	(H)チケット消費
		TAP_AD ,							//	(広告)Tapad起動
		AD_MOVIE_PUSH ,						//	(広告)MOVIE起動
		AD_MOVIE_SUCCESS ,					//	(広告)MOVIE成功
		CAMPAIGN_CODE ,						//	(広告)キャンペーンコード
		FACEBOOK_LINK ,						//	(SNS)Facebook連携
		FACEBOOK_UNLINK ,					//	(SNS)Facebook連携解除
		ITEM_POWERUP ,						//	アイテム強化
		SEUSHUNEXP_MODE_POWERUP ,			//	青春値稼ぎモード強化
		ONEPOINT_VIEW ,						//	ワンポイント閲覧
		ONEPOINT_TAP ,						//	ワンポイントタップ

		HOME_ITEMBUY_JEWEL ,				//	(H)ホームアイテム購入(J)
		HOME_ITEMBUY_GOLD ,					//	(H)ホームアイテム購入(G)
		HOME_AVATAR_BUY ,					//	(H)アバター追加
		HOME_TICKETTIMEBUY_GOLD ,			//	(H)チケット回復(G)
		HOME_GOLDBUY_JEWEL ,				//	(H)ホーム交換所(GoldFromJewel)
		HOME_CHALLENGE_CLEAR ,				//	(H)ホームよりチャレンジクリア
		HOME_COUPON_CLEAR ,					//	(H)ホームよりクーポンクリア
		GAME_PLAY ,							//	プレイ
		GAME_CLEAR ,						//	ゲームクリア
		GAME_CLEAR_MISSION ,				//	クリアミッション
		GAME_RETIRE ,						//	リタイア
		GAME_RETRY_JEWEL ,					//	リトライ(Jewel)
		GAME_RETRY_ADMOVIE ,				//	リトライ(AdMovie)
		GAME_ITEMBUY_JEWEL ,				//	(G)ゲームアイテム購入(Jewel)
		GAME_ITEMBUY_GOLD ,					//	(G)ゲームアイテム購入(Gold)
		GAME_ITEMUSE ,						//	ゲームアイテム利用
		GAME_LOBIREC_SHARE ,				//	ロビレクSNS投稿
		GAME_LOBIREC_PLAY ,					//	ロビレクプレイ
		GAME_SHARE_FB ,						//	ゲームSNS投稿(Facebook)
		GAME_SHARE_TWITTER ,				//	ゲームSNS投稿(Twitter)
		GAME_SHARE_LINE ,					//	ゲームSNS投稿(LINE)
		GAME_AVATAR_USE_HEAD ,				//	ゲームアバター使用(頭)
		GAME_AVATAR_USE_U_BODY ,			//	ゲームアバター使用(上半身)
		GAME_AVATAR_USE_L_BODY ,			//	ゲームアバター使用(下半身)
		GAME_FENBENO_MODE ,				//	(G)青春値稼ぎモードLv.Up
		GAME_TICKET_RECOVER ,				//	(G)チケット回復
		GAME_PLAY_STAGE_ONLY ,				//	増員ステージプレイ

		GAME_AREA_BONUS ,					//　ステージ・クリアボーナス演出

		EVENT_PLAY ,						//	イベント開始
		EVENT_CLEAR ,						//	イベントクリア
		EVENT_RETIRE ,						//	（E）リタイヤ

		EVENT_RETRY_JEWEL ,					//	（E）リトライ（ジュエル）
		EVENT_RETRY_ADMOVIE ,				//	（E）リトライ（広告）

		EVENT_ITEMBUY_JEWEL ,				//	(E)ゲームアイテム購入(Jewel)
		EVENT_ITEMBUY_GOLD ,				//	(E)ゲームアイテム購入(Gold)
		EVENT_ITEMUSE ,						//	(E)ゲームアイテム利用

		EVENT_LOBIREC_SHARE ,				//	イベントロビレクSNS投稿
		EVENT_LOBIREC_PLAY ,				//	イベントロビレクプレイ

		EVENT_SHARE_FB ,					//	（E）イベントＳＮＳ投稿（Facebook）
		EVENT_SHARE_TWITTER ,				//	（E）イベントＳＮＳ投稿（Twitter）
		EVENT_SHARE_LINE ,					//	（E）イベントＳＮＳ投稿（LINE）

		EVENT_AVATAR_USE_HEAD ,				//	（E）イベントアバター使用（頭）
		EVENT_AVATAR_USE_U_BODY ,			//	（E）イベントアバター使用（上半身）
		EVENT_AVATAR_USE_L_BODY ,			//	（E）イベントアバター使用（下半身）

		EVENT_FENBENO_MODE ,				//	(E)青春値稼ぎモードLv.Up
		PURCHASE_PUSH_TOP ,					//	ストア外追加販売トップ
		PURCAHSE_PUSH_AGE ,					//	本人認証
		PURCHASE_PUSH_BUY ,					//	購入
		TOTAL_ITEMBUY						//	総アイテム購入数(J)
	} ;
	/// <summary>
	/// Indexed by EventCategory; the final empty string sits at EventCategory.NUM.
	/// </summary>
	private string [ ] m_EventCategory = {
		"System" , 
		"Home" ,
		"Game" ,
		"Purchase" ,
		string.Empty
	} ;
	/// <summary>
	/// Parallel to EventKind, one name per value in the same order. For example,
	/// EventKind.GAME_PLAY has value 25 and reads "GamePlay", and TOTAL_ITEMBUY reads
	/// "TotalItemBuy". The trailing empty string follows the last kind.
	/// </summary>
	private string [ ] m_EventKindName = {
		"CollectionShare" , 								//	(C)コレクションシェア受け取り
		"CollectionPresentSend" , 							//	(C)コレクションプレゼント送信
		"CollectionPresentShare(FB)" , 						//	(C)コレクションプレゼントSNS投稿送信
		"CollectionPresentShare(Twitter)" , 				//	(C)コレクションプレゼントSNS投稿送信
		"CollectionPresentShare(LINE)" , 					//	(C)コレクションプレゼントSNS投稿送信
		"TicketRecover" , 									//	(H)チケット回復(LIVE)
		"PointChange" , 									//	(H)ポイント交換
		"TicketUse" , 										//	(H)チケット消費
		"TapAd" , 											//	(広告)Tapad起動
		"AdMoviePush" , 									//	(広告)MOVIE起動
		"AdMovieSuccess" , 									//	(広告)MOVIE成功
		"CampaignCode" , 									//	(広告)キャンペーンコード
		"FacebookLink" , 									//	(SNS)Facebook連携
		"FacebookUnLink" , 									//	(SNS)Facebook連携解除
		"ItemPowerUp" , 									//	アイテム強化
		"FenbeNoModePowerUp" , 							//	青春値稼ぎモード強化
		"OnePointView" , 									//	ワンポイント閲覧
		"OnePointTap" , 									//	ワンポイントタップ

		"HomeItemBuyJewel" , 								//	(H)ホームアイテム購入(J)
		"HomeItemBuyGold" , 								//	(H)ホームアイテム購入(G)
		"HomeAvatarBuy" , 									//	(H)アバター追加
		"HomeTicketTimeBuyGold" , 							//	(H)チケット回復(G)
		"HomeGoldBuyJewel" , 								//	(H)ホーム交換所(GoldFromJewel)
		"HomeChallengeClear" , 								//	(H)ホームよりチャレンジクリア
		"HomeCouponClear" , 								//	(H)ホームよりクーポンクリア

		"GamePlay" , 										//	プレイ
		"GameClear" , 										//	ゲームクリア
		"GameClearMission" , 								//	クリアミッション
		"GameRetire" , 										//	リタイア
		"GameRetry(Jewel)" , 								//	リトライ(Jewel)
		"GameRetry(AdMovie)" , 								//	リトライ(AdMovie)
		"GameItemBuyJewel" , 								//	(G)ゲームアイテム購入
		"GameItemBuyGold" , 								//	(G)ゲームアイテム購入
		"GameItemUse" , 									//	ゲームアイテム利用
		"GameLobiRecShare" , 								//	ロビレクSNS投稿
		"GameLobiRecPlay" , 								//	ロビレクプレイ
		"GameShare(FB)" , 									//	ゲームSNS投稿(Facebook)
		"GameShare(Twitter)" , 								//	ゲームSNS投稿(Twitter)
		"GameShare(LINE)" , 								//	ゲームSNS投稿(LINE)
		"GameAvatarUse(Head)" , 							//	ゲームアバター使用(頭)
		"GameAvatarUse(UpperBody)" , 						//	ゲームアバター使用(上半身)
		"GameAvatarUse(LowerBody)" , 						//	ゲームアバター使用(下半身)
		"GameFenbeNoMode" , 								//	(G)青春値稼ぎモードLv.Up
		"GameTicketRecover" , 								//	(G)チケット回復
		"GamePlayStageOnly" , 								//	増員ステージ

		"GameAreaBonus" , 									//　ステージAreaクリアボーナス演出

		"EventPlay" , 										//	イベントプレイ
		"EventClear" , 										//	イベントクリア
		"EventRetire" , 									//	（E）リタイヤ

		"EventRetry(Jewel)" , 								//	（E）リトライ（ジュエル）
		"EventRetry(AdMovie)" , 							//	（E）リトライ（広告）

		"EventItemBuyJewel" , 								//	(E)ゲームアイテム購入(Jewel)
		"EventItemBuyGold" , 								//	(E)ゲームアイテム購入(Gold)
		"EventItemUse" , 									//	(E)ゲームアイテム利用

		"EventLobiRecShare" , 								//	イベントロビレクSNS投稿
		"EventLobiRecPlay" , 								//	イベントロビレクプレイ

		"EventShare(FB)" , 									//	（E）イベントＳＮＳ投稿（Facebook）
		"EventShare(Twitter)" , 							//	（E）イベントＳＮＳ投稿（Twitter）
		"EventShare(LINE)" , 								//	（E）イベントＳＮＳ投稿（LINE）

		"EventAvatarUse(Head)" , 							//	（E）イベントアバター使用（頭）
		"EventAvatarUse(UpperBody)" , 						//	（E）イベントアバター使用（上半身）
		"EventAvatarUse(LowerBody)" , 						//	（E）イベントアバター使用（下半身）

		"EventFenbeNoMode" , 							//	(E)青春値稼ぎモードLv.Up

		"PurchasePushTop" , 								//	ストア外追加販売トップ
		"PurchasePushAge" , 								//	本人認証
		"PurchasePushBuy" , 								//	購入
		"TotalItemBuy" , 									//	総アイテム購入数(J)
		string.Empty
	} ;
	/// <summary>
	/// Indexes m_EventParamName, whose entries run from NONE through AD_FIVE.
	/// </summary>
	public enum EventParam
	{
		NONE = 0 , 
		JEWEL ,
		GOLD ,
		AD_MOVIE ,
		TICKET ,
		FACEBOOK ,
		STAR ,
		TIME ,

		NORMAL ,
		EVENT ,
		HOME ,
		GAME ,

		AD_NEND ,
		AD_TAPJOY ,
		AD_FIVE ,
		NUM
	} ;
	private string [ ] m_EventParamName = {
		"None" , 									//	なし
		"Jewel" ,									//	Jewel
		"Gold" , 									//	Gold
		"AdMoive" , 								//	AdMoive
		"Ticket" , 									//	Ticket
		"Facebook" ,								//	Facebook
		"Star" ,									//	Star
		"Time" , 									//	Time

		"Normal" , 									//	通常
		"Event" , 									//	イベント
		"Home" ,									//	ホーム
		"Game" , 									//	ゲーム

		"Nend" ,									//	Nend
		"Tapjoy" ,									//	Tapjoy
		"Five"										//	Five
	} ;
	/// <summary>
	/// Indexed by WinOnePoint.PageType cast to int. SendEventOnePoint rejects any index at or
	/// beyond its length of 5.
	/// </summary>
	private string [ ] m_OnePointName = {
		"Tutorial_01" ,					//	ゲームチュートリアル１見た
		"Tutorial_02" ,					//	ゲームチュートリアル２見た
		"ItemBuy" ,						//	アイテム購入画面見た
		"ImtePowerUp" ,					//	アイテム強化画面見た
		"AvatarBuy"					//	アバター獲得画面見た
	} ;
	/// <summary>
	/// Indexed by the itemType argument of SendEventCoupon. That method's switch selects only
	/// indexes 1 to 6, so "Admin" and "Coupon" are never reached through it.
	/// </summary>
	private string [ ] m_PresentTypeName = {
		"Admin" ,						//	管理者
		"Gold" ,						//	ゴールド
		"Seishun" ,						//	青春値
		"Item" ,						//	アイテム
		"Ticket" ,						//	チケット
		"Jewel" ,						//	ジュエル
		"Avatar" ,						//	アバター
		"Coupon"						//	クーポン
	} ;
	/// <summary>
	/// Its values line up with the three entries of m_PurchaseAgeName. SendEventPurchase indexes
	/// that table with its int param2 for PURCAHSE_PUSH_AGE.
	/// </summary>
	public enum PurchaseAge
	{
		AGE_UNDER_15 = 0 ,
		AGE_UNDER_19 ,
		AGE_OVER_20
	} ;
	/// <summary>
	/// Indexed by PurchaseID. The selected name is the product label that SetTrackPurchase sends to
	/// both Tapjoy and Partytrack.
	/// </summary>
	private string [ ] m_PurchaseName = {
		"Jewel0001" ,
		"Jewel0002" ,
		"Jewel0003" ,
		"Jewel0004" ,
		"Jewel0005" ,
		"Jewel0006" ,
		"Jewel0007" ,
		"Jewel9999" 
	} ;
	private string [ ] m_PurchaseAgeName = {
		"16未満" ,
		"19以下" ,
		"20以上"
	} ;
	/// <summary>
	/// One placement name per Placement value below NUM, in enum order, passed to
	/// TJPlacement.CreatePlacement.
	/// </summary>
	private string [ ] m_PlacementName = {
		"GameHomeAd" , 
		"GameAd" , 
		"GameFailedRetry" ,
		"GameHomeTicket"
	} ;

	/// <summary>
	/// Awake takes this from the same GameObject. IsSendEvent treats a null wrapper as not ready to
	/// send.
	/// </summary>
	[ SerializeField ]
    private TapjoyWrapper	m_TapjoyWrapper ;      	// Tapjoyラッパー

	/// <summary>
	/// Set true only by SetUserData and read only by IsConnectUserData.
	/// </summary>
	[ SerializeField ]
	private bool			m_isConnectUserData ;	// ユーザ情報通知

	/// <summary>
	/// Latches true once the user ID has been sent, either by Update or by SetUserData, so the ID
	/// is sent once per manager.
	/// </summary>
	[ SerializeField ]
	private bool			m_isConnectUserID ;		// ユーザID通知

	/// <summary>
	/// Latches true on the first connected frame after Update calls OnConnectPlacement. It latches
	/// even when OnConnectPlacement returned early because m_bAdUse was false, so Update never
	/// creates placements after that frame.
	/// </summary>
	[ SerializeField ]
	private bool			m_isTJPlacement ;		// 広告配置

	/// <summary>
	/// One slot per Placement, allocated in Awake. A null slot means CreatePlacement has not run or
	/// returned null; every ad query and show method then returns false for it.
	/// </summary>
	[ SerializeField ]
	private TJPlacement []	m_TJPlacement ;			// 広告

	/// <summary>
	/// Placement last shown through SetPlacement or SetDirectPlay. The video checks in the open and
	/// show callbacks and the reload in HandleViewDidClose act on it. It holds GAME_HOME_AD (0)
	/// before any show.
	/// </summary>
	[ SerializeField ]
	private Placement		m_NowPlacement ;		// 配置データ

	[ SerializeField ]
	private PlacementStatus	m_VideoStatus ;			// 動画広告

	/// <summary>
	/// Set true in Awake. When it is false, OnConnectPlacement creates and requests nothing.
	/// </summary>
	private	bool			m_bAdUse ;				// 広告有効判別


	public TapjoyWrapper GetTapjoyWrapper( )
	{
		return m_TapjoyWrapper ;
	}


	/// <summary>
	/// Plain read-only access to the connection latches, for other components.
	/// </summary>
	public bool IsConnectUserData( )
	{
		return m_isConnectUserData ;
	}

	public bool IsConnectUserID( )
	{
		return m_isConnectUserID ;
	}

	public bool IsTJPlacement( )
	{
		return m_isTJPlacement ;
	}

	/// <summary>
	/// Callers poll this after SetDirectPlay to see whether the video started, failed or completed.
	/// </summary>
	public PlacementStatus GetVideoStatus( )
	{
		return m_VideoStatus ;
	}

	// Use this for initialization
	void Awake( ) 
	{
		// A second TapjoyManager destroys only its own component, not its GameObject, and returns
		// before touching any state. The first instance stays the one that persists across scene
		// loads.
		if( SingletonMonoBehaviour<TapjoyManager>.Instance != this )
		{
			Destroy( this ) ;
			return ;
		}
		DontDestroyOnLoad ( this.gameObject ) ;

        // The wrapper must sit on the same GameObject as this component.
        m_TapjoyWrapper = gameObject.GetComponent<TapjoyWrapper>( ) ;
		m_isConnectUserData = false ;
		// Allocates Placement.NUM (4) empty slots; OnConnectPlacement fills them later.
		m_TJPlacement = new TJPlacement [ (int)Placement.NUM ] ;
		m_VideoStatus = PlacementStatus.VIDEO_NONE ;
		m_bAdUse = true ;
	}

	void Start( )
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		// SetUserID
		if( m_isConnectUserID == false &&
			m_TapjoyWrapper.IsConnected( ) == true &&
			NetWorkURL.IsMasterServer( ) == true )
		{
			// Runs once, on the first frame where the wrapper is connected and NetWorkURL reports
			// the master server; until then the condition is rechecked every frame.
			// SendCohortPlatform applies IsSendEvent again, which also skips special users.
			m_TapjoyWrapper.SetUserId( AppSave.Doc.GetUserId( ) ) ;
			SendCohortPlatform( ) ;

			m_isConnectUserID = true ;
			DebugCommon.Log( "C#: SetUserID Connect" ) ;
		}

		// Placement Connect
		if( m_isTJPlacement == false &&
			m_TapjoyWrapper.IsConnected( ) == true )
		{
			// Placement setup needs only a connection, not the master server check, and
			// m_isTJPlacement keeps it to a single run.
			OnConnectPlacement( ) ;
			m_isTJPlacement = true ;
		}
	}

	void OnEnable( )
	{
		// Subscribes to static SDK events. OnDisable removes the same handlers, so a disabled
		// manager gets no callbacks and re-enabling does not register them twice.
		DebugCommon.Log( "C#: TapjoyManager OnEnable" ) ;
		// Registering for all our events.
		Tapjoy.OnViewWillOpen += HandleViewWillOpen;
		Tapjoy.OnViewDidOpen += HandleViewDidOpen;
		Tapjoy.OnViewWillClose += HandleViewWillClose;  
		Tapjoy.OnViewDidClose += HandleViewDidClose;

		TJPlacement.OnRequestSuccess += HandlePlacementRequestSuccess;
		TJPlacement.OnRequestFailure += HandlePlacementRequestFailure;
		TJPlacement.OnContentReady += HandlePlacementContentReady;
		TJPlacement.OnContentShow += HandlePlacementContentShow;
		TJPlacement.OnContentDismiss += HandlePlacementContentDismiss;
		TJPlacement.OnPurchaseRequest += HandleOnPurchaseRequest;
		TJPlacement.OnRewardRequest += HandleOnRewardRequest;

		Tapjoy.OnVideoStart += HandleVideoStart;
		Tapjoy.OnVideoError += HandleVideoError;
		Tapjoy.OnVideoComplete += HandleVideoComplete;
	}
	
	void OnDisable( )
	{
		DebugCommon.Log( "C#: TapjoyManager OnDisable" ) ;
		// Unregistering for all our events.
		Tapjoy.OnViewWillOpen -= HandleViewWillOpen;
		Tapjoy.OnViewDidOpen -= HandleViewDidOpen;
		Tapjoy.OnViewWillClose -= HandleViewWillClose;  
		Tapjoy.OnViewDidClose -= HandleViewDidClose;

		TJPlacement.OnRequestSuccess -= HandlePlacementRequestSuccess;
		TJPlacement.OnRequestFailure -= HandlePlacementRequestFailure;
		TJPlacement.OnContentReady -= HandlePlacementContentReady;
		TJPlacement.OnContentShow -= HandlePlacementContentShow;
		TJPlacement.OnContentDismiss -= HandlePlacementContentDismiss;
		TJPlacement.OnPurchaseRequest -= HandleOnPurchaseRequest;
		TJPlacement.OnRewardRequest -= HandleOnRewardRequest;

		Tapjoy.OnVideoStart -= HandleVideoStart;
		Tapjoy.OnVideoError -= HandleVideoError;
		Tapjoy.OnVideoComplete -= HandleVideoComplete;
    }

	//----------------------------------------------
	// Placement Connect
	private void OnConnectPlacement( )
	{
		if( !m_bAdUse )
		{
			return ;
		}

		// The first loop covers the non-video placements (indexes 0 and 1) and the second covers
		// the video ones (VIDEO_START to NUM-1, indexes 2 and 3). Only null slots are filled, so a
		// repeat call would retry only creations that returned null.
		for( int i = 0 ; i < (int)Placement.VIDEO_START ; i ++ )
		{
			if( m_TJPlacement [ i ] == null )
			{
				m_TJPlacement [ i ] = TJPlacement.CreatePlacement( m_PlacementName [ i ] ) ;
				if( m_TJPlacement [ i ] != null )
				{
					DebugCommon.Log( "C#: TapjoyManager RequestContent:" + i ) ;
					// Send content request
					m_TJPlacement[ i ].RequestContent( ) ;
				}
			}
		}
		for( int i = (int)Placement.VIDEO_START ; i < (int)Placement.NUM ; i ++ )
		{
			if( m_TJPlacement [ i ] == null )
			{
				m_TJPlacement [ i ] = TJPlacement.CreatePlacement( m_PlacementName [ i ] ) ;
				if( m_TJPlacement [ i ] != null )
				{
					DebugCommon.Log( "C#: TapjoyManager RequestContent:" + i ) ;
					// Send content request
					m_TJPlacement[ i ].RequestContent( ) ;
				}
			}
		}
	}

	//----------------------------------------------
	// Placement Connect
	private void OnRequestContentPlacement( Placement placementNo )
	{
		// Re-requests content for one placement so it can be shown again. Nothing happens if its
		// slot is null.
		if( m_TJPlacement [ (int)placementNo ] != null )
		{
			DebugCommon.Log( "C#: TapjoyManager OnRequestContentPlacement:" + (int)placementNo ) ;
			// Send content request
			m_TJPlacement[ (int)placementNo ].RequestContent( ) ;
		}
	}

	//----------------------------------------------
	// Placement Callbacks
	public void HandleViewWillOpen (int viewType)
	{
		DebugCommon.Log( "C#: HandleViewWillOpen, viewType: " + viewType ) ;
		// Background music stays paused while the ad view is open; HandleViewDidClose resumes it.
		// If the current placement is a video one (index 2 or higher), the status moves to
		// VIDEO_START.
		SingletonMonoBehaviour<AudioManager>.Instance.PauseBGM( ) ;

		if( (int)m_NowPlacement >= (int)Placement.VIDEO_START )
		{
			m_VideoStatus = PlacementStatus.VIDEO_START ;
		}
	}
	public void HandleViewDidOpen (int viewType)
	{
		DebugCommon.Log( "C#: HandleViewDidOpen, viewType: " + viewType ) ;
	}
	public void HandleViewWillClose (int viewType)
	{
		DebugCommon.Log( "C#: HandleViewWillClose, viewType: " + viewType ) ;
	}
	public void HandleViewDidClose (int viewType)
	{
		// Reloads the placement recorded in m_NowPlacement, so content is requested again for the
		// next show, then resumes the music paused in HandleViewWillOpen. If no show went through
		// this class, the reload targets GAME_HOME_AD (0).
		DebugCommon.Log( "C#: HandleViewDidClose, viewType: " + viewType ) ;

		// 再読み込み
		OnRequestContentPlacement( m_NowPlacement ) ;

		SingletonMonoBehaviour<AudioManager>.Instance.ResumeBGM( ) ;
	}
	public void HandlePlacementRequestSuccess (TJPlacement placement)
	{
		// Only logs whether the request brought content; availability is checked again later
		// through IsContentAvailable and IsContentReady.
		if (placement.IsContentAvailable( ) == true )
		{
			DebugCommon.Log( "C#: Content available for " + placement.GetName( ) ) ;
		}
		else
		{
			DebugCommon.Log( "C#: No content available for " + placement.GetName( ) ) ;
		}
	}
	public void HandlePlacementRequestFailure (TJPlacement placement, string error)
	{
		DebugCommon.Log( "C#: HandlePlacementRequestFailure:" ) ;
		DebugCommon.Log( "C#: Request for " + placement.GetName() + " has failed because: " + error ) ;
	}
	public void HandlePlacementContentReady (TJPlacement placement)
	{
		DebugCommon.Log( "C#: HandlePlacementContentReady:" + placement.GetName( ) ) ;
	}
	public void HandlePlacementContentShow (TJPlacement placement)
	{
		DebugCommon.Log( "C#: HandlePlacementContentShow:" + placement.GetName( ) ) ;

		// Uses the same video test as HandleViewWillOpen. Both callbacks may fire for one show and
		// set the same value.
		if( (int)m_NowPlacement >= (int)Placement.VIDEO_START )
		{
			m_VideoStatus = PlacementStatus.VIDEO_START ;
		}
	}
	public void HandlePlacementContentDismiss (TJPlacement placement)
	{
		DebugCommon.Log( "C#: HandlePlacementContentDismiss:" + placement.GetName( ) ) ;
	}
	void HandleOnPurchaseRequest (TJPlacement placement, TJActionRequest request, string productId)
	{
		DebugCommon.Log( "C#: HandleOnPurchaseRequest" ) ;
		// The request is acknowledged with Completed at once; nothing is granted or recorded here.
		request.Completed( ) ;
	}
	void HandleOnRewardRequest (TJPlacement placement, TJActionRequest request, string itemId, int quantity)
	{
		DebugCommon.Log( "C#: HandleOnRewardRequest" ) ;
		request.Completed( ) ;
	}

	//---------------------------------------
	//	ビデオ広告
	public void HandleVideoStart ( )
	{
		DebugCommon.Log( "C#: Handle Video Start" ) ;
		// The video callbacks overwrite m_VideoStatus whatever the current placement is. The last
		// one to fire decides what GetVideoStatus returns.
		m_VideoStatus = PlacementStatus.VIDEO_START ;
	}
	public void HandleVideoError (string errorMessage)
	{
		DebugCommon.Log( "C#: Handle Video Error" ) ;
		m_VideoStatus = PlacementStatus.VIDEO_ERROR ;
	}
	public void HandleVideoComplete ( )
	{
		DebugCommon.Log( "C#: Handle Video Complete" ) ;
		m_VideoStatus = PlacementStatus.VIDEO_COMPLETE ;
	}

	//---------------------------------------
	//	データ送信
	public bool SetUserData( int areaActiveNo , int friendCount )
	{
		// Returns false and sends nothing when IsSendEvent fails. Otherwise it sends the user ID
		// if Update has not yet done so, sharing the same latch.
		if( IsSendEvent( ) == false )
		{
			return false ;
		}
		if( m_isConnectUserID == false )
		{
			m_TapjoyWrapper.SetUserId( AppSave.Doc.GetUserId( ) ) ;
			m_isConnectUserID = true ;
		}
		// The active area number is reported to the SDK as the user level.
		m_TapjoyWrapper.SetUserLevel( areaActiveNo ) ;
		m_TapjoyWrapper.SetUserFriendCount( friendCount ) ;
		m_isConnectUserData = true ;
		DebugCommon.Log( "C#: SetUserData Connect" ) ;
		return true ;
	}

	//	ユーザ情報（AreaActiveNo）
	public bool SetUserAreaActiveNo( int areaActiveNo )
	{
		if( IsSendEvent( ) == false )
		{
			return false ;
		}
		m_TapjoyWrapper.SetUserLevel( areaActiveNo ) ;
		return true ;
	}

	//	ユーザ情報（FriendCount）
	public bool SetUserFriendCount( int friendCount )
	{
		if( IsSendEvent( ) == false )
		{
			return false ;
		}
		m_TapjoyWrapper.SetUserFriendCount( friendCount ) ;
		return true ;
	}

	//	ユーザ情報（CohortPlatform）
	public bool SendCohortPlatform( )
	{
		if( IsSendEvent( ) == false )
		{
			return false ;
		}
		// The initial IOS value is overwritten on both branches: builds where IsAuMarket is true
		// report "AuSmartPass", all others report "Android".
		CohortPlatform cohortPlatform = CohortPlatform.IOS ;
		if( AppData.Doc.IsAuMarket( ) == false )
		{
			cohortPlatform = CohortPlatform.ANDROID ;
		}else{
			cohortPlatform = CohortPlatform.AUSMARTPASS ;
		}

		// Cohort slot 1 matches CohortType.PLATFORM.
		m_TapjoyWrapper.SetUserCohortVariable( 1 , m_CohortPlatform [ (int)cohortPlatform ] ) ;
		return true ;
	}


	// 送信できる状態かチェック
	public bool IsSendEvent( )
	{
		// Checks, in order, that the wrapper exists, is connected, is on the master server and the
		// user is not special. Any failed check makes every Send and Set method that calls this
		// return false without reaching the SDK.
		if( m_TapjoyWrapper == null )
		{
			return false ;
		}
		if( m_TapjoyWrapper.IsConnected( ) == false )
		{
			return false ;
		}
		if( NetWorkURL.IsMasterServer( ) == false )
		{
			return false ;
		}
		if( AppData.Doc.IsSpecialUser( ) == true )
		{
			return false ;
		}

		return true ;
	}

	//	イベント送信（通知のみ）
	public bool SendEvent( EventKind evKind , EventParam param1 = EventParam.NONE , EventParam param2 =  EventParam.NONE )
	{
		if( IsSendEvent( ) == false )
		{
			return false ;
		}

		// Handles only the kinds listed below. Any other kind returns false with nothing sent.
		switch( evKind )
		{
		// param1 is not used here; the parameter is always the AD_NEND name, "Nend".
		case EventKind.TAP_AD :										//	(広告)Tapad起動
			m_TapjoyWrapper.TrackEvent(
				m_EventCategory [ (int)EventCategory.HOME ] , 
				m_EventKindName [ (int)evKind ],
				m_EventParamName [ (int)EventParam.AD_NEND ] ,
				null ,
				1L
			);
			return true ;

		// The ad network arrives as param1. For example, EventParam.AD_TAPJOY is sent as "Tapjoy".
		case EventKind.AD_MOVIE_PUSH :								//	(広告)MOVIE起動
			m_TapjoyWrapper.TrackEvent(
				m_EventCategory [ (int)EventCategory.HOME ] , 
				m_EventKindName [ (int)evKind ],
				m_EventParamName [ (int)param1 ] ,
				null ,
				1L
			);
			return true ;

		case EventKind.AD_MOVIE_SUCCESS :							//	(広告)MOVIE成功
			m_TapjoyWrapper.TrackEvent(
				m_EventCategory [ (int)EventCategory.HOME ] , 
				m_EventKindName [ (int)evKind ],
				m_EventParamName [ (int)param1 ] ,
				null ,
				1L
			) ;
			return true ;

		// The link and unlink events send fixed "Link" or "UnLink" parameters with a value of 0
		// instead of 1.
		case EventKind.FACEBOOK_LINK :								//	(SNS)Facebook連携
			m_TapjoyWrapper.TrackEvent(
				m_EventCategory [ (int)EventCategory.HOME ] , 
				m_EventKindName [ (int)evKind ],
				"Link" ,
				null ,
				0
			) ;
			return true ;
		case EventKind.FACEBOOK_UNLINK :							//	(SNS)Facebook連携解除
			m_TapjoyWrapper.TrackEvent(
				m_EventCategory [ (int)EventCategory.HOME ] , 
				m_EventKindName [ (int)evKind ],
				"UnLink" ,
				null ,
				0
			) ;
			return true ;


		// param1 names the cost, for example EventParam.GOLD sends "Gold".
		case EventKind.HOME_TICKETTIMEBUY_GOLD :					//	(H)チケット回復(G)
			m_TapjoyWrapper.TrackEvent(
				m_EventCategory [ (int)EventCategory.HOME ] ,  
				m_EventKindName [ (int)evKind ],
				m_EventParamName [ (int)param1 ] ,
				null ,
				1L
			) ;
			return true ;
		}

		return false ;
	}

	//	パラメータ付きイベント送信
	public bool SendEventParam( EventKind evKind , EventParam param1 = EventParam.NONE , EventParam param2 =  EventParam.NONE )
	{
		if( IsSendEvent( ) == false )
		{
			return false ;
		}

		switch( evKind )
		{
		// Both param names are sent as the two event parameters. TICKET_RECOVER is filed under
		// "Home" and GAME_TICKET_RECOVER under "Game".
		case EventKind.TICKET_RECOVER :								//	(H)チケット回復(LIVE)
			m_TapjoyWrapper.TrackEvent(
				m_EventCategory [ (int)EventCategory.HOME ] , 
				m_EventKindName [ (int)evKind ],
				m_EventParamName [ (int)param1 ] ,
				m_EventParamName [ (int)param2 ] ,
				1L
			) ;
			return true ;

		case EventKind.GAME_TICKET_RECOVER :						//	(G)チケット回復
			m_TapjoyWrapper.TrackEvent(
				m_EventCategory [ (int)EventCategory.GAME ] , 
				m_EventKindName [ (int)evKind ],
				m_EventParamName [ (int)param1 ] ,
				m_EventParamName [ (int)param2 ] ,
				1L
			) ;
			return true ;

		// TICKET_USE sends only param1; the second parameter is null.
		case EventKind.TICKET_USE :									//	(H)チケット消費
			m_TapjoyWrapper.TrackEvent(
				m_EventCategory [ (int)EventCategory.HOME ] ,   
				m_EventKindName [ (int)evKind ],
				m_EventParamName [ (int)param1 ] ,
				null ,
				1L
			);
			return true ;
		}

		return false ;
	}

	//	ポイント交換
	public bool SendEventPointChange( EventKind evKind , int zone , EventParam param2 =  EventParam.NONE )
	{
		if( IsSendEvent( ) == false )
		{
			return false ;
		}

		switch( evKind )
		{
		// The zone is zero-padded to three digits, so zone 7 becomes "Zone007", and param2
		// supplies the second parameter.
		case EventKind.POINTCHANGE :								//	(H)ポイント交換
			m_TapjoyWrapper.TrackEvent(
				m_EventCategory [ (int)EventCategory.HOME ] , 
				m_EventKindName [ (int)evKind ],
				m_Zone + zone.ToString( "D3" ) ,
				m_EventParamName [ (int)param2 ] ,
				1L
			);
			return true ;
		}

		return false ;
	}

	//	キャンペーンコード
	public bool SendEventCampaignCode( EventKind evKind , string code , string userID )
	{
		if( IsSendEvent( ) == false )
		{
			return false ;
		}

		switch( evKind )
		{
		case EventKind.CAMPAIGN_CODE :								//	(広告)キャンペーンコード
			// The campaign code and the user ID are sent as the two event parameters.
			m_TapjoyWrapper.TrackEvent(
				m_EventCategory [ (int)EventCategory.HOME ] , 
				m_EventKindName [ (int)evKind ],
				code ,
				userID ,
				1L
			);
			break ;
		}

		return false ;
	}

	//	イベント送信（コレクション用）
	public bool SendEventCollection( EventKind evKind , string collectionSeriesID , string collectionID )
	{
		if( IsSendEvent( ) == false )
		{
			return false ;
		}

		switch( evKind )
		{
		// All five collection kinds share one call, with the series ID and collection ID as the
		// two parameters.
		case EventKind.COLLECTION_SHARE :						//	(C)コレクションシェア受け取り
		case EventKind.COLLECTION_PRESENTSEND :					//	(C)コレクションプレゼント送信
		case EventKind.COLLECTION_PRESENTSHARE_FB :				//	(C)コレクションプレゼントSNS投稿送信
		case EventKind.COLLECTION_PRESENTSHARE_TWITTER :		//	(C)コレクションプレゼントSNS投稿送信
		case EventKind.COLLECTION_PRESENTSHARE_LINE :			//	(C)コレクションプレゼントSNS投稿送信

			m_TapjoyWrapper.TrackEvent(
				m_EventCategory [ (int)EventCategory.HOME ] , 
				m_EventKindName [ (int)evKind ],
				collectionSeriesID ,
				collectionID ,
				1L
			) ;
			return true ;
		}
		return false ;
	}

	//	イベント送信（ゲーム用）
	public bool SendEventGame( EventKind evKind , int area , int stage = 1, int param1 = 0  )
	{
		if( IsSendEvent( ) == false )
		{
			return false ;
		}

		switch( evKind )
		{
		// These kinds send one event with area and stage as separate parameters. For example, area
		// 12 and stage 3 become "Area0012" and "Stage03"; stage defaults to 1.
		case EventKind.GAME_PLAY :								//	プレイ
		case EventKind.GAME_RETIRE :							//	リタイア
		case EventKind.GAME_RETRY_JEWEL :						//	リトライ（ジュエル）
		case EventKind.GAME_RETRY_ADMOVIE :						//	リトライ（広告）
		case EventKind.GAME_LOBIREC_SHARE :						//	ロビレクＳＮＳ投稿
		case EventKind.GAME_LOBIREC_PLAY :						//	ロビレクプレイ

		case EventKind.GAME_SHARE_FB :							//	ゲームＳＮＳ投稿（Facebook）
		case EventKind.GAME_SHARE_TWITTER :						//	ゲームＳＮＳ投稿（Twitter）
		case EventKind.GAME_SHARE_LINE :						//	ゲームＳＮＳ投稿（LINE）

		case EventKind.GAME_FENBENO_MODE :					//	青春値稼ぎモードLv.Up

		case EventKind.EVENT_RETIRE :							//	リタイヤ
		case EventKind.EVENT_RETRY_JEWEL :						//	リトライ（ジュエル）
		case EventKind.EVENT_RETRY_ADMOVIE :					//	リトライ（広告）
		case EventKind.EVENT_LOBIREC_SHARE :					//	ロビレクＳＮＳ投稿
		case EventKind.EVENT_LOBIREC_PLAY :						//	ロビレクプレイ

		case EventKind.EVENT_SHARE_FB :							//	イベントＳＮＳ投稿（Facebook）
		case EventKind.EVENT_SHARE_TWITTER :					//	イベントＳＮＳ投稿（Twitter）
		case EventKind.EVENT_SHARE_LINE :						//	イベントＳＮＳ投稿（LINE）

		case EventKind.EVENT_FENBENO_MODE :					//	青春値稼ぎモードLv.Up


			m_TapjoyWrapper.TrackEvent(
				m_EventCategory [ (int)EventCategory.GAME ] , 
				m_EventKindName [ (int)evKind ],
				m_Area + area.ToString( "D4" ) ,
				m_Stage + stage.ToString( "D2" ) ,
				1L
			) ;
			return true ;
		// EVENT_PLAY sends the plain event and then a second one named "EventPlay(Level)". The
		// second joins area and stage into one parameter and puts param1 in the other, so area 12,
		// stage 3 and param1 5 give "Area0012Stage03" and "Level05".
		case EventKind.EVENT_PLAY :								//	イベントプレイ
			m_TapjoyWrapper.TrackEvent(
				m_EventCategory [ (int)EventCategory.GAME ] , 
				m_EventKindName [ (int)evKind ],
				m_Area + area.ToString( "D4" ) ,
				m_Stage + stage.ToString( "D2" ) ,
				1L
			) ;
			m_TapjoyWrapper.TrackEvent(
				m_EventCategory [ (int)EventCategory.GAME ] , 
				m_EventKindName [ (int)evKind ] + "(Level)",
				m_Area + area.ToString( "D4" ) + m_Stage + stage.ToString( "D2" ) ,
				m_Level + param1.ToString( "D2" ) ,
				1L
			) ;
			return true ;
		// Sends the plain event and then "GamePlayStageOnly(AddChara)", whose second parameter is
		// param1 as two digits without a prefix, for example "02".
		case EventKind.GAME_PLAY_STAGE_ONLY :					//	増員ステージプレイ
			m_TapjoyWrapper.TrackEvent(
				m_EventCategory [ (int)EventCategory.GAME ] , 
				m_EventKindName [ (int)evKind ],
				m_Area + area.ToString( "D4" ) ,
				m_Stage + stage.ToString( "D2" ) ,
				1L
			) ;
			m_TapjoyWrapper.TrackEvent(
				m_EventCategory [ (int)EventCategory.GAME ] , 
				m_EventKindName [ (int)evKind ] + "(AddChara)",
				m_Area + area.ToString( "D4" ) + m_Stage + stage.ToString( "D2" ) ,
				param1.ToString( "D2" ) ,
				1L
			) ;

			return true ;
		// Only the area is sent; stage and param1 are ignored.
		case EventKind.GAME_AREA_BONUS :						//　ステージ・Areaクリアボーナス演出
			m_TapjoyWrapper.TrackEvent(
				m_EventCategory [ (int)EventCategory.GAME ] , 
				m_EventKindName [ (int)evKind ],
				m_Area + area.ToString( "D4" ) ,
				null ,
				1L
			) ;
			return true ;
		}

		return false ;
	}

	//	アバターアイテム取得通知用
	public bool SendEventAvatar( EventKind evKind , int area , string avatarName )
	{
		if( IsSendEvent( ) == false )
		{
			return false ;
		}

		switch( evKind )
		{
		// The six avatar-use kinds send the area and the avatar name with a value of 0.
		case EventKind.GAME_AVATAR_USE_HEAD :					//	ゲームアバター使用（頭）
		case EventKind.GAME_AVATAR_USE_U_BODY :					//	ゲームアバター使用（上半身）
		case EventKind.GAME_AVATAR_USE_L_BODY :					//	ゲームアバター使用（下半身）
		case EventKind.EVENT_AVATAR_USE_HEAD :					//	イベントアバター使用（頭）
		case EventKind.EVENT_AVATAR_USE_U_BODY :				//	イベントアバター使用（上半身）
		case EventKind.EVENT_AVATAR_USE_L_BODY :				//	イベントアバター使用（下半身）

			m_TapjoyWrapper.TrackEvent(
				m_EventCategory [ (int)EventCategory.GAME ] , 
				m_EventKindName [ (int)evKind ],
				m_Area + area.ToString( "D4" ) ,
				avatarName ,
				0
			) ;
			return true ;
		}

		return false ;
	}

	//	アバターHOME用
	public bool SendEventAvatarHome( EventKind evKind , string avatarName )
	{
		if( IsSendEvent( ) == false )
		{
			return false ;
		}

		switch( evKind )
		{
		// The avatar name is the first parameter and the second is an empty string.
		case EventKind.HOME_AVATAR_BUY :						//	(H)アバター追加
			m_TapjoyWrapper.TrackEvent(
				m_EventCategory [ (int)EventCategory.HOME ] , 
				m_EventKindName [ (int)evKind ],
				avatarName ,
				string.Empty ,
				1L
			) ;
			return true ;
		}

		return false ;
	}

	//	アイテム取得通知用
	public bool SendEventItem( EventKind evKind , int area , int stage , string itemID , long itemCnt = 1 )
	{
		if( IsSendEvent( ) == false )
		{
			return false ;
		}

		// Looks up the display name in the item table by ID. An unknown ID leaves the name empty,
		// and the events are still sent with empty item parameters. The lookup runs before the
		// kind is checked, so it also runs for kinds that end up returning false.
		TsvRecItem regData = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv< TsvTblItem , TsvRecItem >( ).Find( itemID ) ;
		string itemName = string.Empty ;
		if( regData != null )
		{
			itemName = regData.Name ;
		}

		switch( evKind )
		{
		case EventKind.GAME_ITEMBUY_JEWEL :						//	ゲームアイテム購入(Jewel)
		case EventKind.GAME_ITEMBUY_GOLD :						//	ゲームアイテム購入(Gold)
		case EventKind.GAME_ITEMUSE :							//	ゲームアイテム利用

		case EventKind.EVENT_ITEMBUY_JEWEL :					//	ゲームアイテム購入(Jewel)
		case EventKind.EVENT_ITEMBUY_GOLD :						//	ゲームアイテム購入(Gold)
		case EventKind.EVENT_ITEMUSE :							//	ゲームアイテム利用
			// Sends one event per unit: itemCnt 3 sends three identical events. An itemCnt of 0 or
			// less sends none, but the method still returns true, and a purchase kind still sends
			// its total event.
			for( long i = itemCnt ; i > 0 ; i -- )
			{
				m_TapjoyWrapper.TrackEvent(
					m_EventCategory [ (int)EventCategory.GAME ] , 
					m_EventKindName [ (int)evKind ],
					m_Area + area.ToString( "D4" ) + m_Stage + stage.ToString( "D2" ) ,
					itemName ,
					itemName ,
					1L 
				) ;
			}

			// Purchase kinds also send one "System"/"TotalItemBuy" event tagged "Jewel" or "Gold",
			// whatever itemCnt was. The use kinds fall through without it.
			switch( evKind )
			{
			case EventKind.GAME_ITEMBUY_JEWEL :					//	ゲームアイテム購入(Jewel)
			case EventKind.EVENT_ITEMBUY_JEWEL :				//	ゲームアイテム購入(Jewel)
				m_TapjoyWrapper.TrackEvent(
					m_EventCategory [ (int)EventCategory.SYSTEM ] , 
					m_EventKindName [ (int)EventKind.TOTAL_ITEMBUY ] ,
					itemName ,
					m_EventParamName [ (int)EventParam.JEWEL ] ,
					1L
				) ;
				break ;
			case EventKind.GAME_ITEMBUY_GOLD :					//	ゲームアイテム購入(Gold)
			case EventKind.EVENT_ITEMBUY_GOLD :					//	ゲームアイテム購入(Gold)
				m_TapjoyWrapper.TrackEvent(
					m_EventCategory [ (int)EventCategory.SYSTEM ] , 
					m_EventKindName [ (int)EventKind.TOTAL_ITEMBUY ] ,
					itemName ,
					m_EventParamName [ (int)EventParam.GOLD ] ,
					1L
				) ;
				break ;
			}

			return true ;
		}

		return false ;
	}

	//	アイテム取得通知用 その２
	public bool SendEventItem( EventKind evKind , string itemID , string param2 = "" )
	{
		// A home-screen version of the method above: no area or stage, and one event per call
		// rather than one per unit.
		if( IsSendEvent( ) == false )
		{
			return false ;
		}

		TsvRecItem regData = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv< TsvTblItem , TsvRecItem >( ).Find( itemID ) ;
		string itemName = string.Empty ;
		if( regData != null )
		{
			itemName = regData.Name ;
		}

		switch( evKind )
		{
		// ITEM_POWERUP sends only the home event. The two home purchase kinds also send the
		// "TotalItemBuy" total, like the game purchases above.
		case EventKind.ITEM_POWERUP :							//	アイテム強化

		case EventKind.HOME_ITEMBUY_JEWEL :						//	(H)ホームアイテム購入(J)
		case EventKind.HOME_ITEMBUY_GOLD :						//	(H)ホームアイテム購入(G)
			m_TapjoyWrapper.TrackEvent(
				m_EventCategory [ (int)EventCategory.HOME ] , 
				m_EventKindName [ (int)evKind ],
				itemName ,
				param2 ,
				1L
			);
			switch( evKind )
			{
			case EventKind.HOME_ITEMBUY_JEWEL :					//	(H)ホームアイテム購入(J)
				m_TapjoyWrapper.TrackEvent(
					m_EventCategory [ (int)EventCategory.SYSTEM ] , 
					m_EventKindName [ (int)EventKind.TOTAL_ITEMBUY ] ,
					itemName ,
					m_EventParamName [ (int)EventParam.JEWEL ] ,
					1L
				) ;
				break ;
			case EventKind.HOME_ITEMBUY_GOLD :					//	(H)ホームアイテム購入(G)
				m_TapjoyWrapper.TrackEvent(
					m_EventCategory [ (int)EventCategory.SYSTEM ] , 
					m_EventKindName [ (int)EventKind.TOTAL_ITEMBUY ] ,
					itemName ,
					m_EventParamName [ (int)EventParam.GOLD ] ,
					1L
				) ;
				break ;
			}

			return true ;
		}

		return false ;
	}

	//	青春値稼ぎモードLv.Up
	public bool SendEventFenbeNoMode( EventKind evKind , int level )
	{
		if( IsSendEvent( ) == false )
		{
			return false ;
		}

		switch( evKind )
		{
		case EventKind.SEUSHUNEXP_MODE_POWERUP :				//	青春値稼ぎモード強化
			// The level is zero-padded to two digits, so level 4 becomes "Level04", and the second
			// parameter is empty.
			m_TapjoyWrapper.TrackEvent(
				m_EventCategory [ (int)EventCategory.HOME ] , 
				m_EventKindName [ (int)evKind ],
				m_Level + level.ToString( "D2" ) ,
				string.Empty ,
				1L
			) ;
			return true ;
		}
		return false ;
	}

	//	ゲームクリア通知
	public bool SendEventGameClear( EventKind evKind , int Area , int Stage , long trunRemain , long nakamaNum , long heartRemain , int param = 0 )
	{
		if( IsSendEvent( ) == false )
		{
			return false ;
		}

		switch( evKind )
		{
		case EventKind.GAME_CLEAR :								//	ゲームクリア
		case EventKind.EVENT_CLEAR :							//	イベントクリア
			// A clear sends four events. The first is the plain clear with separate area and
			// stage. Then remaining turns, party count and remaining hearts each go in their own
			// event with value 0, keyed by the joined area and stage string. For example,
			// trunRemain 5 is sent as "005".
			m_TapjoyWrapper.TrackEvent(
				m_EventCategory [ (int)EventCategory.GAME ] , 
				m_EventKindName [ (int)evKind ],
				m_Area + Area.ToString( "D4" ) ,
				m_Stage + Stage.ToString( "D2" ) ,
				1L
			) ;
			m_TapjoyWrapper.TrackEvent(
				m_EventCategory [ (int)EventCategory.GAME ] , 
				m_EventKindName [ (int)evKind ] + "(残りターン)",
				m_Area + Area.ToString( "D4" ) + m_Stage + Stage.ToString( "D2" ) ,
				trunRemain.ToString( "D3" ) ,
				0
			) ;
			m_TapjoyWrapper.TrackEvent(
				m_EventCategory [ (int)EventCategory.GAME ] , 
				m_EventKindName [ (int)evKind ] + "(列人数)",
				m_Area + Area.ToString( "D4" ) + m_Stage + Stage.ToString( "D2" ) ,
				nakamaNum.ToString( "D3" ) ,
				0
			) ;
			m_TapjoyWrapper.TrackEvent(
				m_EventCategory [ (int)EventCategory.GAME ] , 
				m_EventKindName [ (int)evKind ] + "(ハート残数)",
				m_Area + Area.ToString( "D4" ) + m_Stage + Stage.ToString( "D2" ) ,
				heartRemain.ToString( "D3" ) ,
				0
			) ;
			// param means different things per kind: for GAME_CLEAR, any positive value adds a
			// GameClearMission event; for EVENT_CLEAR, it is sent as the level, for example
			// "Level03".
			if( evKind == EventKind.GAME_CLEAR && param > 0 )
			{
				m_TapjoyWrapper.TrackEvent(
					m_EventCategory [ (int)EventCategory.GAME ] , 
					m_EventKindName [ (int)EventKind.GAME_CLEAR_MISSION ],
					m_Area + Area.ToString( "D4" ) ,
					m_Stage + Stage.ToString( "D2" ) ,
					1L
				) ;
			}
			if( evKind == EventKind.EVENT_CLEAR )
			{
				m_TapjoyWrapper.TrackEvent(
					m_EventCategory [ (int)EventCategory.GAME ] , 
					m_EventKindName [ (int)evKind ] + "(Level)",
					m_Area + Area.ToString( "D4" ) + m_Stage + Stage.ToString( "D2" ) ,
					m_Level + param.ToString( "D2" ) ,
					1L
				) ;
			}

			return true ;
		}

		return false ;
	}

	// ワンポイント通知
	public bool SendEventOnePoint( EventKind evKind , WinOnePoint.PageType param1 )
	{
		if( IsSendEvent( ) == false )
		{
			return false ;
		}

		// Rejects page types that have no entry in m_OnePointName before any event is chosen.
		if( m_OnePointName.Length <= (int)param1 )
		{
			return false ;
		}

		switch( evKind )
		{
		case EventKind.ONEPOINT_VIEW :							// (HOME)ワンポイント閲覧
		case EventKind.ONEPOINT_TAP :							// (HOME)ワンポイントタップ
			m_TapjoyWrapper.TrackEvent(
				m_EventCategory [ (int)EventCategory.HOME ] , 
				m_EventKindName [ (int)evKind ],
				m_OnePointName [ (int)param1 ] ,
				null ,
				1L
			) ;
			return true ;
		}
		return false ;
	}
	// 課金メッセージ
	public bool SendEventPurchase( EventKind evKind , EventParam param1 , int param2 = 0 )
	{
		if( IsSendEvent( ) == false )
		{
			return false ;
		}

		// param2 indexes a different table per kind: m_PurchaseAgeName for the age event and
		// m_PurchaseName for the buy event, so param2 1 on PURCHASE_PUSH_BUY sends "Jewel0002".
		// PURCHASE_PUSH_TOP ignores param2.
		switch( evKind )
		{
		case EventKind.PURCHASE_PUSH_TOP :
			m_TapjoyWrapper.TrackEvent(
				m_EventCategory [ (int)EventCategory.PURCHASE ] , 
				m_EventKindName [ (int)evKind ],
				m_EventParamName [ (int)param1 ] ,
				null ,
				1L
			) ;
			break;
		case EventKind.PURCAHSE_PUSH_AGE :
			m_TapjoyWrapper.TrackEvent(
				m_EventCategory [ (int)EventCategory.PURCHASE ] , 
				m_EventKindName [ (int)evKind ],
				m_EventParamName [ (int)param1 ] ,
				m_PurchaseAgeName [ (int)param2 ] ,
				1L
			) ;
			break;
		case EventKind.PURCHASE_PUSH_BUY :
			m_TapjoyWrapper.TrackEvent(
				m_EventCategory [ (int)EventCategory.PURCHASE ] , 
				m_EventKindName [ (int)evKind ],
				m_EventParamName [ (int)param1 ] ,
				m_PurchaseName [ (int)param2 ] ,
				1L
			) ;
			break;
		}
		return false ;
	}
	// 青春値メッセージ
	public bool SendEventExchange( EventKind evKind , int param1 )
	{
		if( IsSendEvent( ) == false )
		{
			return false ;
		}

		// A non-positive amount is refused before the kind is checked. An amount of 300 is sent as
		// "Jewel0300".
		if( param1 <= 0 )
		{
			return false ;
		}

		switch( evKind )
		{
		case EventKind.HOME_GOLDBUY_JEWEL :

			m_TapjoyWrapper.TrackEvent(
				m_EventCategory [ (int)EventCategory.HOME ] , 
				m_EventKindName [ (int)evKind ],
				m_EventParamName [ (int)EventParam.JEWEL ] + param1.ToString( "D4" ) ,
				null,
				1L
			) ;

			return true ;
		}
		return false ;
	}

	// チャレンジメッセージ
	public bool SendEventChallenge( EventKind evKind , int type , int id )
	{
		if( IsSendEvent( ) == false )
		{
			return false ;
		}

		switch( evKind )
		{
		case EventKind.HOME_CHALLENGE_CLEAR :
			// Type 0 is reported as "Total" and any other type as "Daily"; the ID is padded to
			// three digits, so 7 becomes "007".
			m_TapjoyWrapper.TrackEvent(
				m_EventCategory [ (int)EventCategory.HOME ] , 
				m_EventKindName [ (int)evKind ],
				( type == 0 ) ? "Total" : "Daily" ,
				id.ToString( "D3" ) ,
				1L
			) ;

			return true ;
		}
		return false ;
	}

	// クーポンメッセージ
	public bool SendEventCoupon( EventKind evKind , int itemType , int itemID )
	{
		// Builds the coupon label from the item type. Types 1, 4 and 5 use the name alone, type 2
		// adds a two-digit ID, and types 3 and 6 add a three-digit ID, so type 3 with ID 42 gives
		// "Item042". Any other type leaves the label empty, and the method returns false.
		string coupon = string.Empty ;
		switch( itemType )
		{
		case 1 :							//	ゴールド
		case 4 :							//	チケット
		case 5 :							//	ジュエル
			coupon = m_PresentTypeName [ itemType ] ;
			break ;
		case 2 :							//	青春値
			coupon = m_PresentTypeName [ itemType ] + itemID.ToString( "D2" ) ;
			break ;
		case 3 :							//	アイテム
			coupon = m_PresentTypeName [ itemType ] + itemID.ToString( "D3" ) ;
			break ;
		case 6 :							//	アバター
			coupon = m_PresentTypeName [ itemType ] + itemID.ToString( "D3" ) ;
			break ;
		}
		if( coupon == string.Empty )
		{
			return false ;
		}

		switch( evKind )
		{
		case EventKind.HOME_COUPON_CLEAR :
			m_TapjoyWrapper.TrackEvent(
				m_EventCategory [ (int)EventCategory.HOME ] , 
				m_EventKindName [ (int)evKind ],
				coupon ,
				string.Empty ,
				1L
			) ;

			return true ;
		}
		return false ;
	}
	//----------------------------------------------------------
	// 課金情報
	public PurchaseID GetPurchaseId( string productId )
	{
		// Maps a store product ID to a PurchaseID; each pack accepts two ID forms. Any other
		// string, including null, falls to JEWEL_9999.
		PurchaseID id = PurchaseID.JEWEL_0001 ;
		switch( productId )
		{
		case "jp.pritazo.fenbeno.coin0001" :
		case "I397470000008" :
			id = PurchaseID.JEWEL_0001 ;
			break;
		case "jp.pritazo.fenbeno.coin0002" :
		case "I397470000009" :
			id = PurchaseID.JEWEL_0002 ;
			break;
		case "jp.pritazo.fenbeno.coin0003" :
		case "I397470000010" :
			id = PurchaseID.JEWEL_0003 ;
			break;
		case "jp.pritazo.fenbeno.coin0004" :
		case "I397470000011" :
			id = PurchaseID.JEWEL_0004 ;
			break;
		case "jp.pritazo.fenbeno.coin0005" :
		case "I397470000012" :
			id = PurchaseID.JEWEL_0005 ;
			break;
		case "jp.pritazo.fenbeno.coin0006" :
		case "I397470000013" :
			id = PurchaseID.JEWEL_0006 ;
			break;
		case "jp.pritazo.fenbeno.coin0007" :
		case "I397470000014" :
			id = PurchaseID.JEWEL_0007 ;
			break;
		default :
			id = PurchaseID.JEWEL_9999 ;
			break;
		}
		return id ;
	}
	public bool SetTrackPurchase( string productId , string priceValue , string currency , string campaignId = null )
	{
		// The price string is parsed with NumberStyles.Currency under the current culture. Parsing
		// happens before IsSendEvent is checked, so a string that cannot be parsed throws even
		// when sending is off.
		PurchaseID id = GetPurchaseId( productId ) ;
		return SetTrackPurchase( 
			id , 
			double.Parse( priceValue , System.Globalization.NumberStyles.Currency ) , 
			currency , 
			campaignId
		);
	}

	public bool SetTrackPurchase( PurchaseID purchaseId , double priceValue , string currency , string campaignId = null )
	{
		if( IsSendEvent( ) == false )
		{
			return false ;
		}

        // The same product name and price go to Tapjoy and then to Partytrack, which always gets a
        // quantity of 1.
        m_TapjoyWrapper.TrackPurchase( m_PurchaseName [ (int)purchaseId ] , currency , priceValue , campaignId ) ;
		DebugCommon.Log( "C#: SetTrackPurchase:" + m_PurchaseName [ (int)purchaseId ] + " " + priceValue ) ;

		//--------------------------------
		// Partytrackのメソッドを呼んで購入成功通知を送る
		Partytrack.sendPayment( m_PurchaseName [ (int)purchaseId ] , ( int )1 , currency , priceValue );
		//--------------------------------
		return true ;
	}

	//-----------------------------------------
	// 広告
	// コンテンツが入っているかチェック
	public bool IsContentAvailable( Placement placementNo )
	{
		// A null slot counts as no content. The SDK is queried twice, once for the log and once
		// for the result.
		if( m_TJPlacement [ (int)placementNo ] == null )
		{
			return false ;
		}
		DebugCommon.Log( "C#: IsContentAvailable Check:" + m_TJPlacement [ (int)placementNo ].IsContentAvailable( ) ) ;

		return m_TJPlacement [ (int)placementNo ].IsContentAvailable( ) ;
	}
	// コンテンツが準備できているかチェック
	public bool IsContentReady( Placement placementNo )
	{
		// Content counts as ready only when it is both available and ready.
		if( m_TJPlacement [ (int)placementNo ] == null )
		{
			return false ;
		}

		if( m_TJPlacement [ (int)placementNo ].IsContentAvailable( ) == false )
		{
			return false ;
		}

		return m_TJPlacement [ (int)placementNo ].IsContentReady( ) ;
	}

	//-------------------------------------------
	// 広告配置
	public bool SetPlacement( Placement placementNo )
	{
		// Shows the placement only when its content is available and ready. m_NowPlacement is set
		// before ShowContent so the callbacks raised by showing see the right placement. Unlike
		// SetDirectPlay, it leaves m_VideoStatus unchanged.
		if( m_TJPlacement [ (int)placementNo ] == null )
		{
			return false ;
		}

		int placementId = (int)placementNo ;
		if( m_TJPlacement [ placementId ].IsContentAvailable( ) == true &&
			m_TJPlacement [ placementId ].IsContentReady( ) == true )
		{
			m_NowPlacement = placementNo ;
			m_TJPlacement [ placementId ].ShowContent( ) ;

			return true ;
		}
		return false ;
	}
	//-----------------------------------------
	// 直広告
	public bool IsDirectPlay( Placement placementNo )
	{
		// Only the video placements, GAME_FAILED_RETRY and GAME_HOME_TICKET, qualify. This checks
		// availability only; SetDirectPlay also requires readiness.
		if( m_TJPlacement [ (int)placementNo ] == null )
		{
			return false ;
		}
		if( (int)placementNo < (int)Placement.VIDEO_START )
		{
			return false ;
		}
		DebugCommon.Log( "C#: IsDirectPlay Check:" + m_TJPlacement [ (int)placementNo ].IsContentAvailable( ) ) ;

		return m_TJPlacement [ (int)placementNo ].IsContentAvailable( ) ;
	}
	public bool SetDirectPlay( Placement placementNo )
	{
		if( m_TJPlacement [ (int)placementNo ] == null )
		{
			return false ;
		}
		if( (int)placementNo < (int)Placement.VIDEO_START )
		{
			return false ;
		}

		int placementId = (int)placementNo ;
		if( m_TJPlacement [ placementId ].IsContentAvailable( ) == true &&
			m_TJPlacement [ placementId ].IsContentReady( ) == true )
		{
			// The status is reset to VIDEO_NONE before ShowContent, so a VIDEO_COMPLETE left from
			// an earlier video is not read as this video's result. The callbacks then move it to
			// start, error or complete.
			m_NowPlacement = placementNo ;
			m_VideoStatus = PlacementStatus.VIDEO_NONE ;
			m_TJPlacement [ placementId ].ShowContent( ) ;

			return true ;
		}
		return false ;
	}
}
