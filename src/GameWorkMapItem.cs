/*
 * Keeps the list of items placed on the game map, each with a type, a parameter, a state, a cell
 * and a hash. A new game fills the list by weighted random draws from the stage's map record,
 * using the map data's free locations. A retry or a resumed game rebuilds the list from save data,
 * which holds one 32-bit packed word and one hash per item; ExportSaveGame writes both in the same
 * item order. During play the Fall methods move waiting items to SETON on random empty cells, and
 * collection items are held back by a turn countdown. GainMapItem turns SETON items into GAINED
 * and credits the game status; Init must run first because it creates the list.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Owns every map item of the current game along with the collection countdown. Handles are handed
/// out in order from zero, starting again at each Init.
/// </summary>
[System.Serializable]
/// <summary>
/// マップアイテム管理
/// </summary>
public class GameWorkMapItem
{
	/// <summary>
	/// One map item. m_State moves through the wait states, SETON and GAINED, while m_StateFirst
	/// keeps the state the item was created with.
	/// </summary>
	[System.Serializable]
	/// <summary>
	/// マップアイテム管理単位
	/// </summary>
	public class GWMapItem
	{
		/// <summary>
		/// Taken from s_NextHandle when the item is added; GetGWMapItem uses it directly as an
		/// index into the list.
		/// </summary>
		public int					m_Handle;
		/// <summary>
		/// Only the low 3 bits are kept, both in the hash and in the save word.
		/// </summary>
		public GameDef.MapItemType	m_MapItemType;
		/// <summary>
		/// Holds the gold amount, the ball kind (1–9), the collection number or the item type,
		/// depending on m_MapItemType. The hash keeps 9 bits of it and the save word keeps 12.
		/// </summary>
		public int					m_Param;
		public GameDef.MapItemState	m_State;
		public int					m_CellX;
		public int					m_CellY;
		/// <summary>
		/// Both add methods set this to null, and nothing in this class assigns it.
		/// </summary>
		public MapItemParts			m_MapItemParts;
		public uint					m_Hash;			//どこから発生したアイテムかを識別するハッシュ値
		public GameDef.MapItemState	m_StateFirst;	//どういう状態で発生したか。(同じ場所|アイテムで発生した別タイプのMapItemの識別に使用)

		/// <summary>
		/// Builds a 32-bit value from five fields: 3 random bits at 29–31, the handle's low 11 bits
		/// at 18–28, the param's low 9 bits at 9–17, the type's 3 bits at 6–8 and 6 random bits at
		/// 0–5. For example, handle 3, param 5 and type 2 give 786432 + 2560 + 128 = 789120, plus
		/// the random bits. Two calls on the same item therefore usually differ.
		/// </summary>
		public uint GetHash()
		{
			int rnd = UnityEngine.Random.Range( 0, 8 );
			int rnd2 = UnityEngine.Random.Range( 0, 64 );
			int type = (int)m_MapItemType & 0x7;
			int param = m_Param & 0x1ff;
			int handle = m_Handle & 0x7ff;
			uint hash =
				  (uint)( rnd << 29 )
				| (uint)( handle << 18 )
				| (uint)( param << 9 )
				| (uint)( type << 6 )
				| (uint)( rnd2 );
			return hash;
		}

		/// <summary>
		/// Checks only the three fields that GetHash derives from the item and ignores the random
		/// bits. A hash read from a save passes only if the handle given on reload matches the one
		/// the hash was made with.
		/// </summary>
		public bool IsHashValid()
		{
			int type = (int)m_MapItemType & 0x7;
			int param = m_Param & 0x1ff;
			int handle = m_Handle & 0x7ff;
			if( type != (int)( ( m_Hash >> 6 ) & 0x7 ) ) return false;
			if( param != (int)( ( m_Hash >> 9 ) & 0x1ff ) ) return false;
			if( handle != (int)( ( m_Hash >> 18 ) & 0x7ff ) ) return false;
			return true;
		}
	}


	/// <summary>
	/// Item order matters: ExportSaveGame writes the packed words and the hashes in this order, and
	/// the import methods pair them again by index.
	/// </summary>
	[SerializeField]
	private List<GWMapItem> m_GWMapItemList;
	/// <summary>
	/// Has no SerializeField, so Unity does not serialize it. Init resets it to 0, and each add
	/// increments it whether or not the item is kept.
	/// </summary>
	private int				s_NextHandle;

	[SerializeField]
	private TsvRecMapque	m_tsvRecMapQue;
	[SerializeField]
	private int					m_TurnRemainCollection;		//次に落下するまでの残りターン数 (0:現在は未落下中  1:次のターンで落下  -1で無効)
	[SerializeField]
	private bool				m_ForceCollection;				//強制落下状態



	public GameWorkMapItem()
	{
	}



	///////////////////////////////////////////////////////////////
	// ライフサイクル
	///////////////////////////////////////////////////////////////
	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		// Every other method uses this list, so none of them can run before Init or after Release.
		m_GWMapItemList = new List<GWMapItem>();
		s_NextHandle = 0;
		// -1 means no collection countdown; CheckAprCollectionItem and ImportRetryGame may replace
		// it.
		m_TurnRemainCollection = -1;
	}

	/// <summary>
	/// 解放
	/// </summary>
	public void Release()
	{
		m_GWMapItemList = null;
	}



	///////////////////////////////////////////////////////////////
	// アクセス系
	///////////////////////////////////////////////////////////////
	/// <summary>
	/// 管理中ワーク数を取得する
	/// </summary>
	public int GetGWMapItemNum()
	{
		return m_GWMapItemList.Count;
	}

	/// <summary>
	/// 管理中のワークを取得する
	/// </summary>
	/// <param name="_Handle"></param>
	public GWMapItem GetGWMapItem( int _Handle )
	{
		// No bounds check: a handle outside 0..Count-1 throws.
		return m_GWMapItemList[_Handle];
	}

	/// <summary>
	/// マップアイテムデータを新規追加する
	/// </summary>
	/// <param name="_MapItemType"></param>
	/// <param name="_Param"></param>
	/// <param name="_MapItemState"></param>
	/// <param name="_AtrID"></param>
	private int AddMapItemDataNew( GameDef.MapItemType _MapItemType, int _Param, GameDef.MapItemState _MapItemState, int _AtrID )
	{
		GWMapItem gwMapItem = new GWMapItem();
		gwMapItem.m_Handle = s_NextHandle++;
		gwMapItem.m_MapItemType = _MapItemType;
		gwMapItem.m_Param = _Param;
		gwMapItem.m_State = _MapItemState;
		gwMapItem.m_StateFirst = _MapItemState;
		int wX = 0;
		int wY = 0;
		GameMapAtr.AtrIDToCellXY( _AtrID, out wX, out wY );
		gwMapItem.m_CellX = wX;
		gwMapItem.m_CellY = wY;
		gwMapItem.m_MapItemParts = null;
		gwMapItem.m_Hash = gwMapItem.GetHash();

		m_GWMapItemList.Add( gwMapItem );
		return gwMapItem.m_Handle;
	}

	/// <summary>
	/// フルスペック引数でMapItemを復活させる。
	/// </summary>
	private int AddMapItemData( GameDef.MapItemType _MapItemType, int _Param, GameDef.MapItemState _MapItemState, GameDef.MapItemState _MapItemStateFirst, uint _Hash, int _AtrID )
	{
		GWMapItem gwMapItem = new GWMapItem();
		gwMapItem.m_Handle = s_NextHandle++;
		gwMapItem.m_MapItemType = _MapItemType;
		gwMapItem.m_Param = _Param;
		gwMapItem.m_State = _MapItemState;
		gwMapItem.m_StateFirst = _MapItemStateFirst;
		int wX = 0;
		int wY = 0;
		GameMapAtr.AtrIDToCellXY( _AtrID, out wX, out wY );
		gwMapItem.m_CellX = wX;
		gwMapItem.m_CellY = wY;
		gwMapItem.m_MapItemParts = null;
		gwMapItem.m_Hash = _Hash;

		// The check passes only when this reload hands out the same handle the hash was made with.
		// Items therefore have to be re-added in their saved order, starting from a counter of 0.
		if( gwMapItem.IsHashValid() == false )
		{
			DebugCommon.LogError( "AddMapItemData::Invalid Hash found. MapItem don't add." );
			return -1;
		}
		m_GWMapItemList.Add( gwMapItem );
		return gwMapItem.m_Handle;
	}



	///////////////////////////////////////////////////////////////
	// イベント系
	///////////////////////////////////////////////////////////////
	/// <summary>
	/// 新規ゲームを取り込む
	/// </summary>
	public void ImportNewGame()
	{
		//マップのレコードにアクセスする
		TsvTblMapque mapque = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblMapque, TsvRecMapque>( false );
		// The record is kept in m_tsvRecMapQue, so ImportRetryGame can read it again when it has
		// to redraw the collection countdown.
		m_tsvRecMapQue = mapque.Find( GameStageData.Instance.MapCode );

		GameMapData.Instance.MakeLocateList( false );	//ロケーションリスト作成

		//以下はロケーションポイントに配置できるのでLocate List対応を行った
		CheckAprCollectionItem( m_tsvRecMapQue.TurnNum, m_tsvRecMapQue.CollectionRatio, m_tsvRecMapQue.CollectionList );	//コレクション

		//カスタマイズで空きセルに配置する
		CheckAprKakinItem( m_tsvRecMapQue.KakinItemID, GameDef.MapItemState.FALLWAIT );							//課金アイテム


		//シンプルグリッドに配置する
		CheckAprSeishunBall();		//青春玉				//青春玉は手でばら撒く
		CheckAprGold();				//ゴールド出現			//ゴールドは手でばら撒く

		//以下はターン終了時に判定して出す。 最初は配置しない
		CheckAprItem( m_tsvRecMapQue.Item1st, GameDef.MapItemState.SETON );		//１回目の配置
		CheckAprItem( m_tsvRecMapQue.ItemBonus, GameDef.MapItemState.FALLWAIT );//特殊アイテム落下
		CheckAprItem( m_tsvRecMapQue.ItemEXP, GameDef.MapItemState.EXPWAIT );	//EXPモードでの落下
		GameMapData.Instance.ClearLocateList();
		TestHashDup();
	}

	/// <summary>
	/// リトライゲームを取り込む
	/// </summary>
	public void ImportRetryGame()
	{
		GameMapData.Instance.MakeLocateList( false );	//ロケーションリスト作成
		GameSaveData gameSaveData = SingletonMonoBehaviour<GameSave>.Instance.GetData;

		// The packed words and the hashes are paired by index, so unequal counts make the pairing
		// impossible and nothing is loaded.
		if( gameSaveData.MapItemNum() != gameSaveData.MapItemHashNum() )
		{
			DebugCommon.LogError( "mismatch num of MapItem and MapItemHash! -> no MapItem entry" );
			return;
		}

		bool isStartCollection = false;
		for( int i = 0 ; i < gameSaveData.MapItemNum() ; i++ )
		{
			int wBits = gameSaveData.MapItemGet( i );
			int iBit = 0;
			// The save word, from bit 0 upward: 3 bits type, 12 bits param, 3 bits current state,
			// 11 bits location ID, 3 bits first state, 32 bits in all. This matches the order
			// ExportSaveGame writes.
			GameDef.MapItemType wMapItemType = (GameDef.MapItemType)SaveDataBase.Bit2Int( wBits, 3, ref iBit );
			int wParam = SaveDataBase.Bit2Int( wBits, 12, ref iBit );
			SaveDataBase.Bit2Int( wBits, 3, ref iBit );		//現在の状態は読み飛ばす
			int wAtrID = SaveDataBase.Bit2Int( wBits, 11, ref iBit );
			GameDef.MapItemState wMapItemStateFirst = (GameDef.MapItemState)SaveDataBase.Bit2Int( wBits, 3, ref iBit );

			// Every type except ITEM is moved to a random free location while one is left.
			// TakeLocateListRandom can return a negative value when no location is left.
			if( wMapItemType != GameDef.MapItemType.ITEM )	//アイテムはセーブ位置に再配置する
			{
				int wTakenAtrID = GameMapData.Instance.TakeLocateListRandom();		//空いてる位置をランダムに取得
				if( wTakenAtrID >= 0 ) wAtrID = wTakenAtrID;
			}
			uint wHash = (uint)( gameSaveData.MapItemHashGet( i ) );
			// m_StateFirst is passed as both the current state and the first state, so a gained
			// item becomes available again.
			AddMapItemData( wMapItemType, wParam, wMapItemStateFirst, wMapItemStateFirst, wHash, wAtrID );
			if( wMapItemType == GameDef.MapItemType.COLLECTION ) isStartCollection = true;
		}

		m_TurnRemainCollection = -1;
		if( isStartCollection )
		{
			TsvTblMapque mapque = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblMapque, TsvRecMapque>( false );
			m_tsvRecMapQue = mapque.Find( GameStageData.Instance.MapCode );

			//次に落とすまでの残りターンを決める
			if( m_tsvRecMapQue.CollectionRatio > UnityEngine.Random.Range(0,100) )
			{
				// The upper bound of Unity's int Range is exclusive, so this picks 1 to TurnNum-1
				// turns.
				m_TurnRemainCollection = UnityEngine.Random.Range( 1, m_tsvRecMapQue.TurnNum );
			}
			else
			{
				m_TurnRemainCollection = 0;	//次に落ちない
			}
		}
		TestHashDup();
		GameMapData.Instance.ClearLocateList();
	}

	/// <summary>
	/// 再開ゲームを取り込む
	/// </summary>
	public void ImportSaveGame()
	{
		GameSaveData gameSaveData = SingletonMonoBehaviour<GameSave>.Instance.GetData;

		if( gameSaveData.MapItemNum() != gameSaveData.MapItemHashNum() )
		{
			DebugCommon.LogError( "mismatch num of MapItem and MapItemHash! -> no MapItem entry" );
			return;
		}

		for( int i = 0 ; i < gameSaveData.MapItemNum() ; i++ )
		{
			int wBits = gameSaveData.MapItemGet( i );
			int iBit = 0;
			GameDef.MapItemType wMapItemType = (GameDef.MapItemType)SaveDataBase.Bit2Int( wBits, 3, ref iBit );
			int wParam = SaveDataBase.Bit2Int( wBits, 12, ref iBit );
			GameDef.MapItemState wMapItemState = (GameDef.MapItemState)SaveDataBase.Bit2Int( wBits, 3, ref iBit );
			int wAtrID = SaveDataBase.Bit2Int( wBits, 11, ref iBit );
			GameDef.MapItemState wMapItemStateFirst = (GameDef.MapItemState)SaveDataBase.Bit2Int( wBits, 3, ref iBit );
			uint wHash = (uint)( gameSaveData.MapItemHashGet( i ) );
			AddMapItemData( wMapItemType, wParam, wMapItemState, wMapItemStateFirst, wHash, wAtrID );
		}
		m_TurnRemainCollection = gameSaveData.TurnRemainCollection;
		TestHashDup();
	}

	/// <summary>
	/// 現在状態での中断ゲーム情報を作成する
	/// </summary>
	public void ExportSaveGame()
	{
		GameSaveData gameSaveData = SingletonMonoBehaviour<GameSave>.Instance.GetData;

		gameSaveData.MapItemClear();
		foreach( GWMapItem wGWMapItem in m_GWMapItemList )
		{
			int wBits = 0;
			int iBit = 0;
			int wAtrID = GameMapAtr.CellXYToAtrID( wGWMapItem.m_CellX, wGWMapItem.m_CellY );

			wBits |= SaveDataBase.Int2Bit( (int)wGWMapItem.m_MapItemType, 3, ref iBit );
			wBits |= SaveDataBase.Int2Bit( (int)wGWMapItem.m_Param, 12, ref iBit );
			wBits |= SaveDataBase.Int2Bit( (int)wGWMapItem.m_State, 3, ref iBit );
			// The location ID gets 11 bits here, which fits IDs from 0 to 2047.
			wBits |= SaveDataBase.Int2Bit( (int)wAtrID, 11, ref iBit );
			wBits |= SaveDataBase.Int2Bit( (int)wGWMapItem.m_StateFirst, 3, ref iBit );

			gameSaveData.MapItemAdd( wBits );
		}
		gameSaveData.MapItemHashClear();
		foreach( GWMapItem wGWMapItem in m_GWMapItemList )
		{
			// The uint hash is stored as int and is cast back to uint when read; the bit pattern
			// is unchanged.
			gameSaveData.MapItemHashAdd( (int)wGWMapItem.m_Hash );
		}
		gameSaveData.TurnRemainCollection = m_TurnRemainCollection;
		Dump();
	}



	///////////////////////////////////////////////////////////////
	// アイテム抽選配置系
	///////////////////////////////////////////////////////////////
	/// <summary>
	/// コレクションアイテム配置抽選
	/// </summary>
	/// <param name="turnNum"></param>
	/// <param name="ratioFall"></param>
	/// <param name="aprCollctionList"></param>
	private void CheckAprCollectionItem( int turnNum, int ratioFall, List<TsvRecMapque.AprCollection> aprCollctionList )
	{
		m_TurnRemainCollection = -1;
		int rndFinal;
		int last = 0;
		rndFinal = UnityEngine.Random.Range( 0, 100 );
		for( int i = 0; i < aprCollctionList.Count; i++ )
		{
			last += aprCollctionList[i].Ratio;
			if( rndFinal < last )
			{
				int atrId = GameMapData.Instance.TakeLocateListRandom();
				if( atrId < 0 )
				{
					DebugCommon.LogWarning( "CheckAprCollectionItem:no more locate!" );
					break;
				}
				// The ID is expected to start with "CI_" followed by a number. A result below 1
				// counts as invalid, and the location already taken stays used.
				int Param = StringConvert.GetSym2Int( aprCollctionList[i].CollectionID, "CI_", 0 );
				if( Param < 1 )
				{
					DebugCommon.LogWarning( "CheckAprCollectionItem:invalid CI_xxx found" );
					break;
				}
				AddMapItemDataNew( GameDef.MapItemType.COLLECTION, Param, GameDef.MapItemState.FALLWAIT, atrId );

				//次に落とすまでの残りターンを決める
				if( ratioFall > UnityEngine.Random.Range(0,100) )
				{
					m_TurnRemainCollection = UnityEngine.Random.Range( 1, turnNum );
				}
				else
				{
					m_TurnRemainCollection = 0;	//次に落ちない
				}
				DebugCommon.Log( "Apr CollectionItem:" + aprCollctionList[i].CollectionID + " , TurnRemain=" + m_TurnRemainCollection + " , AtrID=" + atrId );
				break;
			}
		}
	}

	/// <summary>
	/// 青春玉配置抽選
	/// </summary>
	private void CheckAprSeishunBall()
	{
		List<int> list2;
		List<int> list = new List<int>();

		list = GameMapData.Instance.GetSeishunBallFall( out list2 );
		if( list.Count == 0 )
		{
			DebugCommon.LogWarning( "CheckAprSeishunBall:no locate" );
			return;
		}
		for( int i = 0 ; i < list.Count ; i++ )
		{
			AddMapItemDataNew( GameDef.MapItemType.SEISHUN, list2[i], GameDef.MapItemState.SETON, list[i] );
		}
	}

	/// <summary>
	/// ゴールド配置抽選
	/// </summary>
	private void CheckAprGold()
	{
		List<int> list2;
		List<int> list = new List<int>();

		list = GameMapData.Instance.GetGoldFall( out list2 );
		if( list.Count == 0 )
		{
			DebugCommon.LogWarning( "CheckAprGold:no locate" );
			return;
		}
		for( int i = 0 ; i < list.Count ; i++ )
		{
			AddMapItemDataNew( GameDef.MapItemType.GOLD, list2[i], GameDef.MapItemState.SETON, list[i] );
		}
	}

	/// <summary>
	/// レアアイテム配置抽選
	/// </summary>
	/// <param name="aprItem"></param>
	/// <param name="_State"></param>
	private void CheckAprItem( TsvRecMapque.AprItem aprItem, GameDef.MapItemState _State )
	{
		int rndFinal;
		int last;

		//配置数
		int wItemNum = UnityEngine.Random.Range( aprItem.ItemMin, aprItem.ItemMax + 1 );
		DebugCommon.Log( "Apr Item:アイテム数=" + wItemNum );

		for( int ii = 0 ; ii < wItemNum ; ii++ )
		{
			last = 0;
			rndFinal = UnityEngine.Random.Range( 0, 100 );
			for( int i = 0; i < 13 ; i++ )
			{
				last += aprItem.ItemRatio[i];
				if( rndFinal < last )
				{
					// The location is taken before the slot's type is known. A slot with no case
					// below, which stays COLLECTION, therefore keeps its location out of the list
					// and adds no item.
					int wAtrID = GameMapData.Instance.TakeLocateListRandom();
					// A negative location is logged and the item is skipped.
					if( wAtrID < 0 )
					{
						DebugCommon.LogWarning( "CheckAprItem:no more locate!" );
						break;
					}
					// COLLECTION is used only as a marker here that means "no effect". This draw
					// never creates collection items.
					GameDef.MapItemType wMapItemType = GameDef.MapItemType.COLLECTION;	//効果なし
					int Param = 0;
					switch( (TsvRecMapque.AprItemID)i )
					{
						case TsvRecMapque.AprItemID.GOLD:
							wMapItemType = GameDef.MapItemType.GOLD;
							Param = UnityEngine.Random.Range( aprItem.GoldMin, aprItem.GoldMax + 1 );
							break;
						case TsvRecMapque.AprItemID.SEISHUN_PUTY:
							wMapItemType = GameDef.MapItemType.SEISHUN;
							// 9 is the small ball; GainMapItem credits param 9 to a separate
							// counter.
							Param = 9;
							break;
						case TsvRecMapque.AprItemID.SEISHUN_RED:
							wMapItemType = GameDef.MapItemType.SEISHUN;
							Param = 2;
							break;
						case TsvRecMapque.AprItemID.SEISHUN_BLUE:
							wMapItemType = GameDef.MapItemType.SEISHUN;
							Param = 3;
							break;
						case TsvRecMapque.AprItemID.SEISHUN_GREEN:
							wMapItemType = GameDef.MapItemType.SEISHUN;
							Param = 4;
							break;
						case TsvRecMapque.AprItemID.SEISHUN_YELLOW:
							wMapItemType = GameDef.MapItemType.SEISHUN;
							Param = 5;
							break;
						case TsvRecMapque.AprItemID.SEISHUN_PURPLE:
							wMapItemType = GameDef.MapItemType.SEISHUN;
							Param = 6;
							break;
						case TsvRecMapque.AprItemID.SEISHUN_ORANGE:
							wMapItemType = GameDef.MapItemType.SEISHUN;
							Param = 7;
							break;
						case TsvRecMapque.AprItemID.SEISHUN_CYAN:
							wMapItemType = GameDef.MapItemType.SEISHUN;
							Param = 8;
							break;
						case TsvRecMapque.AprItemID.SEISHUN_RAINBOW:
							wMapItemType = GameDef.MapItemType.SEISHUN;
							Param = 1;
							break;
					}
					if( wMapItemType == GameDef.MapItemType.COLLECTION )
					{
						DebugCommon.Log( "Apr Item:use " + (TsvRecMapque.AprItemID)i );
						break;
					}
					AddMapItemDataNew( wMapItemType, Param, _State, wAtrID );
					break;
				}
			}
		}
	}



	///////////////////////////////////////////////////////////////
	// カスタマイズ系
	///////////////////////////////////////////////////////////////
	/// <summary>
	/// 課金アイテム抽選
	/// </summary>
	/// <param name="KakinItem"></param>
	/// <param name="_State"></param>
	private void CheckAprKakinItem( GameDef.ItemType KakinItem, GameDef.MapItemState _State )
	{
		if( KakinItem == GameDef.ItemType.I_000 ) return;

		int atrID = GameMapData.Instance.GetKakinItemFall();

		if( atrID <= 0 )
		{
			DebugCommon.LogWarning( "CheckAprKakinItem:no locate" );
			return;
		}
		AddMapItemDataNew( GameDef.MapItemType.ITEM, (int)KakinItem, _State, atrID );
	}



	///////////////////////////////////////////////////////////////
	// HASH系
	///////////////////////////////////////////////////////////////
	/// <summary>
	/// 獲得している判定用ハッシュの配列を返す
	/// </summary>
	public uint[] GetMapItemHashArrayGained()
	{
		List<uint> wList = new List<uint>();
		foreach( GWMapItem wGWMapItem in m_GWMapItemList )
		{
			if( wGWMapItem.m_State == GameDef.MapItemState.GAINED )
			{
				wList.Add( wGWMapItem.m_Hash );
				DebugCommon.Log( "獲得アイテム：" + wGWMapItem.m_Hash );
			}
		}
		return wList.ToArray();
	}



	///////////////////////////////////////////////////////////////
	// ステート変更
	///////////////////////////////////////////////////////////////
	/// <summary>
	/// 待機状態にあるマップアイテムをSETON状態にする
	/// </summary>
	public bool FallItemBonus()
	{
		int num = 0;
		foreach( GWMapItem wGWMapItem in m_GWMapItemList )
		{
			if( wGWMapItem.m_MapItemType != GameDef.MapItemType.GOLD
			&&  wGWMapItem.m_MapItemType != GameDef.MapItemType.SEISHUN )
			{
				continue;
			}

			if( wGWMapItem.m_State != GameDef.MapItemState.FALLWAIT ) continue;

			num++;
		}
		if( num == 0 )
		{
			return false;
		}

		num = 0;
		foreach( GWMapItem wGWMapItem in m_GWMapItemList )
		{
			if( wGWMapItem.m_MapItemType != GameDef.MapItemType.GOLD
			&&  wGWMapItem.m_MapItemType != GameDef.MapItemType.SEISHUN )
			{
				continue;
			}

			if( wGWMapItem.m_State != GameDef.MapItemState.FALLWAIT ) continue;

			int atrID = SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.TakeEmptyRandom();
			
			if( atrID < 0 )
			{
				DebugCommon.LogError( "カプセル落下：空きセルが無い" );
				break;
			}
			
			GameMapAtr.AtrIDToCellXY( atrID, out wGWMapItem.m_CellX, out wGWMapItem.m_CellY );
//アイテムステート値
			wGWMapItem.m_State = GameDef.MapItemState.SETON;							//配置

			num++;
		}

		return (num > 0)?true:false;
	}



	///////////////////////////////////////////////////////////////
	// コレクション
	///////////////////////////////////////////////////////////////
	/// <summary>
	/// コレクションアイテムを落とせるなら落とす。
	/// コレクションアイテムを落としたならtrueを返す。
	/// </summary>
	public bool FallCollection( bool _Force = false )
	{
		// Checked before the countdown, so the countdown does not move while no collection item is
		// waiting.
		if( IsExistFallCollection() == false ) return false;			//落とすの無い中落とせない。

		if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.IsTutorial() )
		{
			_Force = true;
		}

		if( _Force == false )
		{
			//残りターンを確認
			if( m_TurnRemainCollection < 1 ) 	return false;				//落とせない。
			if( m_TurnRemainCollection > 1 ) 							//データは残ってるけど落とせない。
			{
				m_TurnRemainCollection--;
				return false;
			}
		}
		else
		{
			m_ForceCollection = true;									//強制落下した判定
		}

		int num = 0;
		// Rebuilds the empty-cell pool from the current map before any cells are taken.
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.SetupEmpty();

		//コレクション落下中ならループを回す.
		foreach( GWMapItem wGWMapItem in m_GWMapItemList )
		{
			if( wGWMapItem.m_MapItemType != GameDef.MapItemType.COLLECTION ) continue;
			if( wGWMapItem.m_State != GameDef.MapItemState.FALLWAIT ) continue;

			int atrID = SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.TakeEmptyRandom();
			
			if( atrID < 0 )
			{
				DebugCommon.LogError( "コレクション落下：空きセルが無い" );
				break;
			}

			GameMapAtr.AtrIDToCellXY( atrID, out wGWMapItem.m_CellX, out wGWMapItem.m_CellY );
//アイテムステート値
			wGWMapItem.m_State = GameDef.MapItemState.SETON;							//配置

			num++;
		}

		if( num == 0 )
		{
			DebugCommon.LogError( "コレクション落下：出るはずだったけど、ダメだった!" );
			return false;
		}

		return true;
	}

	/// <summary>
	/// 落下前のコレクションが存在するならtrueを返す
	/// </summary>
	public bool IsExistFallCollection()
	{
		foreach( GWMapItem wGWMapItem in m_GWMapItemList )
		{
			if( wGWMapItem.m_MapItemType != GameDef.MapItemType.COLLECTION ) continue;
			if( wGWMapItem.m_State != GameDef.MapItemState.FALLWAIT ) continue;
			return true;
		}
		return false;
	}

	/// <summary>
	/// コレクションの強制落下実績を返す
	/// </summary>
	public bool IsForceCollection()
	{
		return m_ForceCollection;
	}

	/// <summary>
	/// コレクション強制落下の実績をクリアする
	/// </summary>
	public void ClearForceCollection()
	{
		m_ForceCollection = false;
	}

	/// <summary>
	/// 課金アイテムを落とせるなら落とす。
	/// 課金アイテムを落としたならtrueを返す。
	/// </summary>
	public bool FallKakinItem()
	{
		foreach( GWMapItem wGWMapItem in m_GWMapItemList )
		{
			if( wGWMapItem.m_MapItemType != GameDef.MapItemType.ITEM ) 	continue;
			if( wGWMapItem.m_State != GameDef.MapItemState.FALLWAIT ) 	continue;

			wGWMapItem.m_State = GameDef.MapItemState.SETON;						//配置
			return true;
		}
		return false;
	}



	///////////////////////////////////////////////////////////////
	// EXP落下
	///////////////////////////////////////////////////////////////
	/// <summary>
	/// 待機状態にあるマップアイテムをSETON状態にする
	/// </summary>
	public bool FallItemEXP()
	{
		//EXP落下設定されたアイテムが存在しているか
		int num = 0;
		foreach( GWMapItem wGWMapItem in m_GWMapItemList )
		{
			if( wGWMapItem.m_MapItemType != GameDef.MapItemType.GOLD
			&&  wGWMapItem.m_MapItemType != GameDef.MapItemType.SEISHUN )
			{
				continue;
			}

			if( wGWMapItem.m_State != GameDef.MapItemState.EXPWAIT ) continue;

			num++;
		}
		if( num == 0 )	//なかった
		{
			return false;
		}

		//ロジカルマップを反映する。
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.SetupEmpty();

		//EXP落下設定されたアイテムを配置する
		num = 0;
		foreach( GWMapItem wGWMapItem in m_GWMapItemList )
		{
			if( wGWMapItem.m_MapItemType != GameDef.MapItemType.GOLD
			&&  wGWMapItem.m_MapItemType != GameDef.MapItemType.SEISHUN )
			{
				continue;
			}

			if( wGWMapItem.m_State != GameDef.MapItemState.EXPWAIT ) continue;

			int atrID = SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.TakeEmptyRandom();
			
			if( atrID < 0 )
			{
				DebugCommon.LogError( "カプセル落下：空きセルが無い" );
				break;
			}
			
			GameMapAtr.AtrIDToCellXY( atrID, out wGWMapItem.m_CellX, out wGWMapItem.m_CellY );
//アイテムステート値
			wGWMapItem.m_State = GameDef.MapItemState.SETON;							//配置

			num++;
		}

		return (num > 0)?true:false;
	}



	///////////////////////////////////////////////////////////////
	// 獲得処理
	///////////////////////////////////////////////////////////////
	/// <summary>
	/// アイテムを獲得する
	/// </summary>
	/// <param name="_Handle"></param>
	public bool GainMapItem( int _Handle )
	{
		if( _Handle < 0 ) return false;

		GWMapItem wGWMapItem = GetGWMapItem( _Handle );
		if( wGWMapItem.m_State != GameDef.MapItemState.SETON ) return false;
		wGWMapItem.m_State = GameDef.MapItemState.GAINED;

		switch( wGWMapItem.m_MapItemType )
		{
			case GameDef.MapItemType.COLLECTION:
				//コレクションアイテムは獲得対象にならない。
				break;
			case GameDef.MapItemType.SEISHUN:
				// Param 9 is the small ball made by CheckAprItem; params 1–8 count as ordinary
				// balls.
				if( wGWMapItem.m_Param == 9 )		//青春プチ玉
				{
					SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IncSeishunPutyNum();
				}
				else								//青春玉
				{
					SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IncSeishunNum();
				}
				break;
			case GameDef.MapItemType.GOLD:
				SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.AddGold( wGWMapItem.m_Param );
				break;
			case GameDef.MapItemType.ITEM:
				SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.GainKakinItem( (GameDef.ItemType)wGWMapItem.m_Param );
				break;
		}
		return true;
	}



	///////////////////////////////////////////////////////////////
	// 特殊
	///////////////////////////////////////////////////////////////
	/// <summary>
	/// 指定したマップアイテムタイプの存在座標を探し、実績座標をAtrID形式にして返却する
	/// 見つからないなら-1を返す
	/// </summary>
	/// <param name="_MapItemType"></param>
	public int FindMapItemAtrID( GameDef.MapItemType _MapItemType )
	{
		foreach( GWMapItem wGWMapItem in m_GWMapItemList )
		{
			if( wGWMapItem.m_MapItemType != _MapItemType )continue;
			return GameMapAtr.CellXYToAtrID( wGWMapItem.m_CellX, wGWMapItem.m_CellY );
		}
		return -1;
	}



	///////////////////////////////////////////////////////////////
	// デバッグ系
	///////////////////////////////////////////////////////////////
	int				_times;

	int				sum1st_Gold;
	int				sum1st_GoldValue;

	int				sum1st_SB_Red;
	int				sum1st_SB_Blue;
	int				sum1st_SB_Green;
	int				sum1st_SB_Yellow;
	int				sum1st_SB_Purple;

	int				sumCollectionFall;
	int				sumCollectionTurn;

	int				sumCapsuleGold;
	int				sumCapsuleSilver;

	/// <summary>
	/// サンプリングの実績クリア
	/// </summary>
	public void SamplingInit()
	{
		_times = 0;
		sum1st_Gold = 0;
		sum1st_GoldValue = 0;
		sum1st_SB_Red = 0;
		sum1st_SB_Blue = 0;
		sum1st_SB_Green = 0;
		sum1st_SB_Yellow = 0;
		sum1st_SB_Purple = 0;
		sumCollectionFall = 0;
		sumCollectionTurn = 0;
		sumCapsuleGold = 0;
		sumCapsuleSilver = 0;
	}

	/// <summary>
	/// マップアイテムのサンプリング情報を蓄積する
	/// </summary>
	public void Sampling()
	{
		Init();
		ImportNewGame();

		foreach( GWMapItem wGWMapItem in m_GWMapItemList )
		{
			switch( wGWMapItem.m_MapItemType )
			{
				case GameDef.MapItemType.COLLECTION:
					// Only a positive countdown counts as a planned collection drop; 0 and -1 are
					// left out.
					if( m_TurnRemainCollection > 0 )
					{
						sumCollectionTurn += m_TurnRemainCollection;
						sumCollectionFall++;
					}
					break;
				case GameDef.MapItemType.SEISHUN:
					switch( wGWMapItem.m_Param )
					{
						case 2:	sum1st_SB_Red++;	break;
						case 3:	sum1st_SB_Blue++;	break;
						case 4:	sum1st_SB_Green++;	break;
						case 5:	sum1st_SB_Yellow++;	break;
						case 6:	sum1st_SB_Purple++;	break;
					}
					break;
				case GameDef.MapItemType.CAPSULE:
					switch( wGWMapItem.m_Param )
					{
						case 0:	sumCapsuleGold++;	break;
						case 1: sumCapsuleSilver++;	break;
					}
					break;
				case GameDef.MapItemType.GOLD:
					sum1st_Gold++;
					sum1st_GoldValue += wGWMapItem.m_Param;
					break;
			}
		}
		_times++;
	}

	/// <summary>
	/// サンプリングの実績を標準出力へ出す
	/// </summary>
	public void SamplingPrint()
	{
		if( DebugCommon.IsEnable() == true )
		{
			string wLog = System.String.Empty;

			wLog += "マップアイテム配置・統計テスト\n";
			wLog += "■GOLD\n";
			wLog += SamplingPrintLine( "総数：", sum1st_Gold, _times );
			wLog += SamplingPrintLine( "値　：", sum1st_GoldValue, sum1st_Gold );
			wLog += "■青春玉\n";
			wLog += SamplingPrintLine( "赤：", sum1st_SB_Red, _times );
			wLog += SamplingPrintLine( "青：", sum1st_SB_Blue, _times );
			wLog += SamplingPrintLine( "緑：", sum1st_SB_Green, _times );
			wLog += SamplingPrintLine( "黄：", sum1st_SB_Yellow, _times );
			wLog += SamplingPrintLine( "紫：", sum1st_SB_Purple, _times );
			wLog += "■コレクション\n";
			wLog += SamplingPrintLine( "出現数：", sumCollectionFall, _times );
			wLog += SamplingPrintLine( "ターン：", sumCollectionTurn, sumCollectionFall );
			wLog += "■カプセル\n";
			wLog += SamplingPrintLine( "金：", sumCapsuleGold, _times );
			wLog += SamplingPrintLine( "銀：", sumCapsuleSilver, _times );
			DebugCommon.LogWarning( wLog );
		}
	}

	/// <summary>
	/// サンプリング情報を行情報化して返す
	/// </summary>
	/// <param name="head"></param>
	/// <param name="value"></param>
	/// <param name="denom"></param>
	private string SamplingPrintLine( string head, int value, int denom )
	{
		if( denom == 0 ) denom = 1;

		string wLog = head;
		wLog += value.ToString();
		wLog += " (" + ((float)value/(float)denom) + ")\n";
		return wLog;
	}

	void Dump()
	{
	}

	private void TestHashDup()
	{
	}
}
