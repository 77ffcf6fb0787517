/*
 * Keeps the list of character records for one stage and moves it between map data, random
 * generation and save data. Init must run first. The Import methods then fill the list through
 * AddCharaData, which hands out sequential handles and records the player's cell, so map
 * characters must be added before line characters that start on that cell. The Export methods pack
 * each record into one int, plus a parallel param value, in GameSaveData, and SaveValueToGWChara
 * reverses that packing on import. The queries and ForEach read the same list, and the route
 * object is imported and exported alongside it.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GameWorkChara
{
	// キャラ
	[System.Serializable]
	public class GWChara
	{
		/// <summary>
		/// Set only by AddCharaData from the running counter. Init resets the counter together with
		/// the list, and records are only ever appended, so the handle equals the record's index in
		/// m_GWCharaList, which GetGWChara relies on.
		/// </summary>
		public int m_Handle;
		public GameDef.MapObjChara m_Enum;
		public int m_AtrID;
		public GameDef.MapObjDir m_Dir;
		/// <summary>
		/// Records with this set are kept by ImportRetryGame, sorted first by ExportSaveGameClear
		/// and never picked as insert candidates.
		/// </summary>
		public bool m_TakeOver;
		/// <summary>
		/// A value of 0 means the record is not in the line. Line members are numbered 1, 2, 3… by
		/// AddLineCharaDefault and ExportSaveGameRetry, and LineCharaNum and AddLineCharaBySaveData
		/// test against 0.
		/// </summary>
		public int m_LineOrder;
		public bool m_Visible;
		public int m_Hp;
		public bool m_MapOut;
		/// <summary>
		/// Only AddCharaDataInsert sets this to true, and it also starts the record hidden.
		/// </summary>
		public bool m_Insert;
		public int m_param;
		/// <summary>
		/// Not written by GWCharaToSaveValue, so records decoded from a save leave it unset.
		/// </summary>
		public CharaParts m_CharaParts;

		/// <summary>
		/// Shallow field copy that includes the handle. The m_CharaParts reference is shared with
		/// the source, not duplicated.
		/// </summary>
		public void Copy(GWChara src)
		{
			this.m_Handle = src.m_Handle;
			this.m_Enum = src.m_Enum;
			this.m_AtrID = src.m_AtrID;
			this.m_Dir = src.m_Dir;
			this.m_TakeOver = src.m_TakeOver;
			this.m_LineOrder = src.m_LineOrder;
			this.m_Visible = src.m_Visible;
			this.m_Hp = src.m_Hp;
			this.m_MapOut = src.m_MapOut;
			this.m_Insert = src.m_Insert;
			this.m_param = src.m_param;
			this.m_CharaParts = src.m_CharaParts;
		}
	}


	[SerializeField] List<GWChara>		m_GWCharaList;					// キャラ情報
	/// <summary>
	/// Has no SerializeField attribute, so Unity does not persist it. It only restarts at 0 through
	/// Init.
	/// </summary>
	int									s_NextHandle;					// 次のハンドル

	[SerializeField] CharaRoute		m_GWCharaRoute;					// キャラ軌跡情報
	/// <summary>
	/// Captured whenever a C_001 record is added. AddCharaDataLine and the route's FillHist read
	/// it, and Init does not reset it.
	/// </summary>
	[SerializeField] int 				m_PlayerAtrID;					// プレイヤー属性ID

	// コールバック
	public delegate bool Callback( GWChara _gwChara );

	//--------------------------------------------------------------------------------
	// 初期化
	public void Init()
	{
		m_GWCharaList = new List<GWChara>();
		s_NextHandle = 0;
		m_GWCharaRoute = new CharaRoute();
	}

	// 解放
	public void Release()
	{
		// After this, every method that touches the list fails until Init creates a new one.
		m_GWCharaList = null;
	}

	//--------------------------------------------------------------------------------
	// GWChara.数取得
	public int GetGWCharaNum()
	{
		return m_GWCharaList.Count;
	}

	// GWChara取得
	public GWChara GetGWChara( int _Handle )
	{
		// The handle is used directly as a list index, which holds because handles follow append
		// order.
		return m_GWCharaList[_Handle];
	}

	// キャラ軌跡情報取得
	public CharaRoute GetCharaRoute()
	{
		return m_GWCharaRoute;
	}

	// キャラ情報追加
	void AddCharaData( GWChara _GWChara )
	{
		// Overwrites any handle already present, including one a decoded save record carried.
		_GWChara.m_Handle = s_NextHandle++;
		m_GWCharaList.Add( _GWChara );

		// プレイヤー用初期化
		if( _GWChara.m_Enum == GameDef.MapObjChara.C_001 )
		{
			m_PlayerAtrID = _GWChara.m_AtrID;
		}
	}

	// 単独キャラ情報追加
	void AddCharaDataAlone(
		GameDef.MapObjChara _MapObjChara
		, int _CellX
		, int _CellY
		, GameDef.MapObjDir _Dir
		, int _Heart
		, int _param = 0 )
	{
		GWChara w_GWChara = new GWChara();

		w_GWChara.m_Enum		= _MapObjChara;
		// Map records store the cell as an attribute ID, not as X/Y.
		w_GWChara.m_AtrID		= GameMapAtr.CellXYToAtrID( _CellX, _CellY );
		w_GWChara.m_Dir			= _Dir;
		w_GWChara.m_LineOrder 	= 0;
		w_GWChara.m_Visible		= true;
		w_GWChara.m_Hp			= _Heart;
		w_GWChara.m_MapOut		= false;
		w_GWChara.m_TakeOver	= false;
		w_GWChara.m_Insert		= false;
		w_GWChara.m_param		= _param;

		AddCharaData( w_GWChara );
	}

	// 挿入キャラ情報追加
	void AddCharaDataInsert(
		GameDef.MapObjChara _MapObjChara
		, int _AtrID
		, int _Heart
		, int _param = 0 )
	{
		GWChara w_GWChara = new GWChara();

		w_GWChara.m_Enum		= _MapObjChara;
		w_GWChara.m_AtrID		= _AtrID;
		// Inserted characters start hidden, facing Up, on the attribute ID chosen by the caller.
		w_GWChara.m_Dir			= GameDef.MapObjDir.Up;
		w_GWChara.m_LineOrder 	= 0;
		w_GWChara.m_Visible		= false;
		w_GWChara.m_Hp			= _Heart;
		w_GWChara.m_MapOut		= false;
		w_GWChara.m_TakeOver		= false;
		w_GWChara.m_Insert		= true;
		w_GWChara.m_param		= _param;

		AddCharaData( w_GWChara );
	}

	// 列キャラ情報追加
	void AddCharaDataLine(
		GameDef.MapObjChara _MapObjChara
		, int _LineOrder
		, bool _TakeOver
		, int _param = 0 )
	{
		GWChara w_GWChara = new GWChara();

		w_GWChara.m_Enum		= _MapObjChara;
		// Line characters start on the player's cell, hidden, facing Down and with Hp 0.
		w_GWChara.m_AtrID		= m_PlayerAtrID;
		w_GWChara.m_Dir			= GameDef.MapObjDir.Down;
		w_GWChara.m_LineOrder	= _LineOrder;
		w_GWChara.m_Visible		= false;
		w_GWChara.m_Hp			= 0;
		w_GWChara.m_MapOut		= false;
		w_GWChara.m_TakeOver	= _TakeOver;
		w_GWChara.m_Insert		= false;
		w_GWChara.m_param		= _param;

		AddCharaData( w_GWChara );
	}


	//--------------------------------------------------------------------------------
	// 新規ゲーム初期化
	// キャラクチ情報のインポート
	public void ImportNewGame()
	{
		// 単独キャラ情報追加
		foreach( GameMapData.MapDataPrimitive w_MapData in GameMapData.Instance.MapDataList )
		{
			// Non-character map objects are skipped.
			if( w_MapData.m_Category != GameDef.MapObjCategory.Chara )
			{
				continue;
			}

			// レベル補正
			if( w_MapData.m_Enum == (int)GameDef.MapObjChara.C_202 )
			{
				// Type 21 is C_202 in the enum and "C_021" in the character table (GetHeartFirst), so
				// the shared map data entry keeps its value.
				w_MapData.m_Enum = (int)GameDef.MapObjChara.C_202;
			}

			// AdvChildのパラメータ補正
			int ret_Heart = GetHeartFirst( w_MapData.m_Enum );
			int ret_param = w_MapData.m_Param;

			AddCharaDataAlone(
				(GameDef.MapObjChara)w_MapData.m_Enum
				, w_MapData.m_CellX
				, w_MapData.m_CellY
				, w_MapData.m_Dir
				, ret_Heart
				, ret_param );
		}

		// 挿入キャラ情報追加
		AddInsertChara();

		// 軌跡情報初期化
		m_GWCharaRoute.ImportNewGame();
		// Needs m_PlayerAtrID, which the map loop above set when it added C_001.
		m_GWCharaRoute.FillHist( m_PlayerAtrID );

		GameSaveData w_sd = SingletonMonoBehaviour<GameSave>.Instance.GetData;

		{
			// FriendSelect 1 adds no friends, and 2–4 use the stage's S, M or L friend count.
			// Other positive values add nobody.
			if( w_sd.FriendSelect > 0 )
			{
				// 友達シールを使用したチャレンジ
				string w_SaveID  = string.Format( "{0:D4}", GameStageData.Instance.AreaID );
				string w_StageID = string.Format( "{0:D2}", GameStageData.Instance.StageID );

				var w_tsvStg = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblStageList,TsvRecStageList>(false);
				// The key is zero-padded: AreaID 3 and StageID 7 give "map_0003_07".
				TsvRecStageList w_recStage = w_tsvStg.Find("map_" + w_SaveID + "_" + w_StageID);

				switch( w_sd.FriendSelect )
				{
				case 1:
					AddLineCharaDefault( 0 );
					break;
				case 2:
					AddLineCharaDefault( w_recStage.StageFriend_S );
					break;
				case 3:
					AddLineCharaDefault( w_recStage.StageFriend_M );
					break;
				case 4:
					AddLineCharaDefault( w_recStage.StageFriend_L );
					break;
				}
			}
			else
			{
				// 通常チャレンジ
				// 進行状態によっては「友達シール」からキャラを生成するので、ここでは生成しない。
				if( w_sd.StageID != 1 )
				{
					// Only saved entries with a nonzero line order are rebuilt, all placed on the
					// player's cell.
					AddLineCharaBySaveData();
				}
			}
		}


		// 挿入アイテムキャラ情報追加
		AddInsertItemChara();
	}

	// リトライゲーム初期化
	// キャラ情報のインポート
	public void ImportRetryGame()
	{
		GameSaveData ret_sd = SingletonMonoBehaviour<GameSave>.Instance.GetData;

		// 単独キャラ情報追加
		foreach( GameMapData.MapDataPrimitive w_MapData in GameMapData.Instance.MapDataList )
		{
			if( w_MapData.m_Category != GameDef.MapObjCategory.Chara )
			{
				continue;
			}

			// レベル補正
			if( w_MapData.m_Enum == (int)GameDef.MapObjChara.C_202 )
			{
				w_MapData.m_Enum = (int)GameDef.MapObjChara.C_202;
			}

			// AdvChildのパラメータ補正
			int ret_Heart = GetHeartFirst( w_MapData.m_Enum );
			int ret_param = w_MapData.m_Param;

			AddCharaDataAlone(
				(GameDef.MapObjChara)w_MapData.m_Enum
				, w_MapData.m_CellX
				, w_MapData.m_CellY
				, w_MapData.m_Dir
				, ret_Heart
				, ret_param );
		}

		// 挿入キャラ情報追加
		AddInsertChara();

		// 軌跡情報初期化
		m_GWCharaRoute.ImportNewGame();
		m_GWCharaRoute.FillHist( m_PlayerAtrID );

		// 仲間情報追加
		for( int i=0; i<ret_sd.CharaNum(); i++ )
		{
			// Saved values come back as the last export wrote them. After ExportSaveGameRetry, for
			// example, line orders run 1, 2… and Hp is 0.
			GWChara w_GWChara = new GWChara();

			// 仲間キャラはいったん除外
			SaveValueToGWChara( ret_sd.CharaGet(i), ret_sd.CharaParamGet(i), ref w_GWChara );

			if( !w_GWChara.m_TakeOver )
			{
				w_GWChara = null;
				continue;
			}
			else
			{
				// スタート地点は非表示
				w_GWChara.m_Visible = false;
				// Appended after the map and insert records, with a fresh handle replacing the
				// decoded one.
				AddCharaData( w_GWChara );
			}
		}

		// 挿入アイテムキャラ情報追加
		AddInsertItemChara();
	}

	//--------------------------------------------------------------------------------
	// LvによるHP
	int GetHeartFirst( int _CharaType )
	{
		// Builds a three-digit key, so type 7 looks up "C_007". A missing record yields 0.
		string w_key = "C_" + string.Format( "{0:000}", _CharaType );
		var tbl = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblCharacter, TsvRecCharacter>(false);
		var rec = tbl.Find( w_key );
		if (rec == null)
		{
			return 0;
		}
		return rec.Heart;
	}
	int GetEXPPoint( int _CharaType )
	{
		string w_key = "C_" + string.Format( "{0:000}", _CharaType );
		var tbl = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblCharacter, TsvRecCharacter>(false);
		var rec = tbl.Find( w_key );
		if (rec == null)
		{
			return 0;
		}
		return 0;
	}

	//--------------------------------------------------------------------------------
	// 汎用パラメータによるパラメータ増加
	int GetCharaParam( int _CharaType )
	{
		return 0;
	}

	//--------------------------------------------------------------------------------
	// 数の分、自動でキャラを追加していく
	void AddLineCharaDefault( int _frinum )
	{
		int w_chara = 0;

		for( int i=0; i< _frinum; i++ )
		{
			bool w_exit = false;
			while( !w_exit )
			{
				// The integer Random.Range excludes its upper bound, so values are 2 to 21. A
				// rejected type loops and redraws until an allowed one appears.
				w_chara = Random.Range(  2, 22 );	// C_002〜C_021 まで

				switch( w_chara )
				{
				case (int)GameDef.MapObjChara.C_004:
				case (int)GameDef.MapObjChara.C_005:

				case (int)GameDef.MapObjChara.C_015:
				case (int)GameDef.MapObjChara.C_016:
				case (int)GameDef.MapObjChara.C_017:
				case (int)GameDef.MapObjChara.C_018:
				case (int)GameDef.MapObjChara.C_019:
				case (int)GameDef.MapObjChara.C_201:
				case (int)GameDef.MapObjChara.C_202:

				case (int)GameDef.MapObjChara.C_999:
					break;

				default:
					w_exit = true;
					break;
				}
			}

			// The i-th friend gets line order i+1 and is marked for takeover, so three friends get
			// orders 1, 2 and 3.
			AddCharaDataLine(
					(GameDef.MapObjChara)w_chara
					, i+1
					, true
					, 0 );
		}
	}

	// 挿入キャラ情報追加
	void AddInsertChara()
	{
		// 【チュートリアル】中は無し
		if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.IsTutorial() )
		{
			return;
		}

		// 挿入候補キャラリスト
		List<int> w_CharaIndexList = new List<int>();

		// Candidates are indices of records that existed before this method, so inserts appended
		// below never become candidates.
		for( int i=0; i< m_GWCharaList.Count; i++ )
		{
			// 挿入キャラ禁止テーブル
			// プレイヤー
			if( m_GWCharaList[i].m_Enum == GameDef.MapObjChara.C_001 )
			{
				continue;
			}
			if( m_GWCharaList[i].m_Enum == GameDef.MapObjChara.C_018 )
			{
				continue;
			}
			if( m_GWCharaList[i].m_Enum == GameDef.MapObjChara.C_019 )
			{
				continue;
			}
			if( m_GWCharaList[i].m_Enum == GameDef.MapObjChara.C_201 )
			{
				continue;
			}
			if( m_GWCharaList[i].m_Enum == GameDef.MapObjChara.C_202 )
			{
				continue;
			}
			// 連れていける見込みの無いキャラ
			if( m_GWCharaList[i].m_TakeOver )
			{
				continue;
			}

			w_CharaIndexList.Add( i );
		}
		int w_len = w_CharaIndexList.Count;

		// 一人もいないのでは、終了
		if( w_len > 0 )
		{
			// 出口から離れているマスを取る
			int[] w_atrIDList = SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.GetOuterFarShuffle();

			// 挿入候補キャラリスト分回す
			int randnum = Random.Range(1, GameDef.INSERT_CHARANUM+1);
			// randnum falls between 1 and INSERT_CHARANUM inclusive. The same candidate and the
			// same cell can be drawn more than once.
			for( int i=0; i<randnum; i++ )
			{
				// 挿入候補キャラからランダムに決定
				int w_rand_chara = Random.Range(0, w_CharaIndexList.Count);
				int w_index = w_CharaIndexList[w_rand_chara];

				GWChara w_chara = m_GWCharaList[w_index];

				// 挿入エリアからランダムに選択
				int w_rand_area = Random.Range(0, w_atrIDList.Length);
				// The inserted copy takes the candidate's type and current Hp.
				AddCharaDataInsert(
					w_chara.m_Enum
					, w_atrIDList[w_rand_area]
					, w_chara.m_Hp
					, 0 );
			}
		}
	}

	// 挿入アイテムキャラ情報追加
	void AddInsertItemChara()
	{
		// 【チュートリアル】中は無し
		if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.IsTutorial() )
		{
			return;
		}

		// すでにアイテムを使っていれば終了
		if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.GetUseItemCnt(GameDef.ItemType.I_017) > 0 )
		{
			return;
		}

		// 出口から離れているマスを取る
		int[] w_atrIDList = SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.GetOuterFarShuffle();

		int w_len = w_atrIDList.Length;

		// Exactly ten C_002 inserts with Hp 0 are added, and their cells may repeat.
		for( int i=0; i< 10; i++ )
		{
			int w_rand_num = Random.Range(0, w_len);

			AddCharaDataInsert(
				GameDef.MapObjChara.C_002
				, w_atrIDList[w_rand_num]
				, 0
				, 0 );
		}
	}

	// 最後に連れ帰ったキャラを追加
	void AddLineCharaBySaveData()
	{
		GameSaveData ret_sd = SingletonMonoBehaviour<GameSave>.Instance.GetData;

		// One scratch object is reused across iterations. This works because AddCharaDataLine
		// builds a new record from its field values.
		GWChara w_GWChara = new GWChara();

		for( int i=0; i<ret_sd.CharaNum(); i++ )
		{
			// データの取得&GWChara変換
			SaveValueToGWChara( ret_sd.CharaGet(i), ret_sd.CharaParamGet(i), ref w_GWChara );

			// Entries that were not in the line are skipped. Those kept are placed at the player's
			// cell, not at their saved cell.
			if( w_GWChara.m_LineOrder == 0 )
			{
				continue;
			}

			w_GWChara.m_TakeOver = true;

			// リストに追加
			AddCharaDataLine(
				w_GWChara.m_Enum
				, w_GWChara.m_LineOrder
				, w_GWChara.m_TakeOver
				, 0 );
		}

		w_GWChara = null;
	}

	//--------------------------------------------------------------------------------
	// データを読み出してから途中開始・復帰・リトライするとき
	// キャラ情報のインポート
	public void ImportSaveGame()
	{
		GameSaveData ret_sd = SingletonMonoBehaviour<GameSave>.Instance.GetData;

		for( int i=0; i<ret_sd.CharaNum(); i++ )
		{
			GWChara w_GWChara = new GWChara();

			SaveValueToGWChara( ret_sd.CharaGet(i), ret_sd.CharaParamGet(i), ref w_GWChara );

			// Records are restored in save order and numbered again from the handle counter.
			AddCharaData( w_GWChara );
		}

		// 軌跡
		m_GWCharaRoute.ImportSaveGame();
	}
	// 行列最後尾のキャラのデータを出力
	public void ExportSaveGame()
	{
		GameSaveData ret_sd = SingletonMonoBehaviour<GameSave>.Instance.GetData;

		// Both lists are cleared together because GWCharaToSaveValue appends the param as a side
		// effect, which keeps index i of the values and the params aligned.
		ret_sd.CharaClear();
		ret_sd.CharaParamClear();


		foreach( GWChara w_GWChara in m_GWCharaList)
		{
			int value;

			value = GWCharaToSaveValue( w_GWChara );

			ret_sd.CharaAdd( value );
		}

		// 軌跡
		m_GWCharaRoute.ExportSaveGame();
	}

	// リトライ用データ出力
	public void ExportSaveGameRetry()
	{
		// 行列最後尾になるキャラを整理
		int w_LineOrder = 1;
		// Edits the live records in place. Records without takeover are left unchanged but are
		// still exported.
		foreach( GWChara w_GWChara in m_GWCharaList)
		{
			// 連れて行くキャラではなければ処理しない
			// しかしデータは残す為、次のキャラに対して処理を続ける
			if( !w_GWChara.m_TakeOver )
			{
				continue;
			}

			w_GWChara.m_Dir			= GameDef.MapObjDir.Down;
			// Takeover records at list positions 3 and 7 become line orders 1 and 2.
			w_GWChara.m_LineOrder	= w_LineOrder++;
			w_GWChara.m_Hp			= 0;
			w_GWChara.m_MapOut		= false;
			w_GWChara.m_TakeOver	= true;
			w_GWChara.m_Insert		= false;
			w_GWChara.m_param		= 0;
		}

		// 整理し終えたデータを出力
		ExportSaveGame();
	}

	// クリア用データ出力
	public void ExportSaveGameClear()
	{
	 	// Sorting copies leaves the live list's order, and therefore its handles, untouched.
	 	List<GWChara> w_GWCharaList = new List<GWChara>();
		foreach( GWChara w_GWChara in m_GWCharaList )
		{
			GWChara w_Chara = new GWChara();
			w_Chara.Copy( w_GWChara );
			w_GWCharaList.Add( w_Chara );
		}

		// Takeover records come first, then records are ordered by ascending line order. A
		// takeover record with order 2 precedes a non-takeover record with order 1. List.Sort is
		// not stable, so records with equal keys may swap.
		w_GWCharaList.Sort( (GWChara a, GWChara b) => 
		                   {
							if( a.m_TakeOver && !b.m_TakeOver ) 
							{
								return -1;
							}
							if( !a.m_TakeOver && b.m_TakeOver ) 
							{
								return 1;
							}
							return a.m_LineOrder - b.m_LineOrder;
		});

		GameSaveData gameSaveData = SingletonMonoBehaviour<GameSave>.Instance.GetData;

		gameSaveData.CharaClear();
		gameSaveData.CharaParamClear();

		foreach( GWChara w_GWChara in w_GWCharaList)
		{
			int value = GWCharaToSaveValue( w_GWChara );

			gameSaveData.CharaAdd( value );
		}

		// 軌跡
		m_GWCharaRoute.ExportSaveGame();
	}

	//--------------------------------------------------------------------------------
	// GWCharaの値をセーブデータ形式にエンコードする
	int GWCharaToSaveValue( GWChara _GWChara )
	{
		GameSaveData ret_sd = SingletonMonoBehaviour<GameSave>.Instance.GetData;

		int intValue = 0;
		int intBitPos = 0;

		// Fields are packed in a fixed order with widths 5, 11, 2, 7, 1, 2, 1, 1 and 1, for 31
		// bits in all. SaveValueToGWChara must read them in the same order and widths.
		intValue |= SaveDataBase.Int2Bit( (int)_GWChara.m_Enum, 5, ref intBitPos );		// キャラ種別     32種類:5bit
		intValue |= SaveDataBase.Int2Bit( (int)_GWChara.m_AtrID, 11, ref intBitPos );	// 切ってセーブ   2048
		intValue |= SaveDataBase.Int2Bit( (int)_GWChara.m_Dir, 2, ref intBitPos );		// 切ってセーブ   4種類:2bit
		intValue |= SaveDataBase.Int2Bit( (int)_GWChara.m_LineOrder, 7, ref intBitPos );		// 切ってセーブ   128

		// プレイヤーが不可視になるバグ対応
		if( _GWChara.m_Enum == GameDef.MapObjChara.C_001 )
		{
			// The player's record is always saved as visible, whatever m_Visible holds.
			intValue |= SaveDataBase.Int2Bit( 1, 1, ref intBitPos );			// 表示        2種類:1bit
		}
		else
		{
			intValue |= SaveDataBase.Int2Bit( _GWChara.m_Visible?1:0, 1, ref intBitPos );			// 表示        2種類:1bit
		}

		intValue |= SaveDataBase.Int2Bit( _GWChara.m_Hp, 2, ref intBitPos );			// 切ってセーブ   4種類:2bit
		intValue |= SaveDataBase.Int2Bit( _GWChara.m_Insert?1:0, 1, ref intBitPos );				// 切ってセーブ   2種類:1bit
		intValue |= SaveDataBase.Int2Bit( _GWChara.m_MapOut?1:0, 1, ref intBitPos );				// 切ってセーブ   2種類:1bit
		intValue |= SaveDataBase.Int2Bit( _GWChara.m_TakeOver?1:0, 1, ref intBitPos );				// 切ってセーブ   2種類:1bit


		// 汎用パラメータ
		int intValue2 = 0;
		intValue2 = _GWChara.m_param;

		// Appends to the save's param list on every call. Callers must pair each call with exactly
		// one CharaAdd.
		ret_sd.CharaParamAdd( intValue2 );

		return intValue;
	}

	// セーブデータの値をGWCharaの状態にデコードする
	void SaveValueToGWChara( int value, int param, ref GWChara _GWChara )
	{
		int intBitPos = 0;

		// Leaves m_Handle and m_CharaParts untouched. Callers that pass the record to AddCharaData
		// get a new handle.
		_GWChara.m_Enum		 			= (GameDef.MapObjChara)SaveDataBase.Bit2Int( value, 5, ref intBitPos );		// キャラ種別     32種類:5bit
		_GWChara.m_AtrID				= SaveDataBase.Bit2Int( value, 11, ref intBitPos );	// 切ってセーブ   2048
		_GWChara.m_Dir					= (GameDef.MapObjDir)SaveDataBase.Bit2Int( value, 2, ref intBitPos );		// 切ってセーブ   4種類:2bit
		_GWChara.m_LineOrder			= SaveDataBase.Bit2Int( value, 7, ref intBitPos );		// 切ってセーブ   128
		_GWChara.m_Visible				= ( SaveDataBase.Bit2Int( value, 1, ref intBitPos )==0 ) ? false : true;			// 表示        2種類:1bit
		_GWChara.m_Hp					= SaveDataBase.Bit2Int( value, 2, ref intBitPos );			// 切ってセーブ   4種類:2bit
		_GWChara.m_Insert				= ( SaveDataBase.Bit2Int( value, 1, ref intBitPos )==0 ) ? false : true;				// 切ってセーブ   2種類:1bit
		_GWChara.m_MapOut				= ( SaveDataBase.Bit2Int( value, 1, ref intBitPos )==0 ) ? false : true;				// 切ってセーブ   2種類:1bit
		_GWChara.m_TakeOver				= ( SaveDataBase.Bit2Int( value, 1, ref intBitPos )==0 ) ? false : true;				// 切ってセーブ   2種類:1bit

		// 汎用パラメータ
		_GWChara.m_param		= param;
	}

	//--------------------------------------------------------------------------------
	// システム側問い合わせ関数

	// マップ外に出たメンバーがいる
	public bool IsMapOutExist()
	{
		foreach( GWChara w_GWChara in m_GWCharaList )
		{
			if( w_GWChara.m_MapOut == true )
			{
				return true;
			}
		}
		return false;
	}
	// 指定キャラが行列にいるか
	public bool IsCharaExist( GameDef.MapObjChara _Chara )
	{
		// Checks every record regardless of line order, unlike LineCharaNum, which counts only
		// records with order above 0.
		foreach( GWChara w_GWChara in m_GWCharaList )
		{
			if( w_GWChara.m_Enum == _Chara )
			{
				return true;
			}
		}
		return false;
	}

	// 指定キャラが行列にいる数
	public int LineCharaNum( GameDef.MapObjChara _Chara )
	{
		int w_Num = 0;

		foreach( GWChara w_GWChara in m_GWCharaList )
		{
			if( w_GWChara.m_LineOrder > 0 )
			{
				if( w_GWChara.m_Enum == _Chara )
				{
					w_Num++;
				}
			}
		}

		return w_Num;
	}

	//--------------------------------------------------------------------------------
	// 全メンバー走査
	public void ForEach( Callback _callback)
	{
		foreach( GWChara w_GWChara in m_GWCharaList )
		{
			// Returning false stops the scan. The callback must not add to the list, because
			// modifying a List during foreach throws.
			if( ! _callback(w_GWChara) )
			{
				break;
			}
		}
	}
}
