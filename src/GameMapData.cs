/*
 * Turns one map's grid of symbol strings, from downloaded text or a locally loaded table, into a
 * flat list of MapDataPrimitive entries, then re-centres their coordinates on the area enclosed by
 * the border and gate cells. The Build methods copy that list into a GameMapAtr grid as flags, and
 * BuildFixed also drops overlapping fixed objects. AddRandomChara and AddRandomGimmick then draw
 * free cells from m_LocateList, which MakeLocateList builds from the attribute flags in
 * GameMainData's m_GameMapAtr, so placement only sees cells flagged by earlier builds. All of this
 * state lives in the lazily created singleton, and the drop-spot getters read the same list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//
// Native : マップデータを保持して動作する
//

[Serializable] public class GameMapData
{
//	module static.

	static private GameMapData instance = null;

//	module property.

	public readonly int	GATE17_OFFSET = -2;

	static public GameMapData Instance
	{
		get {
			// The first access creates the instance and runs Init, so the list exists before any
			// Setup call.
			if( instance == null )
			{
				instance = new GameMapData();
				instance.Init();
			}
			return instance;
		}
	}

	public List<MapDataPrimitive> MapDataList{
		get
		{
			return m_MapDataList;
		}
	}

	public string MapCode{
		get
		{
			return m_MapCode;
		}
	}

	public int CellNumW{
		get
		{
			return m_CellNumW;
		}
	}

	public int CellNumH{
		get
		{
			return m_CellNumH;
		}
	}

	public int CellL{
		get
		{
			return m_CellL;
		}
	}

	public int CellR{
		get
		{
			return m_CellR;
		}
	}

	public int CellT{
		get
		{
			return m_CellT;
		}
	}

	public int CellB{
		get
		{
			return m_CellB;
		}
	}

	[SerializeField] public string MapDataDirect
	{
		get;
		set;
	}

	[SerializeField] public string MapDataRevision
	{
		get;
		set;
	}

	[SerializeField] public Dictionary<string,string> MapDataSub
	{
		get;
		set;
	}

//	class MapDataPrimitive

	[Serializable] public class MapDataPrimitive
	{
	//	public property.

		public int						m_CellX;
		public int						m_CellY;
		public GameDef.MapObjDir		m_Dir;
		public GameDef.MapObjCategory	m_Category;
		public int						m_Enum;
		public int						m_Param;
		/// <summary>
		/// Set by SetupNoMapObj; BuildFixed removes entries that have this flag set.
		/// </summary>
		public bool						m_Remove;
	};

//	module property.

	private	List<MapDataPrimitive>	m_MapDataList;
	private	string	m_MapCode;
	private	int		m_CellNumW;
	private	int		m_CellNumH;
	/// <summary>
	/// m_CellL..m_CellB lie one cell outside the bounding box of the border and gate cells, and
	/// keep the raw table coordinates from before re-centring.
	/// </summary>
	private	int		m_CellL;
	private	int		m_CellR;
	private	int		m_CellT;
	private	int		m_CellB;

	/// <summary>
	/// Indices of cells still free for random placement; TakeLocateListRandom removes each index it
	/// hands out.
	/// </summary>
	[SerializeField] private List<int>	m_LocateList;

//	module method.

	public void		Init()
	{
		// An existing list is kept rather than cleared, while the locate list is replaced on every
		// call.
		if( m_MapDataList == null )
		{
			m_MapDataList = new List<MapDataPrimitive>();
		}
	//	クリアしない
		m_LocateList = new List<int>();
	}

	public void		Release()
	{
		// Setup and the Build methods use the list with no null check, so Init must run again
		// before the next load.
		m_MapDataList = null;
	}

	//
	// 直指定(ダウンロード設定)
	//

	public void		SetupByDirect(string _MapCode)
	{
		// Parses MapDataDirect into a fresh table, then clears it after setup, so each direct load
		// needs the text to be assigned again.
		var		tsv	= new TsvGameMapData();
		tsv.m_rowdata = MapDataDirect;
		tsv.m_data = tsv.Parse<TsvGameMapDataRecord>(MapDataDirect);
		Setup(_MapCode, tsv);
		MapDataDirect = null;
	}
		
	//
	// ローカルデータから
	//

	public void		SetupByCsv(string _MapCode)
	{
		var		tsv	= SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvGameMapData, TsvGameMapDataRecord>();
		Setup(_MapCode, tsv);
	}

	//
	// 共通
	//

	void			Setup(string _MapCode, TsvGameMapData _TsvGameMapData)
	{
		// The map code must name an entry in the table; rows strictly between its top and end rows
		// are read, and each cell's column and row index become raw x and y.
		m_MapCode = _MapCode;
		m_MapDataList.Clear();
		_TsvGameMapData.SetupMapEntryList();

		TsvGameMapData.MapEntry		mapentry = _TsvGameMapData.FindMapEntry(m_MapCode);

		DebugCommon.Log(mapentry.MapCode+":"+mapentry.TopRowIndex+","+mapentry.EndRowIndex);

		for( int y = mapentry.TopRowIndex+1 ; y < mapentry.EndRowIndex ; y++ )
		{
			string[]	Cells = _TsvGameMapData.m_data[y].m_Cells;
			for( int x = 0 ; x < Cells.Length ; x++ )
			{
				ImportOne(x, y, Cells[x]);
			}
		}

		//
		// Fixed/B_001-B_002に囲まれる領域の大きさを算出する
		//

		m_CellNumW = 0;
		m_CellNumH = 0;
	
		// These start values make any real coordinate replace them. With no border or gate cell,
		// the width works out to 0 − 9999999 + 1, which is negative, and the error below is
		// logged.
		int		CellL = 9999999;
		int		CellR = 0;
		int		CellT = 9999999;
		int		CellB = 0;

		foreach( var obj in m_MapDataList )
		{
			// X symbols become Fixed 0 or 1, and gate G_16 becomes Gimmick 16; only these three
			// kinds define the playable rectangle.
			if( ( obj.m_Category == GameDef.MapObjCategory.Fixed && obj.m_Enum == 0 ) ||
				( obj.m_Category == GameDef.MapObjCategory.Fixed && obj.m_Enum == 1 ) ||
				( obj.m_Category == GameDef.MapObjCategory.Gimmick && obj.m_Enum == 16 ) )
			{
				if( CellL > obj.m_CellX ){ CellL = obj.m_CellX; }
				if( CellR < obj.m_CellX ){ CellR = obj.m_CellX; }
			
				if( CellT > obj.m_CellY ){ CellT = obj.m_CellY; }
				if( CellB < obj.m_CellY ){ CellB = obj.m_CellY; }
			}
		}

		m_CellL = CellL - 1;
		m_CellR = CellR + 1;
		m_CellT = CellT - 1;
		m_CellB = CellB + 1;
		m_CellNumW = CellR - CellL + 1;
		m_CellNumH = CellB - CellT + 1;

		DebugCommon.Log("BorderL="+CellL+",BorderR="+CellR);
		DebugCommon.Log("BorderT="+CellT+",BorderB="+CellB);
		DebugCommon.Log("CellNumW="+m_CellNumW+",CellNumH="+m_CellNumH);

		if( m_CellNumW < 0 )
		{
			DebugCommon.LogError("GameMapData.Setup error. CellNumW < 0. mapcode="+_MapCode);
		}
		if( m_CellNumH < 0 )
		{
			DebugCommon.LogError("GameMapData.Setup error. CellNumH < 0. mapcode="+_MapCode);
		}
		// An odd count is needed so one cell sits exactly in the middle. For example, L=2 and R=8
		// give W=7 and CenterX = 7/2 + 2 = 5.
		if( ( m_CellNumW & 0x0001 ) == 0 )
		{
			DebugCommon.LogError("GameMapData.Setup error. CellNumWが偶数値. mapcode="+_MapCode);
		}
		if( ( m_CellNumH & 0x0001 ) == 0 )
		{
			DebugCommon.LogError("GameMapData.Setup error. CellNumHが偶数値. mapcode="+_MapCode);
		}
	
		int		CenterX = m_CellNumW / 2 + CellL;
		int		CenterY = m_CellNumH / 2 + CellT;

		DebugCommon.Log("CenterX="+CenterX+",CenterY="+CenterY);

		//
		// 基準を求められたので、これでセルの座標をつける
		//

		foreach( var obj in m_MapDataList )
		{
			// The centre cell becomes (0,0). Y is negated so that rows higher in the table get
			// larger y; in the example, row CenterY−1 becomes y=1.
			obj.m_CellX -= CenterX;
			obj.m_CellY  = -( obj.m_CellY - CenterY );
		}
	}

	/// <summary>
	/// Maps a symbol's prefix to a category and enum. Prefixes that match no case add nothing, and
	/// one cell may add several entries.
	/// </summary>
	void		ImportOne(int x, int y, string _Symbol)
	{
		string	  Prefix;
		int	 	  Enum;
		GameDef.MapObjDir	Dir;
		int		  Param = 0;

		SplitSymbol(_Symbol, out Prefix, out Enum, out Dir, out Param);

		//
		// マップ外周
		//

		switch( Prefix )
		{
		case "X":
			switch( Enum )
			{
			// X_1..X_6 fold into two border kinds, 0 and 1, with the digit choosing a direction.
			// Any other X number keeps its parsed enum and direction.
			case 1: Dir = GameDef.MapObjDir.Right;	Enum = 0;	break;
			case 2: Dir = GameDef.MapObjDir.Up;		Enum = 0;	break;
			case 3: Dir = GameDef.MapObjDir.Down;	Enum = 1;	break;
			case 4: Dir = GameDef.MapObjDir.Right;	Enum = 1;	break;
			case 5: Dir = GameDef.MapObjDir.Left;	Enum = 1;	break;
			case 6: Dir = GameDef.MapObjDir.Up;		Enum = 1;	break;
			}
			AddMapDataPrimitive( x, y, Dir, GameDef.MapObjCategory.Fixed, Enum );
			break;

		case "O":
			// O_n becomes Fixed n+1, so O_1 is 2. This keeps map objects at 2 or above, apart from
			// border kinds 0 and 1, which is the split BuildFixed and BuildOuter rely on.
			AddMapDataPrimitive( x, y, Dir, GameDef.MapObjCategory.Fixed, 2 + Enum - 1 );
			break;

		case "G":
			if( Enum == 5 )
			{
				if( Dir == GameDef.MapObjDir.Right ){	Enum = 18;	}
				if( Dir == GameDef.MapObjDir.Down ){	Enum = 19;	}
				Dir = GameDef.MapObjDir.Up;
			}
			if( Enum == 6 )
			{
				if( Dir == GameDef.MapObjDir.Right ){	Param = 1;	}
				if( Dir == GameDef.MapObjDir.Down ){	Param = 0;	}
			}
			if( Enum == 7 )
			{
				// The default Param is the third field's number. For G_7 it is overwritten from
				// the direction, so G_7_1 (Up) ends with Param 5.
				switch( Dir )
				{
				case GameDef.MapObjDir.Up:		Param = 5;	break;
				case GameDef.MapObjDir.Down:	Param = 4;	break;
				case GameDef.MapObjDir.Right:	Param = 3;	break;
				case GameDef.MapObjDir.Left:	Param = 2;	break;
				case (GameDef.MapObjDir)4:		Param = 1;	break;
				}
			}
			if( Enum == 20 )
			{
				AddMapDataPrimitive( x, y, GameDef.MapObjDir.Down, GameDef.MapObjCategory.Chara, 20 );
			}
			AddMapDataPrimitive( x, y, Dir, GameDef.MapObjCategory.Gimmick, Enum, Param );
			if( Enum == 16 )
			{
				// GATE17_OFFSET is −2 rows in table coordinates, which after the Y flip in Setup
				// puts gimmick 17 two cells above the gate.
				AddMapDataPrimitive( x,  y + GATE17_OFFSET, Dir, GameDef.MapObjCategory.Gimmick, 17 );
			}
			break;

		case "C":
			AddMapDataPrimitive( x, y, GameDef.MapObjDir.Down, GameDef.MapObjCategory.Chara, Enum, Param );
			break;

		case "#NG#":
			AddMapDataPrimitive( x, y, GameDef.MapObjDir.Up, GameDef.MapObjCategory.Hidden, 1 );
			break;

		case "*Item*":
			AddMapDataPrimitive( x, y, GameDef.MapObjDir.Up, GameDef.MapObjCategory.KakinItem, 1 );
			break;
		case "SB":
			// SB and MO share the MapItem category; Param 1 or 2 is what GetSeishunBallFall and
			// GetGoldFall filter on.
			AddMapDataPrimitive( x, y, GameDef.MapObjDir.Down, GameDef.MapObjCategory.MapItem, Enum, 1 );
			break;
		case "MO":
			AddMapDataPrimitive( x, y, GameDef.MapObjDir.Down, GameDef.MapObjCategory.MapItem, Enum, 2 );
			break;
		}
	}

	void	SplitSymbol(string _Symbol, out string _Prefix, out int _EnumSpec, out GameDef.MapObjDir _Dir, out	int _Param)
	{
		// Fields are split on '_'. "C_12_3" gives prefix "C", enum 12, direction Right and Param
		// 3. A missing second field leaves the enum at 1.
		string[]	record = _Symbol.Split('_');

		_Prefix = record[0];

		_EnumSpec  = 1;
		if( record.Length > 1 )
		{
			_EnumSpec = StringConvert.GetInt(record[1],0);
		}
		
		_Dir    = GameDef.MapObjDir.Up;
		_Param  = 0;
		if( record.Length > 2 )
		{
			// Direction codes other than 1–5 keep Up, while Param still takes the third field's
			// number either way.
			switch( record[2] )
			{
			case "1": _Dir = GameDef.MapObjDir.Up;		break;
			case "2": _Dir = GameDef.MapObjDir.Down;	break;
			case "3": _Dir = GameDef.MapObjDir.Right;	break;
			case "4": _Dir = GameDef.MapObjDir.Left;	break;
			case "5": _Dir = (GameDef.MapObjDir)4;		break;
			}
			_Param = StringConvert.GetInt(record[2],0);
		}
	}

	void	AddMapDataPrimitive(int _x, int _y, GameDef.MapObjDir _Dir, GameDef.MapObjCategory _Category, int _EnumSpec, int _Param = 0 )
	{
		MapDataPrimitive	prmap = new MapDataPrimitive();

		prmap.m_CellX = _x;
		prmap.m_CellY = _y;
		prmap.m_Dir = _Dir;
		prmap.m_Category = _Category;
		prmap.m_Enum = _EnumSpec;
		prmap.m_Param = _Param;
		prmap.m_Remove = false;

		m_MapDataList.Add( prmap );
	}

	/// <summary>
	/// Marks border cells with a map object and the Border flag, and gate cells with Gate.
	/// SetupOuter and SetupOuterFar run only after every border and gate flag is set.
	/// </summary>
	public	void	BuildOuter(ref GameMapAtr _MapAtr)
	{
		foreach( MapDataPrimitive obj in m_MapDataList )
		{
			if( obj.m_Category == GameDef.MapObjCategory.Fixed )
			{
				if( obj.m_Enum == 0 || obj.m_Enum == 1 )
				{
					int		AtrID = GameMapAtr.CellXYToAtrID( obj.m_CellX, obj.m_CellY );
					_MapAtr.SetMapObj( AtrID, obj.m_Category, 0 );
					_MapAtr.SetMapAtrFlagsOn( AtrID, GameMapAtr.AtrFlags.Border );
				}
			}
			if( obj.m_Category == GameDef.MapObjCategory.Gimmick )
			{
				if( obj.m_Enum == 16 )
				{
					int		AtrID = GameMapAtr.CellXYToAtrID( obj.m_CellX, obj.m_CellY );
					_MapAtr.SetMapAtrFlagsOn( AtrID, GameMapAtr.AtrFlags.Gate );
				}
			}
		}

		_MapAtr.SetupOuter();
		_MapAtr.SetupOuterFar();
	}

	public	void	BuildFixed(ref GameMapAtr _MapAtr)
	{
		// Must run before the flagging loop so that overlap marks exist. Marked objects are still
		// flagged in this loop, and they leave the list only in the reverse pass below, which
		// walks backwards so RemoveAt does not shift indices still to be visited.
		SetupNoMapObj();

		foreach( MapDataPrimitive obj in m_MapDataList )
		{
			if( obj.m_Category != GameDef.MapObjCategory.Fixed )
				continue;

			if( obj.m_Enum >= 2 )
			{
				int		AtrID = GameMapAtr.CellXYToAtrID( obj.m_CellX, obj.m_CellY );
				_MapAtr.SetMapObj( AtrID, obj.m_Category, 0 );
				_MapAtr.SetMapAtrFlagsOn( AtrID, GameMapAtr.AtrFlags.MapObj | GameMapAtr.AtrFlags.Deny | GameMapAtr.AtrFlags.NpcDeny );
			}
		}
		// 削除
		for( int i = m_MapDataList.Count-1 ; i >= 0 ; i-- )
		{
			if( m_MapDataList[i].m_Remove )
			{
				m_MapDataList.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// For the twelve listed fixed kinds, in list order, each object reserves one neighbour cell.
	/// Any later listed object whose own cell is already reserved is marked for removal.
	/// </summary>
	private	void	SetupNoMapObj()
	{
		List<int>	ng_list = new List<int>();

		foreach( MapDataPrimitive obj in m_MapDataList )
		{
			if( obj.m_Category != GameDef.MapObjCategory.Fixed )
				continue;

			if( obj.m_Enum >= 2 )
			{
				switch( (GameDef.MapObjFixed)obj.m_Enum )
				{
				case GameDef.MapObjFixed.F_018:
				case GameDef.MapObjFixed.F_021:
				case GameDef.MapObjFixed.F_028:
				case GameDef.MapObjFixed.F_031:
				case GameDef.MapObjFixed.F_035:
				case GameDef.MapObjFixed.F_038:
				case GameDef.MapObjFixed.F_041:
				case GameDef.MapObjFixed.F_044:
				case GameDef.MapObjFixed.F_004:
				case GameDef.MapObjFixed.F_006:
				case GameDef.MapObjFixed.F_000:
				case GameDef.MapObjFixed.F_024:
					break;
				default:
					continue;
				}
				if( ng_list.Contains(GameMapAtr.CellXYToAtrID( obj.m_CellX, obj.m_CellY ) ) )
				{
					obj.m_Remove = true;
					continue;
				}
				// With no Right bit in its direction, the object reserves the cell at x+1;
				// otherwise it reserves y−1, the row below in the re-centred frame.
				if( ( obj.m_Dir & GameDef.MapObjDir.Right ) == 0 )
				{
					ng_list.Add(GameMapAtr.CellXYToAtrID( obj.m_CellX + 1, obj.m_CellY ));
				}
				else
				{
					ng_list.Add(GameMapAtr.CellXYToAtrID( obj.m_CellX, obj.m_CellY - 1 ));
				}
			}
		}
		ng_list = null;
	}

	public	void	BuildNG(ref GameMapAtr _MapAtr)
	{
		foreach( MapDataPrimitive obj in m_MapDataList )
		{
			if( obj.m_Category != GameDef.MapObjCategory.Hidden )
				continue;

			int		AtrID = GameMapAtr.CellXYToAtrID( obj.m_CellX, obj.m_CellY );

			_MapAtr.SetMapAtrFlagsOn( AtrID, GameMapAtr.AtrFlags.LocateNG );
		}
	}

//;
//; マップランダム配置
//;

	public	void	AddRandomChara()
	{
		// The spawn table row comes from the map-queue entry for GameStageData's current MapCode,
		// and the random character list from that row's RandomID.
		Instance.MakeLocateList();

		var mapque	= SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblMapque, TsvRecMapque>(); 

		TsvRecMapque	mapnow = mapque.Find( GameStageData.Instance.MapCode );

		TsvTblRandomCharacter cha = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblRandomCharacter,TsvRecRandomCharacter>();

		TsvRecRandomCharacter	ChaList = cha.Find( mapnow.RandomID );

		for( int i = 0 ; i < ChaList.RAMDOM_CHARA_MAX ; i++ )
		{
			TsvRecRandomCharacter.CharacterInfo P = ChaList.Chara[i];

			if( P == null )
				continue;

			string		CharaName = P.CharaID;
			
			if( CharaName == null )
				continue;

			if( CharaName.Equals("-") )
				continue;

			// An ID that reads as 0 is treated as invalid and logged; empty slots, null IDs and
			// "-" are skipped without logging.
			int	CharaId = StringConvert.GetSym2Int(CharaName, "C_", 0);

			if( CharaId == 0 )
			{
				DebugCommon.LogError("RandomCharacter.txt:"+ mapnow.RandomID +":キャラIDが不正->"+CharaName);
				continue;
			}

			for( int num = P.Num, n = 0  ; n < num ; n++ )
			{
				// Each draw removes its cell, so no two placements share a cell. Once the list is
				// empty, each remaining placement logs an error and is skipped.
				int	cell  = Instance.TakeLocateListRandom();

				if( cell < 0 )
				{
					DebugCommon.LogError("no more locate Chara!!");
					continue;
				}
				int	cellx,celly;
				GameMapAtr.AtrIDToCellXY( cell, out cellx, out celly );
				AddMapDataPrimitive( cellx, celly, GameDef.MapObjDir.Down, GameDef.MapObjCategory.Chara, CharaId );
			}
		}
	}

	public	void	AddRandomGimmick()
	{
		// Passing true lets gimmicks land on cells held by characters, except those whose enum is
		// 1.
		Instance.MakeLocateList(true);
	
		var mapque	= SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblMapque, TsvRecMapque>(); 
		TsvRecMapque	mapnow = mapque.Find( GameStageData.Instance.MapCode );

		for( int i = 0 ; i < mapnow.GimmickList.Count ; i++ )
		{
			var P = mapnow.GimmickList[i];
	
			string	GimmickName = P.GimmickID;
			
			if( GimmickName == null )
				continue;

			int	GimmickId = StringConvert.GetSym2Int(GimmickName, "G_", 0);

			if( GimmickId == 0 )
				continue;

			for( int num = P.AprNum, n = 0  ; n < num ; n++ )
			{
				int	cell  = Instance.TakeLocateListRandom();

				if( cell < 0 )
				{
					DebugCommon.LogError("no more locate Random Gimmick!!");
					continue;
				}
				int	cellx,celly;
				GameMapAtr.AtrIDToCellXY( cell, out cellx, out celly );
				AddMapDataPrimitive( cellx, celly, GameDef.MapObjDir.Down, GameDef.MapObjCategory.Gimmick, GimmickId );
			}
		}
	}

	public void		MakeLocateList(bool _IgnoreNpc = false)
	{
		// Starts with every cell index and sets excluded cells to −1. Cells flagged Outer, Border
		// or MapObj are excluded, as are cells occupied by most object categories, so only indices
		// ≥ 0 reach the list.
		int		CellNum = GameDef.CELL_H_MAX * GameDef.CELL_W_MAX;

		int[]	TempWork = new int[CellNum];

		for( int i = 0 ; i < CellNum ; i++ )
		{
			TempWork[i] = i;

		//	元がOUTERもしくはBORDERかMAPOBJ
			if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.TestMapAtrFlags( i, GameMapAtr.AtrFlags.Outer | GameMapAtr.AtrFlags.Border | GameMapAtr.AtrFlags.MapObj ) )
			{
				TempWork[i] = -1;
			}
		}

		foreach( MapDataPrimitive obj in Instance.MapDataList )
		{
			int		ArID = GameMapAtr.CellXYToAtrID( obj.m_CellX, obj.m_CellY );

			switch( obj.m_Category )
			{
			case GameDef.MapObjCategory.Fixed:
			case GameDef.MapObjCategory.Gimmick:
			case GameDef.MapObjCategory.Hidden:
			case GameDef.MapObjCategory.KakinItem:
			case GameDef.MapObjCategory.MapItem:
				TempWork[ArID] = -1;
				break;
			case GameDef.MapObjCategory.Chara:
				// This continue moves on to the next object in the foreach, leaving the cell
				// available.
				if( _IgnoreNpc && obj.m_Enum != 1 )
					continue;
				
				TempWork[ArID] = -1;
				break;
			}
		}

		m_LocateList.Clear();
		for( int i = 0 ; i < CellNum ; i++ )
		{
			if( TempWork[i] >= 0 )
			{
				m_LocateList.Add( TempWork[i] );
			}	
		}

		TempWork = null;
	}

	//
	//カカィンアイテムモデルの落下場所を求める
	//
	public int	GetKakinItemFall()
	{
		// Returns the cell ID of the first KakinItem in list order, or 0 when the list holds none.
		foreach( MapDataPrimitive obj in Instance.MapDataList )
		{
			if( obj.m_Category == GameDef.MapObjCategory.KakinItem )
			{
				return GameMapAtr.CellXYToAtrID( obj.m_CellX, obj.m_CellY );
			}	
		}
		
		return 0;
	}

	//
	//マップアイテム（青春の欠片）の落下場所とIDを求める
	//
	public List<int> GetSeishunBallFall( out List<int> Param )
	{
		// The two lists are parallel: FallList[i] is the cell and Param[i] is the enum from the SB
		// symbol.
		List<int> 	FallList	= new List<int>();
					Param		= new List<int>();
		foreach( MapDataPrimitive obj in Instance.MapDataList )
		{
			if( obj.m_Category == GameDef.MapObjCategory.MapItem && obj.m_Param == 1 )
			{
				Param.Add( obj.m_Enum );
				FallList.Add( GameMapAtr.CellXYToAtrID( obj.m_CellX, obj.m_CellY ) );
			}	
		}
		return FallList;
	}

	//
	//マップアイテム（金塊）の落下場所と数を求める
	//
	public List<int> GetGoldFall( out List<int> Num )
	{
		// Same pairing as the SB lookup, but for MO entries, with Num[i] taking the symbol's enum
		// as a count.
		List<int> 	FallList	= new List<int>();
					Num			= new List<int>();
		foreach( MapDataPrimitive obj in Instance.MapDataList )
		{
			if( obj.m_Category == GameDef.MapObjCategory.MapItem && obj.m_Param == 2 )
			{
				Num.Add( obj.m_Enum );
				FallList.Add( GameMapAtr.CellXYToAtrID( obj.m_CellX, obj.m_CellY ) );
			}	
		}
		return FallList;
	}


	//
	// 配置禁止クリア
	//

	public	void	ClearLocateList()
	{
		m_LocateList.Clear();
	}

	//
	// 配置可能リスト取得
	//

	public int	TakeLocateListRandom()
	{
		// Returns −1 and logs when no cell is left. Otherwise it picks a uniform index, because
		// Random.Range with ints excludes the upper bound, and removes that cell so it cannot be
		// drawn again.
		if( m_LocateList.Count < 1 )
		{
			DebugCommon.LogError("TakeLocateListRandom:no more Locate.");
			return -1;
		}

		int	index	= UnityEngine.Random.Range( 0, m_LocateList.Count );

		int	celli = m_LocateList[ index ];
		
		m_LocateList.RemoveAt(index);

		return celli;
	}
}
