/*
 * Holds the game's session state in one lazily created shared instance: the selected world, area,
 * stage, item, avatar and menu, tutorial and purchase IDs, many on/off flags, and counters that
 * decide when ad and one-point screens may open. Most members are plain get/set/reset pairs over
 * private fields, and Clear drops the instance so that the next Doc access starts again from the
 * field defaults. MenuDataSetup passes an NWUserDataHome response to the MenuDataManager data
 * classes and seeds the ad and one-point counters, which IsAdOpen, IsOnePointOpen and their
 * _Dec/_Reset methods then count down. Fixed tables and string formats turn world, item, ball,
 * collection and avatar IDs into asset-bundle IDs, sprite names and icon sizes.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class GHData
{
	//年齢区分
	public enum Age : int
	{
		_16 = 0,
		_16_19 = 1,
		_20 = 2,
	};

	//プレゼント種別
	public enum PresentType : int
	{
		ADMIN = 0,
		GOLD = 1,
		BALL = 2,
		ITEM = 3,
		TICKET = 4,
		COIN = 5,
		AVATAR = 6,
		COUPON = 7,
	};

	/// <summary>
	/// The single shared instance; it stays null until Doc is first read and goes back to null in
	/// Clear.
	/// </summary>
	private static GHData	gDoc = null;
	private Age	m_Age = Age._16;
	/// <summary>
	/// Monthly spending caps in yen, compared with a strict greater-than by IsAgeMaxOver, so a
	/// total of exactly 5000 or 20000 still passes.
	/// </summary>
	private readonly int Age16_Max = 5000;
	private readonly int Age1619_Max = 20000;
	private	int	m_GoldConvertUseJewel = 1;
	private int	m_MenuIndex = -1;
	private bool m_GoldVisible = true;

	/// <summary>
	/// Lazy accessor: the first read builds a GHData with all field defaults, and later reads
	/// return that same object until Clear is called.
	/// </summary>
	public static GHData Doc
	{
		get
		{
			if( gDoc == null )
			{ gDoc = new GHData(); }
			return gDoc;
		}
	}
	/// <summary>
	/// Discards all stored state at once; every field comes back to its initializer value on the
	/// next Doc access.
	/// </summary>
	public static void Clear()	{ gDoc = null; }

	public void	AgeSet( Age _age )	{ m_Age = _age; }
	public	Age	AgeSelect()	{ return(m_Age); }
	public	bool	IsAgeMaxOver( int pricevalueJPY ){
		// Adds the planned price to the amount MenuDataUser reports as already purchased this
		// month. Example: a 1000 yen purchase with 4500 already spent gives 5500, which exceeds
		// the 5000 cap for Age._16, so the method returns true.
		int val =pricevalueJPY + SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().PurchasedMonthly();
		// Only the two younger brackets have a cap; Age._20 falls through to false for any amount.
		if (m_Age == Age._16) {
			return IsAge16_MaxOver (val);
		}else if( m_Age == Age._16_19) {
			return IsAge1619_MaxOver(val);
		}else{
			return false;
		}
	}
	private bool IsAge16_MaxOver(int val){
		if (val > Age16_Max) {
			return true;
		}
		return false;
	}
	private bool IsAge1619_MaxOver(int val){
		if (val > Age1619_Max) {
			return true;
		}
		return false;
	}

	public	int	GoldConvertUseJewel()	{ return(m_GoldConvertUseJewel); }
	public	void	GoldConvertUseJewelSet( int useJewel ){ m_GoldConvertUseJewel = useJewel; }

	//マニュアル進行フラグ
	private GameArrow.ArrowType	m_ArrowType = GameArrow.ArrowType.NONE;

	//ゲームのチュートリアル
	private int	m_TutoStateNo = 0;					// 現在のチュートリアルのステート


	//World情報
	private string	m_WorldID = "W_01";					//現在のワールドID

	//MenuData一括実装
	public void	MenuDataSetup( NWUserDataHome nw )
	{
		// Hands the same response to each menu data class in turn, before the ad and one-point
		// counters below are seeded from it.
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().SetData( nw );
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataWorld>().SetData( nw );
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataZone>().SetData( nw );
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataArea>().SetData( nw );
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataItem>().SetData( nw );
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataClctItem>().SetData( nw );
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataSeishunBall>().SetData( nw );
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataTelop>().SetData( nw );
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataAvatar>().SetData( nw );
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataChallenge>().SetData( nw );

		//広告
		if( DefaultOpenNumber_Ad == 0 )
		{
			// Seeded only while the default is still 0, so later calls keep the first non-zero
			// value. If the response parses to 0, the next call tries again.
			DefaultOpenNumber_Ad = StringConvert.GetInt( nw.GetRespons.ad_denom, 0 );
			// The first ad interval is half the denominator, e.g. ad_denom 10 gives 5 plays before
			// the first ad. AdOpen_Reset later restores the full value, not the half.
			m_OpenNumber_Ad = DefaultOpenNumber_Ad >> 1;
		}
		if( DefaultMaxNumber_Ad == 0 )
		{
			DefaultMaxNumber_Ad = StringConvert.GetInt( nw.GetRespons.ad_max, 0 );
			// A negative ad_max is replaced by int.MaxValue, so AdMax_Dec can in practice never
			// bring the remaining count to 0.
			if( DefaultMaxNumber_Ad < 0 )	{ DefaultMaxNumber_Ad = int.MaxValue; }
			m_MaxNumber_Ad = DefaultMaxNumber_Ad;
		}
		// Same seed-once rule as the ad counters; the one-point counter starts at the full
		// denominator without halving.
		if( DefaultOpenNumber_OP == 0 ){
			DefaultOpenNumber_OP = StringConvert.GetInt( nw.GetRespons.onepoint_denom, 0 );
			m_OpenNumber_OP = DefaultOpenNumber_OP;
		}
	}

	/// <summary>
	/// サブメニュー選択状態保持用
	/// </summary>
	public int	MenuSelect( )
	{
		// -1 is the "nothing selected" marker set by MenuReset; it is logged, but it is still
		// returned to the caller.
		if( m_MenuIndex < 0 ) { DebugCommon.Log( "MenuSelect MenuIndex is none." ); }
		return( m_MenuIndex );
	}

	public void	MenuSet( )
	{
		// Copies the index that MenuManager reports at this moment; later changes in MenuManager
		// are not reflected until MenuSet is called again.
		m_MenuIndex = SingletonMonoBehaviour<MenuManager>.Instance.IsMenuIndex();
	}
	public void	MenuSet_Point( int i )
	{
		m_MenuIndex = i;
	}
	public	void	MenuReset( )
	{
		m_MenuIndex = -1;
	}

	//ゴールド表示フラグ
	public bool	IsGoldVisible(){ return m_GoldVisible; }
	public void	GoldVisibleSet( bool vis ){ m_GoldVisible = vis; }

	/// <summary>
	/// type selects the atlas bundle when true and the texture bundle when false.
	/// </summary>
	public AssetBundleManager.ID GetABID(string worldID, bool type)
	{
		// The world number is read from the ID with the "W_" prefix, e.g. "W_01" is expected to
		// give 1.
		int	worldSym = StringConvert.GetSym2Int(worldID, "W_", 0);

		switch(worldSym)
		{
		case 1:
			if(type)	{ return(AssetBundleManager.ID.ATLAS_MENU_WORLD01); }
			else		{ return(AssetBundleManager.ID.TEXTURE_MENU_WORLD01);  }
		}
		// Any world number other than 1, including a failed parse, also resolves to the WORLD01
		// bundles, so the result depends only on type.
		if(type)	{ return(AssetBundleManager.ID.ATLAS_MENU_WORLD01); }
		else		{ return(AssetBundleManager.ID.TEXTURE_MENU_WORLD01);  }
	}

	/// <summary>
	/// マニュアル進行情報 TYPE
	/// </summary>
	public	GameArrow.ArrowType	ArrowTypeSelect()	{ return(m_ArrowType); }
	public	void	ArrowTypeSet( GameArrow.ArrowType type )	{ m_ArrowType = type; }
	public	void	ArrowTypeReset()	{ m_ArrowType = GameArrow.ArrowType.NONE; }

	/// <summary>
	/// ゲーム用チュートリアル状態の保存
	/// </summary>
	public	 int	GetTutoState()	{ return(m_TutoStateNo); }
	public	void	TutoStateSet( int no ){ m_TutoStateNo = no; }

	// チュートリアルでの所持限界数になるアイテムのID.
	private readonly string		m_TutoItemID = "I_11";
	public	string	TutoItemID()	{ return(m_TutoItemID); }

	//ワールドから派生するエリアルールスプライト
	public class AreaRole
	{
		/// <summary>
		/// Pairs an area-rule ID with the sprite name used to show it.
		/// </summary>
		public string	RoleID = null;
		public string	SpriteName = null;

		public	AreaRole( string _id, string _spname ){ RoleID = _id; SpriteName = _spname; }
	}
	/// <summary>
	/// Lookup table for FindAreaRole; IDs that are not in it produce an empty AreaRole.
	/// </summary>
	private readonly AreaRole[] RLData = new AreaRole[]
	{
		new AreaRole( "RL_0002", "AreaRule_Turn" ),
		new AreaRole( "RL_0003", "AreaRule_Heart" ),
	};
	//エリアルールIDからスプライト名を取得する
	public AreaRole FindAreaRole( string _id )
	{
		// Linear search with an ordinal string compare against each RoleID.
		foreach( AreaRole rl_rec in RLData )
		{
			if( !rl_rec.RoleID.Equals( _id ) )
			{ continue; }

			return( rl_rec );
		}
		// Never returns null: a miss gives a fresh AreaRole whose ID and sprite name are both
		// empty, so callers should test SpriteName for emptiness.
		return( new AreaRole( string.Empty, string.Empty ) );
	}
	//ワールドIDの設定/取得/初期化
	public	string	WorldSelect()		{ return( m_WorldID ); }
	public	void	WorldSet( string id ){ m_WorldID = id; }
	public	void	WorldReset(){ m_WorldID = "W_01"; }

	//エリア情報
	private string	m_CheckAreaID = string.Empty;		//エリアチェック用IDを保存する
	private string	m_AreaID = string.Empty;			//現在のエリアID

	//エリアチェック用IDを取得
	public string	CheckAreaSelect()	{ return( m_CheckAreaID ); }
	public void	CheckAreaSet(string id){ m_CheckAreaID = id; }
	public void	CheckAreaReset(){ m_CheckAreaID = string.Empty; }

	//エリアIDの設定/取得/初期化
	public	string	AreaSelect()		{ return( m_AreaID ); }
	public	void	AreaSet( string id ){ m_AreaID = id; }
	public	void	AreaReset(){ m_AreaID = string.Empty; }

	//イベント判定フラグ
	private bool m_IsEvent = false;

	//イベント判定フラグ取得/設定/解除
	public bool	IsEvent(){ return m_IsEvent; }
	public void	IsEventSet(){ m_IsEvent = true; }
	public void	IsEventReset(){ m_IsEvent = false; }

	//イベント判定フラグ取得/設定/解除
	private int m_IsEventType = 0;
	public int	IsEventType(){ return m_IsEventType; }
	public void	IsEventTypeSet(int type){ m_IsEventType = type; }
	public void	IsEventTypeReset(){ m_IsEventType = 0; }

	//エリアレベル
	private int	m_AreaLevel = 0;					//現在の挑戦中のエリアのレベルを保存する

	//エリアレベルの取得/設定/初期化
	public int	AreaLevelSelect()	{ return( m_AreaLevel );	 }
	public void	AreaLevelSet( int lv ){ m_AreaLevel = lv; }
	public void	AreaLevelReset()	{ m_AreaLevel = 0; }

	//報酬獲得数
	private int	m_RewardCnt = 0;	//現在の挑戦中のエリアのアイテムを消した数を保存する

	//アイテムを消した数を取得/設定
	public int	RewardCountGet()	{ return( m_RewardCnt ); }
	public void	RewardCountSet( int cnt ){ m_RewardCnt = cnt;}

	//ステージ情報
	private string	m_StageID = string.Empty;			//現在のステージID

	//ステージIDの取得/設定
	public	string	StageSelect()		{ return( m_StageID ); }
	public	int	StageSelect_Int()
	{
		// An empty stage ID counts as stage 1. Otherwise everything up to and including the last
		// "_" is removed and the rest is parsed, e.g. "ST_02_15" gives "15", i.e. 15. With no "_",
		// LastIndexOf returns -1, nothing is removed and the whole ID is parsed.
		if(m_StageID.Equals(string.Empty))	{ return(1); }
		else			{ return( StringConvert.GetInt( m_StageID.Remove( 0, m_StageID.LastIndexOf( "_" ) + 1 ), 0 ) ); }
	}
	public	void	StageSet( string id ){ m_StageID = id; }
	public	void	StageReset(){ m_StageID = string.Empty; }

	//フレンドリスト起動方法
	public enum FriendListType : int
	{
		Ticket,
		CollectionOnedari,
		CollectionPresent,
	};

	//チケット情報
	private int m_FriendType = 0;

	//チケット使用判定
	public int	FriendTypeSelect()	{ return m_FriendType; }
	/// <summary>
	/// Kept as a plain int that is separate from m_FriendListType; resetting one does not reset the
	/// other.
	/// </summary>
	public void	FriendTypeSet(int type){ m_FriendType = type; }
	public void	FriendTypeReset(){ m_FriendType = 0; }

	
	//リトライ確認
	private bool m_IsRestart = false;

	//リトライ確認
	public bool IsRestartSelect(){ return m_IsRestart; }
	public void RestartSelectStart(){ m_IsRestart = true; }
	public void RestartSelectEnd(){ m_IsRestart = false; }

	//クリア報酬獲得数
	private int	m_ClearReward = 0;	//ゲームクリア時の報酬を保存する
	private bool m_ClearRewardAccept = false;

	//ゲームクリア時の報酬を獲得数を取得/設定
	public	void	ClearRewardSet( int id ){ m_ClearReward = id; }
	public	int	ClearRewardGet()	{ return( m_ClearReward ); }

	//ゲームクリア時の報酬の獲得/確認
	public	void	ClearRewardAcceptSet( bool flag ){ m_ClearRewardAccept = flag;}
	public	bool	IsClearRewardAccept(){ return m_ClearRewardAccept ; }

	//カプセル数
	private	bool	m_IsCapsuleSelect = false;			// カプセルの購入表示を開始するかどうかのフラグ
	private int		m_CouponCount = 0;
	private int	m_CouponMax = 3;
	private bool	m_IsCouponEvent = false;

	/// <summary>
	/// Created on the first CapsuleRewardSet, so it stays null until a reward has been added.
	/// </summary>
	private List<NWGameRewardChoice.Result_info_record>	m_CouponRewardList = null;

	public	bool	IsCapsuleSelect(){ return(m_IsCapsuleSelect); }
	public	void	CapsuleSelectStart(){ m_IsCapsuleSelect = true; }
	public	void	CapsuleSelectEnd(){ m_IsCapsuleSelect = false; }
	public	bool	IsCouponEvent {get{ return m_IsCouponEvent; } set{ m_IsCouponEvent = value; }}

	/// <summary>
	/// The Capsule count and max accessors read and write the m_Coupon fields; the max starts at 3.
	/// </summary>
	public	int	CapsuleCountGet(){ return(m_CouponCount); }
	public	void	CapsuleCountSet(int num){ m_CouponCount = num; }
	public	int	CapsuleMaxGet(){ return(m_CouponMax); }
	public	void	CapsuleMaxSet(int num){ m_CouponMax = num; }

	public	bool	IsCapsuleReward(){
		// False both when no reward was ever added and when the list was cleared.
		return ( m_CouponRewardList == null )? false: ( m_CouponRewardList.Count > 0 );
	}
	public	void	CapsuleRewardSet(NWGameRewardChoice.Result_info_record rec)
	{
		if( m_CouponRewardList == null )
		{ m_CouponRewardList = new List<NWGameRewardChoice.Result_info_record>(); }
		// Rewards are appended in call order, and duplicates are kept.
		m_CouponRewardList.Add(rec);
	}
	public	List<NWGameRewardChoice.Result_info_record>	CapsuleRewardGet()
	{
		if( m_CouponRewardList == null )
		{ return null; }

		// Returns the stored list itself, not a copy, so the caller's changes alter the kept
		// rewards; the result is null before the first add.
		return m_CouponRewardList;
	}
	public	void	CapsuleRewardClear()
	{
		if( m_CouponRewardList == null )
		{ return; }

		// Empties the list but keeps the object, so CapsuleRewardGet returns an empty list rather
		// than null after this.
		m_CouponRewardList.Clear();
	}

	//液晶AD報酬獲得
	private	bool	m_IsCommonReward = false;			// コモンカプセルの獲得表示を開始するかどうかのフラグ
	/// <summary>
	/// Value type: array elements hold copies, and GetCommonReward hands back a copy, so editing
	/// the returned value does not change the stored one.
	/// </summary>
	public	struct Reward
	{
		public	int	m_ItemType;
		public	int	m_ItemID;
		public	int	m_ItemNum;
	};

	/// <summary>
	/// Stays null until InitCommonReward runs; LengthCommonReward, SetCommonReward and
	/// GetCommonReward all need it allocated first.
	/// </summary>
	private Reward[]	m_CommonReward = null;		// コモンカプセルの塊

	public	bool	IsCommonReward { get{ return m_IsCommonReward; } set{ m_IsCommonReward = value; } }
	public	int	LengthCommonReward { get{ return m_CommonReward.Length; } }	// コモンの数
	public	void	InitCommonReward( int num )
	{
		// Replaces any earlier array, so all entries come back to zeroed Reward values.
		m_CommonReward = new Reward[num];
	}
	public	void	SetCommonReward( int index, Reward reward )
	{
		// Indexes past the end are silently ignored; the index must still be non-negative.
		if( index >= m_CommonReward.Length )
		{ return; }
		m_CommonReward[index].m_ItemType	= reward.m_ItemType;
		m_CommonReward[index].m_ItemID		= reward.m_ItemID;
		m_CommonReward[index].m_ItemNum		= reward.m_ItemNum;
	}
	/// <summary>
	/// Unlike SetCommonReward there is no bounds guard, so the index must lie within 0 to
	/// LengthCommonReward - 1.
	/// </summary>
	public	Reward GetCommonReward( int index ){ return(m_CommonReward[index]); }

	///  ゾーンIDを保持する用
	private int	m_ZoneID = 0;

	public	int	ZoneSelect()	{ return( m_ZoneID ); }
	public	void	ZoneSet( int id ){ m_ZoneID = id; }
	public	void	ZoneReset(){ m_ZoneID = 0; }


	// 次になったときに値変更演出を出力する
	private bool	m_PointChangePlay = false;
	public bool	IsPointChange()	{ return m_PointChangePlay; }
	public void	PointChangePlay()	{ m_PointChangePlay = true; }
	public void	PointChangeEnd()	{ m_PointChangePlay = false; }

	//購入限界価格
	private readonly int	m_SCoin_BuyLimit = 999000;

	//X見購入するID
	private string	m_SCoinBuyID = string.Empty;

	//X見の購入限界を取る
	public int SCoinBuyLimit()	{ return m_SCoin_BuyLimit; }

	//X見の購入IDを取得/設定/初期化
	public	string	SCoinBuySelect()	{ return( m_SCoinBuyID ); }
	public	void	SCoinBuySet( string id ){ m_SCoinBuyID = id; }
	public	void	SCoinBuyReset(){ m_SCoinBuyID = string.Empty; }

	// 商品情報
	private List<mngShopEvent.Product> m_Product = new List<mngShopEvent.Product>();
	public	void	ProductUpdate( mngShopEvent.Product[] product )
	{
		if( m_Product == null )
		{ m_Product = new List<mngShopEvent.Product>(); }

		// The list is rebuilt from scratch on every update, so products from an earlier call do
		// not remain.
		m_Product.Clear();

		for( int i=0; i<product.Length; i++ )
		{
			// Only products flagged valid are kept, in their original order; ProductFindSeq counts
			// positions in this filtered list, not in the array that was passed in.
			if( !product[i].valid )
			{ continue; }
			m_Product.Add( product[i] );
		}
	}
	/// <summary>
	/// Returns the live list; adding or removing through it changes what ProductFind and
	/// ProductFindSeq see.
	/// </summary>
	public	List<mngShopEvent.Product> ProductFindAll()
	{
		return( m_Product );
	}
	/// <summary>
	/// The first product whose id matches wins; a miss is logged and returns null.
	/// </summary>
	public	mngShopEvent.Product ProductFind( string id )
	{
		foreach( mngShopEvent.Product rec in m_Product )
		{
			if( !rec.id.Equals( id ) )
			{ continue; }
			return( rec );
		}
		DebugCommon.Log( "Product Find Error. ID none. ID:"+id );
		return null;
	}
	public	mngShopEvent.Product ProductFindSeq( int seq )
	{
		// Rejects negative and too-large positions with a log entry and null instead of an
		// exception.
		if( seq >= m_Product.Count || seq < 0 )
		{
			DebugCommon.Log( "Product FindSeq Error. Index Error. seq:"+seq );
			return null;
		}
		return( m_Product[seq] );
	}

	//宝石を購入するかどうかの判定
	private bool m_IsBuy = false;

	//宝石を購入したい
	public bool	IsJewelBuy(){ return m_IsBuy; }
	public void	JewelBuyStart(){ m_IsBuy = true; }
	public void	JewelBuyEnd(){ m_IsBuy = false; }

	//１回無料のチケット使用可能かどうかの判定。ホーム画面のみで使用する
	private bool m_IsTicketMovie_Home = true;

	//チケットが使用可能
	public bool	IsTicketMovie_Home(){ return m_IsTicketMovie_Home; }
	/// <summary>
	/// No method sets this back to true; after it is turned off it stays off until Clear builds a
	/// new instance.
	/// </summary>
	public void	TicketMovie_HomeOff(){ m_IsTicketMovie_Home = false; }



	//コレクションシリーズID情報
	private string	m_CollectionSeriesID = string.Empty;

	//コレクションシリーズIDの取得/設定/初期化
	public	string	CollectionSeriesSelect()	{ return( m_CollectionSeriesID ); }
	public	void	CollectionSeriesSet( string id ){ m_CollectionSeriesID = id; }

	//コレクションアイテムID情報
	private string	m_CollectionItemID = string.Empty;

	//コレクションアイテムIDの取得/設定/初期化
	public	string	CollectionItemSelect()	{ return( m_CollectionItemID ); }
	public	void	CollectionItemSet( string id ){ m_CollectionItemID = id; }

	//コレクションのアイテムIDをスプライト名から取得
	public int CollectionID(string sprName)
	{
		// Reads the number back from a sprite name built by CollectionSpriteName, with the same
		// "128_" prefix.
		return StringConvert.GetSym2Int(sprName, "128_", 0);
	}

	//コレクションのスプライト名をアイテムのIDから取得(コレクションの外側全域に使用)
	public string CollectionSpriteName(int itemID)
	{
		// Zero-pads to four digits, e.g. item 12 gives "128_0012" and item 921 gives "128_0921".
		return "128_" + string.Format("{0:0000}", itemID);
	}



	//メッセージID
	private string	m_MessageID = string.Empty;

	//メッセージIDの取得/設定
	public	string	MessageSelect()	{ return( m_MessageID ); }
	public	void	MessageSet( string id ){ m_MessageID = id; }



	//進化素材レベルアップ演出中判定フラグ
	private bool	m_IsSSEXLevelUp = false;

	//進化素材レベルアップ演出中判定フラグ演出中/演出中でない
	public bool	IsSSEXLevelUp()	{ return m_IsSSEXLevelUp; }
	public void	SSEXLevelUpPlay()	{ m_IsSSEXLevelUp = true; }
	public void	SSEXLevelUpEnd()	{ m_IsSSEXLevelUp = false; }



	//アイテムのID情報
	private string	m_ItemID = string.Empty;

	//アイテムのIDの取得/設定/初期化
	public	string	ItemSelect()				{ return( m_ItemID ); }
	public	void	ItemSet( string id )		{ m_ItemID = id; }
	public	void	ItemReset()					{ m_ItemID = string.Empty; }

	//アイテム強化演出中判定フラグ
	private bool	m_ItemPowerUp = false;

	//アイテム強化演出中判定フラグ演出中/演出中でない
	public bool	IsItemPowerUp()			{ return m_ItemPowerUp; }
	public void	ItemPowerUpPlay()		{ m_ItemPowerUp = true; }
	public void	ItemPowerUpEnd()		{ m_ItemPowerUp = false; }
	
	//アイテムの購入or強化判定
	private PltItem.BtnType m_ItemType = PltItem.BtnType.Buy;

	//アイテムのボタンタイプ
	public PltItem.BtnType	ItemTypeSelect()						{ return( m_ItemType ); }
	public void				ItemTypeSet( PltItem.BtnType type )		{ m_ItemType = type; }

	//アイテムのスプライト名をアイテムのIDから取得(アイテムの外側全域に使用 3桁IIDに対応すること)
	public string ItemSpriteName(string id="", int IID=0)
	{
		// An empty string together with IID 0 means no item, and gives an empty sprite name.
		if(id.Equals(string.Empty) && (0==IID)){ return string.Empty; }
		int iid=0;
			
		// stringからint
		if(false==id.Equals(string.Empty))	{ iid = StringConvert.GetSym2Int(id, "I_", 0); }
		// A non-zero IID overrides the number parsed from id, so ItemSpriteName("I_03", 7) uses 7.
		if(0!=IID)							{ iid = IID; }
		// The number is cast straight to GameDef.ItemType, and the large atlas size is always
		// requested.
		return( GameDefData.GetItemAtlusName( (GameDef.ItemType ) iid, GameDef.ItemAtlusSize.L ) );
	}



	/// <summary>
	///  アイコンデータ
	/// </summary>
	public enum IconType : int
	{
		/// <summary>
		/// These values double as indexes into m_IconData, so the order of the two must stay the
		/// same.
		/// </summary>
		GOLD = 0,	//ゴールド
		BALL = 1,	//彼氏
		ITEM = 2,	//アイテム
		TICKET = 3,	//チケット
		JEWEL = 4,	//宝石
		COLLECTION = 5,	//コレクション
		AVATAR  = 6,	//アバター
		COUPON  = 7,
	};
	// アイコンサイズ(オーダー指定)
	public enum IconSize : int
	{
		/// <summary>
		/// Slot order for IconData.Size, not ascending by pixel size; NUM gives the slot count.
		/// </summary>
		Size_46  = 0,	//(46×46)サイズのアイコン情報。
		Size_60  = 1,	//(60×60)サイズのアイコン情報。
		Size_64  = 2,	//(64×64)サイズのアイコン情報。
		Size_96  = 3,	//(96×96)サイズのアイコン情報。
		Size_100 = 4,	//(100×100)サイズのアイコン情報。
		Size_128 = 5,	//(128×128)サイズのアイコン情報。
		Size_186 = 6,	//(186×186)サイズのアイコン情報。
		Size_80=7,		// (80×80)サイズのアイコン情報。
		Size_52=8,		// (52×52)サイズのアイコン情報。
		NUM,
	};
	//アイテム毎のアイコン情報持ち
	public class IconData
	{
		public	int		AtlasNo;
		public	string	ViewName;
		public	string	SpriteName;
		public	Vector2[] Size;

		/// <summary>
		/// _type picks one of four fixed size layouts: 0 square, 1 wide, 2 slightly wide, 3
		/// enlarged square. Any other value leaves every slot at a zero Vector2.
		/// </summary>
		public	IconData( int _no, string _name, int _type )
		{
			AtlasNo = _no;
			ViewName = string.Empty;
			SpriteName = _name;
			Size = new Vector2[(int)IconSize.NUM];

			switch( _type ){
			case 0:
				Size[(int)IconSize.Size_46]=new Vector2(46f, 46f);
				Size[(int)IconSize.Size_60]=new Vector2(60f, 60f);
				Size[(int)IconSize.Size_64]=new Vector2(64f, 64f);
				Size[(int)IconSize.Size_96]=new Vector2(96f,96f);
				Size[(int)IconSize.Size_100]=new Vector2(100f, 100f);
				Size[(int)IconSize.Size_128]=new Vector2(128f, 128f);
				// The slot is chosen by IconSize but may hold a different size than its name: in
				// layout 0 the Size_186 slot holds 150×150.
				Size[(int)IconSize.Size_186]=new Vector2(150f, 150f);
				Size[(int)IconSize.Size_80]=new Vector2(80f, 80f);
				Size[(int)IconSize.Size_52]=new Vector2(52f, 52f);
				break;
			case 1:
				Size[(int)IconSize.Size_46]=new Vector2(64f, 38f);
				Size[(int)IconSize.Size_60]=new Vector2(64f, 38f);
				Size[(int)IconSize.Size_64]=new Vector2(64f, 38f);
				Size[(int)IconSize.Size_96]=new Vector2(96f,58f);
				Size[(int)IconSize.Size_100]=new Vector2(96f, 58f);
				Size[(int)IconSize.Size_128]=new Vector2(160f, 96f);
				Size[(int)IconSize.Size_186]=new Vector2(160f, 96f);
				Size[(int)IconSize.Size_80]=new Vector2(96f, 58f);
				Size[(int)IconSize.Size_52]=new Vector2(52f, 31f);
				break;
			case 2:
				Size[(int)IconSize.Size_46]=new Vector2(48f, 40f);
				Size[(int)IconSize.Size_60]=new Vector2(58f, 48f);
				Size[(int)IconSize.Size_64]=new Vector2(62f, 52f);
				Size[(int)IconSize.Size_96]=new Vector2(88f,73f);
				Size[(int)IconSize.Size_100]=new Vector2(88f, 73f);
				Size[(int)IconSize.Size_128]=new Vector2(100f, 83f);
				Size[(int)IconSize.Size_186]=new Vector2(144f, 120f);
				Size[(int)IconSize.Size_80]=new Vector2(75f, 62f);
				Size[(int)IconSize.Size_52]=new Vector2(52f, 43f);
				break;
			case 3:
				Size[(int)IconSize.Size_46]=new Vector2(64f, 64f);
				Size[(int)IconSize.Size_60]=new Vector2(84f, 84f);
				Size[(int)IconSize.Size_64]=new Vector2(90f, 90f);
				Size[(int)IconSize.Size_96]=new Vector2(136f,136f);
				Size[(int)IconSize.Size_100]=new Vector2(140f, 140f);
				Size[(int)IconSize.Size_128]=new Vector2(180f, 180f);
				Size[(int)IconSize.Size_186]=new Vector2(260f, 260f);
				Size[(int)IconSize.Size_80]=new Vector2(112f, 112f);
				Size[(int)IconSize.Size_52]=new Vector2(74f, 74f);
				break;
			}
		}
	}
	/// <summary>
	/// One entry per IconType, indexed by its value: the BALL, ITEM and COLLECTION sprite names are
	/// empty here because GetIconData fills them in per item.
	/// </summary>
	private readonly IconData[] m_IconData = new IconData[]
	{
		new IconData( 0, "gold_coin",		0 ),
		new IconData( 0, string.Empty,		0 ),			//彼氏
		new IconData( 1, string.Empty,		0 ),			//アイテム
		new IconData( 0, "Chicket",			1 ),			//チケット
		new IconData( 0, "Jewel",			2 ),			//宝石
		new IconData( 1, string.Empty,		0 ),			//コレクション
		new IconData( 0, "icon_buy",		0 ),			//アバター
		new IconData( 0, "ETAT_001",		3 ),
	};

	//コレクションのアイテムIDをもとに情報を取得
	public IconData GetIconData( IconType _type, string s_IID="", int ItemID=0 )
	{
		//インデックス未設定
		if((int)_type >= m_IconData.Length){
// Out-of-range types get the shared GOLD table entry itself, not a copy, so changing the result
// changes the table.
DebugCommon.LogWarning( "GHData : GetIconData - Index Over." );
			return( m_IconData[(int)IconType.GOLD] );
		}

		// In-range types get a new IconData filled from the table entry so that the name fields
		// can be changed per call.
		IconData HD = new IconData( 0, string.Empty, 0 );
		HD.AtlasNo = m_IconData[(int)_type].AtlasNo;
		HD.ViewName = m_IconData[(int)_type].ViewName;
		HD.SpriteName = m_IconData[(int)_type].SpriteName;
		// The Size array is shared with the table entry by reference, so editing HD.Size[i]
		// changes that entry for every later caller.
		HD.Size = m_IconData[(int)_type].Size;
		TsvRecSeishunBall	SSEXtr;
		TsvRecItem			Itemtsv;
		TsvRecCollectionItem CollectionItemtsv;
		TsvRecAvatarSet		Avatartsv;

		switch( _type ){
		case IconType.GOLD:
			HD.ViewName = "ゴールド";
			break;
		case IconType.BALL:
			// When only a number is given it is formatted into an ID, e.g. 3 becomes "SB_03".
			if( s_IID.Equals(string.Empty)&&ItemID!=0 )
			{s_IID=string.Format( "SB_{0:00}", ItemID );}
			SSEXtr = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblSeishunBall,TsvRecSeishunBall>(false).Find(s_IID);
			HD.ViewName = SSEXtr.Name;
			HD.SpriteName = BallSpriteName(s_IID);
			break;
		case IconType.ITEM:
			if( s_IID.Equals(string.Empty)&&ItemID!=0 )
			{s_IID=string.Format( "I_{0:00}", ItemID );}
			// ItemID 5 with an empty s_IID looks up "I_05"; ItemSpriteName then reads the number
			// back out of that ID.
			Itemtsv = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblItem,TsvRecItem>(false).Find(s_IID);
			HD.ViewName = Itemtsv.Name;
			HD.SpriteName = ItemSpriteName(s_IID);
			break;
		case IconType.TICKET:
			HD.ViewName = "プレゼント切符";
			break;
		case IconType.JEWEL:
			HD.ViewName = "宝石";
			break;
		case IconType.COLLECTION:
			// Either form completes the other: 7 becomes "CI_007", and "CI_007" is parsed back to
			// 7 for CollectionSpriteName.
			if( s_IID.Equals(string.Empty)&&ItemID!=0 )
			{s_IID=string.Format( "CI_{0:000}", ItemID );}
			if( !s_IID.Equals(string.Empty)&&ItemID==0 )
			{ItemID=StringConvert.GetSym2Int(s_IID, "CI_", 0);}
			CollectionItemtsv = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblCollectionItem,TsvRecCollectionItem>(false).Find(s_IID);
			HD.ViewName = CollectionItemtsv.Name;
			HD.SpriteName = CollectionSpriteName(ItemID);
			break;
		case IconType.AVATAR:
			// The ID is always rebuilt from ItemID here, and any s_IID passed in is ignored, e.g.
			// 5 becomes "AVT_S_005".
			s_IID=string.Format( "AVT_S_{0:000}", ItemID );
			Avatartsv = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblAvatarSet,TsvRecAvatarSet>(false).Find(s_IID);
			HD.ViewName = Avatartsv.Name;
			break;
		// Coupons keep the table's sprite "ETAT_001", layout-3 sizes and an empty view name.
		case IconType.COUPON:
			break;
		}
		return( HD );
	}

	/// <summary>
	/// 特殊アバター確認
	/// </summary>
	public class SPAvatar
	{
		public	int		AvatarSetID;
		public	string	spriteName;
		public	Vector2	spriteSize;

		public	SPAvatar( int _id, string _name, Vector2 _size ){
			AvatarSetID = _id;
			spriteName = _name;
			spriteSize = _size;
		}
	};
	/// <summary>
	/// Entry 0 is the fallback that CheckSpAvatar returns for unlisted IDs; all entries share the
	/// same 242×308 size.
	/// </summary>
	private readonly SPAvatar[] SPAData = new SPAvatar[]
	{
		new SPAvatar( 0,"icon_buy",new Vector2(242f,308f)),
		new SPAvatar(18,"EventGift01",new Vector2(242f,308f)),
		new SPAvatar(20,"EventGift02",new Vector2(242f,308f)),
		new SPAvatar(21,"EventGift03",new Vector2(242f,308f)),
		new SPAvatar(27,"EventGift04",new Vector2(242f,308f)),
	};

	//アバターのセットのID
	private string	m_AvatarSetID	= string.Empty;

	//アバターのセットIDの取得/設定/初期化
	public	string	AvatarSetIDSelect()					{ return( m_AvatarSetID ); }
	public	void	AvatarSetIDSet( string id )			{ m_AvatarSetID = id; }
	public	void	AvatarSetIDReset()					{ m_AvatarSetID = string.Empty; }

	//アイテムのID情報
	private string	m_AvatarID = string.Empty;

	//アバターのIDの取得/設定/初期化
	public	string	AvatarIDSelect()					{ return( m_AvatarID ); }
	public	void	AvatarIDSet( string id )			{ m_AvatarID = id; }
	public	void	AvatarIDReset()						{ m_AvatarID = string.Empty; }



	//アバターデータ
	public	readonly Vector2	m_IconAvatarSize = new Vector2(240f,240f);
	public	readonly Vector2	m_IconAvatarPos = new Vector2(15f,128f);
	public	SPAvatar	CheckSpAvatar( int _id ){
		for( int ci=0; ci < SPAData.Length; ci++ ){
			if( SPAData[ci].AvatarSetID == _id ){
				return( SPAData[ci] );
			}
		}
		// A miss returns the first entry, never null, e.g. set 20 gives "EventGift02" and set 19
		// gives "icon_buy".
		return( SPAData[0] );
	}
	public	string	AvatarSpriteName( AvatarDef.Affect af )
	{
		switch( af ){
		// The two names have the same form that CollectionSpriteName builds for items 921 and 920;
		// every other affect gives an empty string.
		case AvatarDef.Affect.AvatarAffect_002: return("128_0921");
		case AvatarDef.Affect.AvatarAffect_006: return("128_0920");
		case AvatarDef.Affect.AvatarAffect_017: return("128_0921");
		}
		return( string.Empty );
	}

	//青春の玉のスプライト名を取得(ホーム画面・百科事典用)
	public string BallSpriteName(string id="", int SBID=0)
	{
		if(id.Equals(string.Empty) && (0==SBID)){ return string.Empty; }
		int sbid=0;
			
		// stringからint
		if(false==id.Equals(string.Empty))	{ sbid = StringConvert.GetSym2Int(id, "SB_", 0); }
		// As in ItemSpriteName, a non-zero SBID overrides the number parsed from id.
		if(0!=SBID)							{ sbid = SBID; }
		// The ball number does not match the number in the sprite name, e.g. ball 3 maps to
		// "SeisyunBall_07_L" and ball 5 to "SeisyunBall_03_L". Numbers outside 1 to 9 give an
		// empty string.
		switch(sbid)
		{
		case 1: return("SeisyunBall_01_L");
		case 2: return("SeisyunBall_02_L");
		case 3: return("SeisyunBall_07_L");
		case 4: return("SeisyunBall_04_L");
		case 5: return("SeisyunBall_03_L");
		case 6: return("SeisyunBall_06_L");
		case 7: return("SeisyunBall_08_L");
		case 8: return("SeisyunBall_05_L");
		// Ball 9 is the only name without the "_L" suffix.
		case 9: return("SeisyunBall_09");
		default:
			break;
		}

		return string.Empty;
	}

	//チュートリアルでIIDが持たされる可能性があるかを確認
	private bool m_IsTutoList = false;

	//チュートリアルで持たされる可能性の確認
	public bool	IsTutoList()	{ return m_IsTutoList; }
	public void	TutoListSet()	{ m_IsTutoList = true; }
	public void	TutoListReset()	{ m_IsTutoList = false; }

	//チュートリアル用
	private List<string> m_TutoID = new List<string>();

	//青春の玉IIDの取得/設定
	public	List<string>	TutoSelect()						{ return( m_TutoID ); }
	/// <summary>
	/// IDs are appended without a duplicate check; TutoSelect returns this live list, and TutoReset
	/// empties it.
	/// </summary>
	public	void			TutoSet( string id )				{ m_TutoID.Add(id); }
	public	void			TutoReset()							{ m_TutoID.Clear(); }

	//入力コードID
	private string	m_CodeID = string.Empty;

	//入力コードIDの取得/設定
	public	string	CodeSelect()		{ return( m_CodeID ); }
	public	void	CodeSet( string id ){ m_CodeID = id; }


	//プレゼント一覧へ遊びに行ったか？ 時間スタンプきたら.
	private	bool	m_DailyPlay = false;

	// 遊びに行くぜフラグ
	public	bool	IsDaily(){ return(m_DailyPlay); }
	public	void	DailyPlay(){ m_DailyPlay = true; }
	public	void	DailyEnd(){ m_DailyPlay = false; }

	private	bool	m_LoginStamp = false;

	public	bool	IsLoginStamp(){ return(m_LoginStamp); }
	public	void	LoginStampPlay(){ m_LoginStamp = true; }
	public	void	LoginStampEnd(){ m_LoginStamp = false; }
	//ブラウザビューで開くURLのタイプを保持する
	private	WebViewScene.URL_KIND	m_UrlKind = new WebViewScene.URL_KIND();

	public	WebViewScene.URL_KIND UrlKindSelect(){ return(m_UrlKind); }
	public	void	UrlKindSet( WebViewScene.URL_KIND _kind ){ m_UrlKind = _kind; }

	//ブラウザビューで開くイベントURLを保持する
	private	string	m_EventUrl = string.Empty;

	public	string	EventUrlSelect(){ return(m_EventUrl); }
	public	void	EventUrlSet( string _url ){ m_EventUrl = _url; }

	/// <summary>
	/// An enum's default is its zero value, so this starts as FriendListType.Ticket.
	/// </summary>
	private	FriendListType	m_FriendListType = new FriendListType();
	public	FriendListType	IsFriendListType()	{ return(m_FriendListType); }
	public	void			FriendListTicket()	{ m_FriendListType=FriendListType.Ticket; }
	public	void			FriendListCollectionOnedari()	{ m_FriendListType=FriendListType.CollectionOnedari; }
	public	void			FriendListCollectionPresent()	{ m_FriendListType=FriendListType.CollectionPresent; }
	// 選んだ友だちのIDを記録する.
	private	string	m_FriendId = string.Empty;
	public	string	FriendSelect(){ return(m_FriendId); }
	public	void	FriendSet( string id ){ m_FriendId = id; }

	// チケットプレゼントが可能かどうか.
	private	bool	m_IsTicketPresent = true;
	/// <summary>
	/// Starts true, so ticket presents count as allowed until something sets this to false.
	/// </summary>
	public	void	TicketPresentSet( bool vis ){ m_IsTicketPresent = vis; }
	public	bool	IsTicketPresent()	{ return m_IsTicketPresent; }

	//広告用
	private	readonly int	m_Ad_TicketRecovery = 5;	//広告回復数
	private	readonly int	m_Ad_Retry = 3;				//広告リトライ回数

	//広告回復数
	public	int	AdTicketRecovery_Max()	{ return m_Ad_TicketRecovery; }

	//広告を見る=チケット回復する
	private	int	m_IsAdTicket = 0;
	public	int	IsAdTicket(){ return m_IsAdTicket; }
	/// <summary>
	/// Counts pending ad-ticket recoveries: each use adds one, and each reset removes one rather
	/// than clearing them all.
	/// </summary>
	public	void	IsAdTicketUse(){ m_IsAdTicket++; }
	/// <summary>
	/// Clamped at 0, e.g. two uses and three resets leave 0, not -1.
	/// </summary>
	public	void	IsAdTicketReset(){ m_IsAdTicket--; if( m_IsAdTicket < 0 ) { m_IsAdTicket = 0; }}

	//広告リトライ回数
	public int	AdRetry_Max()	{ return m_Ad_Retry; }

	//広告再生中判定
	private	bool	m_IsAdMovie = false;

	//広告再生中かどうか
	public	bool	IsAdMovie()	{ return m_IsAdMovie; }
	public	void	AdMovieStart()	{ m_IsAdMovie = true; }
	public	void	AdMovieEnd()	{ m_IsAdMovie = false; }

	//ワンポイント
	private WinOnePoint.PageType m_PgType = WinOnePoint.PageType.TUTORIAL_01;
	public	WinOnePoint.PageType OnePointSelect()	{ return m_PgType; }
	public	void	OnePointSet( WinOnePoint.PageType type )	{ m_PgType = type; }

	//ワンポイントを始められるかの判定
	private int	DefaultOpenNumber_OP = 0;
	private int	m_OpenNumber_OP = 0;

	//ワンポイントを始められる
	public bool	IsOnePointOpen(){ return m_OpenNumber_OP <= 0; }
	/// <summary>
	/// The one-point screen may open once this countdown reaches 0 or below, e.g. a cycle of 3
	/// needs three calls.
	/// </summary>
	public	void	OnePointOpen_Dec(){ m_OpenNumber_OP--; }
	public void	OnePointOpen_Reset()
	{
		if( DefaultOpenNumber_OP == 0 )
		{ 
			// Falls back to MenuDataUser's play cycle only while no denominator has been seeded by
			// MenuDataSetup.
			DefaultOpenNumber_OP = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().PlayCycle_OnePoint();
		}
		// Restarts the countdown at the full cycle after each showing.
		m_OpenNumber_OP = DefaultOpenNumber_OP;
	}

	//オプションを開いているか
	private bool m_IsOptionOpen = false;

	//オプション画面を開いている
	public bool	IsOptionOpen(){ return m_IsOptionOpen; }
	public void	OptionOpenSet(bool vis){ m_IsOptionOpen = vis; }



	//広告画面を開けるかの判定
	private int	DefaultOpenNumber_Ad = 0;
	/// <summary>
	/// DefaultMaxNumber_Ad is the total ad cap read once from the response; m_MaxNumber_Ad is what
	/// remains of it, and m_OpenNumber_Ad counts plays down to the next ad.
	/// </summary>
	private int	DefaultMaxNumber_Ad = 0;
	private int	m_OpenNumber_Ad = 0;
	private int	m_MaxNumber_Ad = 0;

	//広告画面を開ける
	public bool	IsAdOpen()
	{
		// A remaining cap of 0 blocks the ad screen whatever the countdown shows.
		if( m_MaxNumber_Ad == 0 ){ return(false); }
		// Open once the countdown has reached 0 or below.
		return( m_OpenNumber_Ad <= 0 );
	}
	public void	AdOpen_Dec(){ m_OpenNumber_Ad--; }
	public void	AdOpen_Reset()
	{
		// Uses MenuDataUser's play cycle only if MenuDataSetup never stored a non-zero
		// denominator.
		if( DefaultOpenNumber_Ad == 0 )
		{ 
			DefaultOpenNumber_Ad = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().PlayCycle_Ad();
		}
		// The reset uses the full default, so every interval after the first is twice the halved
		// first one.
		m_OpenNumber_Ad = DefaultOpenNumber_Ad;
	}
	/// <summary>
	/// Uses up one of the remaining ads; once it reaches 0, IsAdOpen returns false.
	/// </summary>
	public void	AdMax_Dec(){ m_MaxNumber_Ad--; }

	//シェア情報を保持しているか
	private bool m_IsShare = false;

	//シェア情報を保持している
	public bool	IsShare(){ return m_IsShare; }
	public void	SharePlay(){ m_IsShare = true; }
	public void	ShareEnd(){ m_IsShare = false; }
	
	//ゲームオーバー情報
	public	enum OverType : int
	{
		OptionGiveUp = 0,
		GameOver = 1,
		LobiCheck = 2,
		MissionRetry = 3,
	};

	/// <summary>
	/// Starts as OptionGiveUp, which OverTypeReset also restores.
	/// </summary>
	private OverType m_IsOverType = OverType.OptionGiveUp;

	//オプション画面でリトライしたかクがオバ画面でリトライをしたか
	public OverType IsOverType(){ return m_IsOverType; }
	/// <summary>
	/// The parameterless setter always selects GameOver; the other values each have their own
	/// method.
	/// </summary>
	public void			OverTypeSet(){ m_IsOverType=OverType.GameOver; }
	public void			OverTypeLobiCheck(){ m_IsOverType=OverType.LobiCheck; }
	public void			OverTypeReset(){ m_IsOverType=OverType.OptionGiveUp; }
	public void			OverTypeMissionRetry() { m_IsOverType = OverType.MissionRetry; }
}
