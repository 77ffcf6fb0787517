using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// アセットバンドル取得.
/// Downloads one asset bundle by URL: through the engine's cache at the given version, or plainly
/// with the given headers. isDone and GetErrorStatus as for the other requests.
/// </summary>
public class NWAssetBundle : NetWorkBase
{
	/// <summary>
	/// レスポンス格納.
	/// </summary>
	[Serializable]
	public class Respons
	{
		public AssetBundle m_AssetBundle;
	}

	[SerializeField]
	private Respons m_Respons = new Respons();

	/// <summary>
	/// レスポンス取得.
	/// </summary>
	public Respons GetRespons {
		get {
			return m_Respons;
		}
	}

	/// <summary>
	/// 取得開始. _isCache: through Caching at _version; otherwise a plain download sending _header
	/// (may be null) with the user agent.
	/// </summary>
	public void Load( string _url, int _version, bool _isCache, Dictionary<string, string> _header )
	{
		// 必ず最初に初期化
		InitConnect();
		m_Respons.m_AssetBundle = null;
		DebugCommon.Log( "AssetBundle URL:" + _url + " Version:" + _version );

		WWW www;
		if( _isCache ){
			www = WWW.LoadFromCacheOrDownload( _url, _version );
		}else{
			Dictionary<string, string> reqHeader = ( _header != null ) ? new Dictionary<string, string>( _header ) : new Dictionary<string, string>();
			reqHeader[ "User-Agent" ] = m_UserAgent;
			www = new WWW( _url, null, reqHeader );
		}

		// isDone は呼んだ直後から false
		m_NetWorkState = NETWORK_STATE.CONNECT;
		StartCoroutine( ILoad( www ) );
	}

	private IEnumerator ILoad( WWW www )
	{
		float timeOutTime = Time.time + m_TimeOut;
		m_Progress = 0.0f;

		while( true )
		{
			if( timeOutTime < Time.time )
			{
				DebugCommon.Log( "TimeOut" );
				www.Dispose();
				yield return StartCoroutine( ICloseConnect() );
				m_ErrorStatus = NetWorkError.ErrorStatus.TIMEOUT;
				m_NetWorkState = NETWORK_STATE.DONE;
				yield break;
			}

			yield return null;
			m_Progress = www.progress;
			if( www.isDone || !string.IsNullOrEmpty( www.error ) )
				break;
		}

		if( !string.IsNullOrEmpty( www.error ) )
		{
			DebugCommon.LogError( string.Format( "WWWError : \n{0}", www.error ) );
			m_ErrorStatus = NetWorkError.ErrorStatus.NETWORKKNOWN;
		}
		else
		{
			m_Respons.m_AssetBundle = www.assetBundle;
			if( m_Respons.m_AssetBundle == null )
			{
				// 受け取ったものがアセットバンドルでない
				m_ErrorStatus = NetWorkError.ErrorStatus.UNKNOWN;
			}
		}

		www.Dispose();
		yield return StartCoroutine( ICloseConnect() );
		m_NetWorkState = NETWORK_STATE.DONE;
	}
}
