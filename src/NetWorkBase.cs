/*
 * Base MonoBehaviour for HTTP API calls: Get or Post resets state with InitConnect, asks the
 * subclass for the API path, builds the URL and headers, and starts the IRequestSync coroutine.
 * The coroutine polls the WWW request each frame until it finishes, fails or times out, then
 * unpacks the MessagePack body into m_MsgData. It reads the server "Status" into m_ErrorStatus and
 * calls the subclass GetReturnData only on success. Callers poll isDone and isError. Lobi
 * recording is paused in InitConnect and resumed in ICloseConnect through the per-instance
 * m_bNWLobiRecPause flag.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using MsgPack;

public class NetWorkBase : MonoBehaviour
{
	public enum NETWORK_STATE
	{
		NONE = 0,
		CONNECT,
		DONE
	}
	
	protected	WWWForm						m_Form;
	protected 	IDictionary<object, object>m_MsgData;
	protected	float						m_TimeOut;
	protected	float						m_Progress;

	[SerializeField]
	protected	string						m_ServerURL;
	[SerializeField]
	protected	string						m_RequestAPI;
	/// <summary>
	/// NONE before a request, CONNECT while the coroutine runs, DONE once it has finished.
	/// </summary>
	public		NETWORK_STATE				m_NetWorkState;	
	public		NetWorkError.ErrorStatus	m_ErrorStatus;

	protected	string						m_UserAgent;
	protected static string					s_UserAgent;

	// Revision管理用	
	public		int							m_ApiVer;
	public		int							m_MapRev;
	public		int							m_MinMapRev;

	// Lobi用		
	[SerializeField]
	protected static LobiRecWrapper			m_LobiRecWrapper = null;
	[SerializeField]
	protected bool							m_bNWLobiRecPause = false;

	// TimeOutのデフォルト値
	protected readonly float m_TimeOutDefault = 25f;

	/// <summary>
	/// Defaults are set here so a component that has never sent a request reports isDone true and
	/// isError false.
	/// </summary>
	void Awake()
	{
		SetTimeOut( m_TimeOutDefault );
		m_RequestAPI 	= null;
		m_NetWorkState 	= NETWORK_STATE.NONE;
		m_ErrorStatus 	= NetWorkError.ErrorStatus.SUCCESS;
	}

	// プロセス毎に一回呼ぶ関数
	public static void InitUserAgent()
	{
		// Builds the same User-Agent format that InitConnect rebuilds into m_UserAgent for each
		// request.
		s_UserAgent = "fenbeno " + AppData.Doc.GetInfoAppVer() + "/";
		s_UserAgent += "Android";
		s_UserAgent += "(" + AppData.Doc.GetInfoDevice() + "/" + AppData.Doc.GetInfoOsVer() + ")";
	}

	// API毎の初期化
	public void InitConnect()
	{
		// サーバ接続前の状態でLobiRecを一時停止させる
		PauseLobiRecBase();
			
		// A new form on every call keeps fields from an earlier request out of the next one.
		m_Form = new WWWForm();
		SetTimeOut( m_TimeOutDefault );
		m_RequestAPI 	= null;
		m_NetWorkState 	= NETWORK_STATE.NONE;
		m_ErrorStatus 	= NetWorkError.ErrorStatus.SUCCESS;
		
		m_UserAgent = "fenbeno " + AppData.Doc.GetInfoAppVer() + "/";
		m_UserAgent += "Android";
		m_UserAgent += "(" + AppData.Doc.GetInfoDevice() + "/" + AppData.Doc.GetInfoOsVer() + ")";
	}
	
	// 最後の後始末もやる
	public IEnumerator ICloseConnect()
	{
		// サーバ接続終了後の状態でLobiRecを再生させる(同期処理)
		if( m_bNWLobiRecPause ){
			// Waits 0.3 seconds, and only when this instance was the one that paused recording.
			yield return new WaitForSeconds(0.3f);
			DebugCommon.Log("ResumeLobiRecBase Call");
			ResumeLobiRecBase();
		}
		yield return null;		
	}
	
	public bool isDone()
	{
		// True for both NONE and DONE, so it is already true before any request starts.
		return ( m_NetWorkState != NETWORK_STATE.CONNECT );	
	}
	
	public bool isError()
	{
		return ( !NetWorkError.IsStatusSuccess( m_ErrorStatus ));	
	}
	
	public bool isValidResponse()
	{
		// Only these two statuses mean no reply body arrived; error statuses reported by the
		// server still count as a valid response.
		switch( m_ErrorStatus ){
			case NetWorkError.ErrorStatus.NETWORKKNOWN :
			case NetWorkError.ErrorStatus.TIMEOUT 	   : return false;
			default				   				   	   : return true;
		}
	}
	
	public NetWorkError.ErrorStatus GetErrorStatus()
	{
		return m_ErrorStatus;	
	}

	// Revision管理用
	public int GetApiVersion()
	{
		return m_ApiVer;
	}
	public int GetMapRevision()
	{
		return m_MapRev;
	}
	public int GetMinMapRevision()
	{
		return m_MinMapRev;
	}
	
	// 進捗度、取得
	public float GetProgress()
	{
		return m_Progress;
	}
	
	//------------------------------------
	// * Set TimeOut 
	//------------------------------------
	protected void SetTimeOut( float _timeOut )
	{
		m_TimeOut = _timeOut;	
	}
	
	//------------------------------------
	// * Set Post
	//------------------------------------
	private void SetPostCommon()
	{
		// Fields sent with every Post. SetPost runs after this, so a subclass can add its own
		// fields.
		m_Form.AddField( "agent",  "Android" );
		m_Form.AddField( "app_version",  AppData.Doc.GetInfoAppVer() );
		m_Form.AddField( "sel_userid",  AppSave.Doc.GetUserId() );
		m_Form.AddField( "is_AuMarket",  AppData.Doc.IsAuMarket() ? "1" : "0" );
	}
	public virtual void SetPost()
	{
	}
	
	
	// Get呼び出し
	public virtual void Get( string _param = "" )
	{
		// 必ず最初に初期化　必須！
		InitConnect();

		// 派生クラスでのREQUESTAPIの決定
		SetRequestAPI();
		
		// リクエストURLの生成
		string requestURL = NetWorkURL.GetURLBase() + m_RequestAPI + _param;
		// Get sends no form fields, and _param is appended to the URL as it is, for example
		// "?id=5".
		DebugCommon.Log("URL:"+requestURL);

		// ヘッダ情報の生成
		Dictionary<string,string> reqHeader = new Dictionary<string,string>();
		reqHeader["User-Agent"] = m_UserAgent;
        
		// HTTPのGET要求を発行
		StartCoroutine( IRequestSync( new WWW( requestURL, null, reqHeader) ) );
	}
	
	// Post呼び出し
	public virtual void Post() 
	{ 
		// 必ず最初に初期化　必須！
		InitConnect();

		// 派生クラスでのREQUESTAPIの決定
		SetRequestAPI();
		
		// リクエストURLの生成
		string requestURL = NetWorkURL.GetURLBase() + m_RequestAPI;
		DebugCommon.Log("URL:"+requestURL);

		// PostのFORMデータの作成
		SetPostCommon();		// 共通
		SetPost();				// 各個

		// ヘッダ情報の生成
		Dictionary<string,string> reqHeader = new Dictionary<string,string>();
		// Copies the form's own headers so the request keeps them, then User-Agent is set over
		// them.
		foreach (KeyValuePair<string, string> kv in m_Form.headers)
		{
			DebugCommon.Log( "Header:" + Convert.ToString(kv.Value ) );
			reqHeader[Convert.ToString( kv.Key )] = Convert.ToString( kv.Value );
		}
		reqHeader ["User-Agent"] = m_UserAgent;
        
        
		// HTTPのPost要求を発行し、結果を同期して受け取る
		StartCoroutine( IRequestSync( new WWW( requestURL, 
											   m_Form.data,
											   reqHeader) ) );											   
	}
	
	// 
	// 通信中の状態を返す
	//
	protected IEnumerator IRequestSync( WWW www )
	{
		// The deadline is absolute: a request started at Time.time 10 with the default 25 seconds
		// times out once Time.time passes 35.
		float timeOutTime = Time.time + m_TimeOut;
		m_NetWorkState = NETWORK_STATE.CONNECT;
		m_Progress = 0.0f;

		while(true)
		{
			// TimeOut チェック(ネットワーク接続のみでデータ受信がないことも考慮)
			if( timeOutTime < Time.time )
			{
				DebugCommon.Log("TimeOut");
				www.Dispose();
				// ICloseConnect finishes before the state becomes DONE, so a caller waiting on
				// isDone sees completion only after the Lobi resume.
				yield return StartCoroutine( ICloseConnect() );
				m_ErrorStatus = NetWorkError.ErrorStatus.TIMEOUT;
				m_NetWorkState = NETWORK_STATE.DONE;
				yield break;
			}

			// Yields one frame before each progress read. The loop ends when the request finishes
			// or reports an error.
			yield return null;		
			m_Progress = www.progress;
			if( www.isDone || !string.IsNullOrEmpty( www.error ) )
				break;
		}
		
		if( !string.IsNullOrEmpty( www.error ) )
		{
			DebugCommon.LogError( string.Format( "WWWError : \n{0}", www.error ) );
			www.Dispose();
			yield return StartCoroutine( ICloseConnect() );
			m_ErrorStatus =  NetWorkError.ErrorStatus.NETWORKKNOWN;
			m_NetWorkState = NETWORK_STATE.DONE;
			yield break;
		}
		
		DebugCommon.Log( "=============WWWW text=============" );
		DebugCommon.Log( www.text );

		// 正常にデータが受信できたらデシリアライズ
		GetDeserializeData( www.bytes );
	
		// ステータス正常であれば、データ取りだし
		if( NetWorkError.IsStatusSuccess( m_ErrorStatus ) )
		{
			GetReturnData();
		}
				
		www.Dispose();
		yield return StartCoroutine( ICloseConnect() );
		yield return null;
		// DONE is set last, one frame after cleanup.
		m_NetWorkState = NETWORK_STATE.DONE;
	}
	
	// API取得
	public virtual void SetRequestAPI()
	{
		m_RequestAPI = string.Empty;
	}
	
	//==================================================
	// データのデシリアライズ
	//
	// bytes:データのパケット
	//==================================================
	public void GetDeserializeData( byte[] bytes )
	{
		// Packed データをIDictionaryで取れるようにする
		BoxingPacker tmpBoxingPacker = new BoxingPacker();
		try
		{
			// The as cast yields null when the unpacked value is not a Dictionary, and the check
			// below handles that case.
			m_MsgData = tmpBoxingPacker.Unpack( bytes ) as Dictionary<object, object>;
		}
		catch( FormatException ) 
		{
			DebugCommon.Log("BoxingPacker FormatException");
			m_ErrorStatus = NetWorkError.ErrorStatus.UNKNOWN;
			return;
		}
		
		
		// 変換データ チェック
		if( m_MsgData == null )
		{
			DebugCommon.Log("BoxingPacker Data Null");
			m_ErrorStatus = NetWorkError.ErrorStatus.UNKNOWN;
			return;
		}
		
		// “Status”を探す
		if( !m_MsgData.ContainsKey( "Status" ) )
		{
			DebugCommon.Log("BoxingPacker Status Null");
			m_ErrorStatus = NetWorkError.ErrorStatus.UNKNOWN;
			return;			
		}
		
		// Statusがエラーであったら、エラーを検出
		int tryData = 9999;
		string strStatus = m_MsgData[ "Status" ].ToString();
		if( int.TryParse( strStatus, out tryData ) )
		{				
			m_ErrorStatus = (NetWorkError.ErrorStatus)tryData;
			NetWorkError.DispErrorLog( m_ErrorStatus );
		}
		
		// バージョンチェック URL
		if( m_ErrorStatus == NetWorkError.ErrorStatus.APP_VERSION_CHECK_NOTNEW ){
			if( m_MsgData.ContainsKey("App_url") ){
				AppData.Doc.SetUrlAppVerUp( WWW.UnEscapeURL(m_MsgData["App_url"].ToString()) );
			}
		}		
	}
	
	//==================================================
	// データ取得
	//==================================================
	public virtual void GetReturnData()
	{
	}

	//==================================================
	// Lobiのポーズ処理
	//==================================================
	public static void SetLobiRecWrapper( LobiRecWrapper lobirecWrapper )
	{
		// Static, so one wrapper is shared by all network instances.
		m_LobiRecWrapper = lobirecWrapper;
	}

	public static void PauseLobiRec()
	{		
		if( m_LobiRecWrapper != null ){
			m_LobiRecWrapper.PauseRecoding();
		}
	}

	public static void ResumeLobiRec()
	{		
		if( m_LobiRecWrapper != null ){
			m_LobiRecWrapper.ResumeRecoding();
		}
	}	

	/// <summary>
	/// Pauses only if recording is running and not already paused. It sets this instance's flag so
	/// that only the pause it made is later resumed.
	/// </summary>
	protected void PauseLobiRecBase()
	{
		if( m_LobiRecWrapper != null ){
		    if( m_LobiRecWrapper.IsLobiRecoding() && !m_LobiRecWrapper.IsLobiPause() ){
				m_bNWLobiRecPause = true;
				m_LobiRecWrapper.PauseRecoding();
		    	DebugCommon.Log("NWBaseClass PauseLobiRecBase ******");
			}
		}
    }
    
	protected void ResumeLobiRecBase()
	{
		if( m_LobiRecWrapper != null ){
		    // Resumes only when recording is still running, is still paused, and this instance
		    // made the pause. It clears the flag first.
		    if( m_LobiRecWrapper.IsLobiRecoding() && m_LobiRecWrapper.IsLobiPause() && m_bNWLobiRecPause ){
    			m_bNWLobiRecPause = false;
    			m_LobiRecWrapper.ResumeRecoding();		    	
		    	DebugCommon.Log("NWBaseClass ResumeLobiRecBase ******");
			}
		}    
	}
}
