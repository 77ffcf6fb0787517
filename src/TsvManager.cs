using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds the TSV master tables. Add queues a table, RequestTitle or RequestGame loads the queued
/// ones: get_csvhash.php gives each file's MD5, a cached copy (TsvDeviceIO) with that MD5 is read,
/// any other file is fetched through get_csvfile.php and cached. GetCntNotLoad turns 0 when the
/// request is over, loaded or failed; IsError and GetErrorStatus then tell which.
/// </summary>
public class TsvManager : SingletonMonoBehaviour<TsvManager>
{
	/// <summary>
	/// What the manager needs of a table whose record type it does not know (TsvTbl implements it).
	/// </summary>
	public interface ITsvTbl
	{
		string GetFileName();
		int GetRowHeadder();
		string GetRowData();
		void Import( string _rowdata );
	}

	private enum STATE
	{
		NONE = 0,	// 追加済み、要求待ち
		LOAD,		// 要求中
		DONE,		// 読込済み
	}

	private class TsvEntry
	{
		public ITsvTbl	m_Tbl;
		public bool		m_IsLocal;	// Resources から読む(デバッグ)
		public STATE	m_State;
	}

	private Dictionary<Type, TsvEntry>	m_TsvDic;
	private TsvDeviceIO					m_TsvDeviceIO;
	private TsvMD5						m_TsvMD5;
	private TsvTblMission				m_TempTsvMission;

	private NetWorkError.ErrorStatus	m_ErrorStatus;
	private bool						m_IsRequest;
	private bool						m_IsHashRequest;
	private int							m_ReqTotal;
	private int							m_ReqDone;
	private float						m_Progress;

	void Awake()
	{
		if( this != SingletonMonoBehaviour<TsvManager>.Instance ){
			Destroy( this );
			return;
		}
		DontDestroyOnLoad( gameObject );

		m_TsvDic		= new Dictionary<Type, TsvEntry>();
		m_TsvDeviceIO	= gameObject.AddComponent<TsvDeviceIO>();
		m_TsvMD5		= new TsvMD5();
		m_TempTsvMission = null;
		m_ErrorStatus	= NetWorkError.ErrorStatus.SUCCESS;
		m_IsRequest		= false;
	}

	//------------------------------------
	// 登録
	//------------------------------------

	/// <summary>
	/// Queues table T for the next request; true reads it from the local resources instead of the
	/// server. A table already held or queued stays as it is.
	/// </summary>
	public void Add<T>( bool _isLocal ) where T : ITsvTbl, new()
	{
		if( m_TsvDic.ContainsKey( typeof( T ) ) ) return;

		TsvEntry entry	= new TsvEntry();
		entry.m_Tbl		= new T();
		entry.m_IsLocal	= _isLocal;
		entry.m_State	= STATE.NONE;
		m_TsvDic.Add( typeof( T ), entry );
	}

	public void RemoveOne<T>()
	{
		m_TsvDic.Remove( typeof( T ) );
	}

	/// <summary>
	/// Table T once loaded, otherwise null. true loads a table not held from the local resources.
	/// </summary>
	public T GetTsv<T, R>( bool _isLocal ) where T : TsvTbl<R>, new() where R : TsvRecBase, new()
	{
		TsvEntry entry;
		if( m_TsvDic.TryGetValue( typeof( T ), out entry ) && entry.m_State == STATE.DONE ){
			return (T)entry.m_Tbl;
		}
		if( _isLocal == false ) return null;

		T tbl = new T();
		string text = ReadLocal( tbl.m_filename );
		if( text == null ) return null;
		tbl.Import( text );

		entry			= new TsvEntry();
		entry.m_Tbl		= tbl;
		entry.m_IsLocal	= true;
		entry.m_State	= STATE.DONE;
		m_TsvDic[ typeof( T ) ] = entry;
		return tbl;
	}

	public T GetTsv<T, R>() where T : TsvTbl<R>, new() where R : TsvRecBase, new()
	{
		return GetTsv<T, R>( false );
	}

	//------------------------------------
	// 要求
	//------------------------------------

	/// <summary>
	/// Queues the tables the title loads and clears the last error.
	/// </summary>
	public void SetupRequest()
	{
		m_ErrorStatus = NetWorkError.ErrorStatus.SUCCESS;

		Add<TsvTblStageList>( false );
		Add<TsvTblAreaMaster>( false );
		Add<TsvTblWorldMap>( false );
		Add<TsvTblMission>( false );
		Add<TsvTblPointChange>( false );
		Add<TsvTblSeishunBall>( false );
		Add<TsvTblExchange>( false );
		Add<TsvTblTutorial>( false );
		Add<TsvTblItem>( false );
		Add<TsvTblItemLevelParam>( false );
		Add<TsvTblItemLevelUp>( false );
		Add<TsvTblCollectionItem>( false );
		Add<TsvTblCollectionSeries>( false );
		Add<TsvTblRank>( false );
		Add<TsvTblSSEX>( false );
		Add<TsvTblAvatarParts>( false );
		Add<TsvTblAvatarSet>( false );
		Add<TsvTblAvatarEffect>( false );
		Add<TipsMessage>( false );
	}

	/// <summary>
	/// Loads every queued table after asking the server for the current hashes.
	/// </summary>
	public void RequestTitle()
	{
		m_IsHashRequest = true;
		Request();
	}

	/// <summary>
	/// Loads every queued table; the hashes are asked again only for a file the last list lacks.
	/// </summary>
	public void RequestGame()
	{
		Request();
	}

	private void Request()
	{
		m_ErrorStatus = NetWorkError.ErrorStatus.SUCCESS;
		if( m_IsRequest == false ){
			m_ReqTotal	= 0;
			m_ReqDone	= 0;
			m_Progress	= 0.0f;
		}
		// 状態は呼んだその場で変える(直後の GetCntNotLoad が数えるように)
		foreach( TsvEntry entry in m_TsvDic.Values ){
			if( entry.m_State != STATE.NONE ) continue;
			entry.m_State = STATE.LOAD;
			m_ReqTotal++;
		}
		if( m_IsRequest == false ){
			m_IsRequest = true;
			StartCoroutine( IRequest() );
		}
	}

	private IEnumerator IRequest()
	{
		bool isHashDone = false;
		for( ; ; )
		{
			TsvEntry entry = null;
			foreach( TsvEntry e in m_TsvDic.Values ){
				if( e.m_State == STATE.LOAD ){ entry = e; break; }
			}
			if( entry == null ) break;

			string filename = entry.m_Tbl.GetFileName();

			// デバッグ用ローカルデータ
			if( entry.m_IsLocal ){
				string local = ReadLocal( filename );
				if( local == null ){
					RequestError( NetWorkError.ErrorStatus.TSV_INVALID );
					break;
				}
				ImportEntry( entry, local );
				continue;
			}

			// ハッシュ一覧
			// 一覧にないファイルのために一回だけ取り直す
			if( m_IsHashRequest || ( isHashDone == false && m_TsvMD5.IsEntry( filename ) == false ) ){
				m_IsHashRequest = false;
				isHashDone = true;
				NWCsvHashData nwHash = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWCsvHashData>();
				nwHash.Connect();
				while( nwHash.isDone() == false ){
					m_Progress = ( m_ReqDone + nwHash.GetProgress() * 0.5f ) / Math.Max( m_ReqTotal, 1 );
					yield return null;
				}
				if( nwHash.isError() ){
					RequestError( nwHash.GetErrorStatus() );
					SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWCsvHashData>();
					break;
				}
				// NWCsvHashData は残す(GameTitle がリビジョンを読む)
				m_TsvMD5.Clear();
				foreach( KeyValuePair<string, string> kv in nwHash.GetRespons.HashDic ){
					m_TsvMD5.Entry( kv.Key, kv.Value );
				}
			}

			// キャッシュが同じハッシュならそれを使う
			string md5 = m_TsvMD5.GetEntryMd5( filename );
			if( md5 != null ){
				string cache = m_TsvDeviceIO.ReadFileMD5( filename, md5 );
				if( cache.Length > 0 ){
					ImportEntry( entry, cache );
					continue;
				}
			}

			// サーバーから取得
			NWCsvData nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWCsvData>();
			nw.Connect( filename );
			while( nw.isDone() == false ){
				m_Progress = ( m_ReqDone + nw.GetProgress() ) / Math.Max( m_ReqTotal, 1 );
				yield return null;
			}
			NetWorkError.ErrorStatus status = nw.GetErrorStatus();
			string text = nw.GetRespons.CSVData;
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWCsvData>();
			if( NetWorkError.IsStatusSuccess( status ) == false ){
				RequestError( status );
				break;
			}

			if( md5 != null ){
				if( m_TsvDeviceIO.WriteFileMD5( filename, text, md5 ) == false ){
					RequestError( NetWorkError.ErrorStatus.TSV_INVALID );
					break;
				}
			}else{
				m_TsvDeviceIO.WriteFile( filename, text );
			}
			ImportEntry( entry, text );
		}

		m_Progress	= 1.0f;
		m_IsRequest	= false;
	}

	private void ImportEntry( TsvEntry _entry, string _text )
	{
		_entry.m_Tbl.Import( _text );
		_entry.m_State = STATE.DONE;
		m_ReqDone++;
		m_Progress = (float)m_ReqDone / Math.Max( m_ReqTotal, 1 );
		DebugCommon.Log( "TsvManager load:" + _entry.m_Tbl.GetFileName() );
	}

	/// <summary>
	/// Ends the request: the tables not loaded go back to waiting for the next one.
	/// </summary>
	private void RequestError( NetWorkError.ErrorStatus _status )
	{
		DebugCommon.LogWarning( "TsvManager request error:" + _status );
		m_ErrorStatus = _status;
		foreach( TsvEntry entry in m_TsvDic.Values ){
			if( entry.m_State == STATE.LOAD ) entry.m_State = STATE.NONE;
		}
	}

	private string ReadLocal( string _filename )
	{
		TextAsset asset = Resources.Load( _filename ) as TextAsset;
		if( asset == null ){
			DebugCommon.LogError( "TsvManager local data none:" + _filename );
			return null;
		}
		return asset.text;
	}

	//------------------------------------
	// 状態
	//------------------------------------

	public float GetProgress()
	{
		return m_Progress;
	}

	/// <summary>
	/// Tables the running request has still to load; 0 once it is over.
	/// </summary>
	public int GetCntNotLoad()
	{
		int cnt = 0;
		foreach( TsvEntry entry in m_TsvDic.Values ){
			if( entry.m_State == STATE.LOAD ) cnt++;
		}
		return cnt;
	}

	public bool IsError()
	{
		return !NetWorkError.IsStatusSuccess( m_ErrorStatus );
	}

	public NetWorkError.ErrorStatus GetErrorStatus()
	{
		return m_ErrorStatus;
	}

	//------------------------------------
	// 中断復帰(マップの Data_sub)
	//------------------------------------

	/// <summary>
	/// Puts the rows that get_mapdata.php gave for table T (Data_sub, the stage's revision) in place
	/// of the rows with the same first cell. The mission table is kept apart as the temporary one.
	/// </summary>
	public void RetryRowDataOne<T>() where T : ITsvTbl, new()
	{
		TsvEntry entry;
		if( m_TsvDic.TryGetValue( typeof( T ), out entry ) == false || entry.m_State != STATE.DONE ) return;

		string sub = GetRowDataSub( entry.m_Tbl.GetFileName() );
		if( sub == null ) return;

		int headder = Math.Max( entry.m_Tbl.GetRowHeadder(), 0 );
		List<string> rows = new List<string>( TsvTbl<TsvRecBase>.SplitRow( entry.m_Tbl.GetRowData() ) );
		string[] subRows = TsvTbl<TsvRecBase>.SplitRow( sub );
		for( int i = headder; i < subRows.Length; i++ )
		{
			string key = subRows[i].Split( '\t' )[0];
			if( key.Length == 0 ) continue;

			int idx = rows.FindIndex( headder, x => x.Split( '\t' )[0] == key );
			if( idx >= 0 )	rows[idx] = subRows[i];
			else			rows.Add( subRows[i] );
		}

		T tbl = new T();
		tbl.Import( string.Join( "\n", rows.ToArray() ) );
		if( tbl is TsvTblMission ){
			m_TempTsvMission = tbl as TsvTblMission;
		}else{
			entry.m_Tbl = tbl;
		}
	}

	/// <summary>
	/// Replaces all of table T with the text get_mapdata.php gave for it (Data_sub).
	/// </summary>
	public void RetryRowDataAll<T>() where T : ITsvTbl, new()
	{
		TsvEntry entry;
		if( m_TsvDic.TryGetValue( typeof( T ), out entry ) == false || entry.m_State != STATE.DONE ) return;

		string sub = GetRowDataSub( entry.m_Tbl.GetFileName() );
		if( sub == null ) return;

		T tbl = new T();
		tbl.Import( sub );
		entry.m_Tbl = tbl;
	}

	/// <summary>
	/// Data_sub text for the file, by its path or its last name ("game/csvdata/Mapque" or "Mapque").
	/// </summary>
	private string GetRowDataSub( string _filename )
	{
		Dictionary<string, string> dic = GameMapData.Instance.MapDataSub;
		if( dic == null ) return null;

		string text;
		if( dic.TryGetValue( _filename, out text ) ) return text;
		if( dic.TryGetValue( _filename.Substring( _filename.LastIndexOf( '/' ) + 1 ), out text ) ) return text;
		return null;
	}

	public TsvTblMission Get_TempTsvMission()
	{
		return m_TempTsvMission;
	}

	public void Reset_TempTsvMission()
	{
		m_TempTsvMission = null;
	}
}
