using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Brings every listed asset bundle into the engine's cache (Caching) at its listed version.
/// IsDataCache counts what is missing, IDataCache downloads it one bundle after another.
/// </summary>
public class AssetBundleCache : MonoBehaviour
{
	private NetWorkError.ErrorStatus	m_ErrorStatus	= NetWorkError.ErrorStatus.SUCCESS;
	private bool						m_IsEnd			= false;
	private int							m_EndCnt		= 0;
	private float						m_Progress		= 0.0f;

	// TimeOutのデフォルト値(NetWorkBase と同じ)
	private readonly float m_TimeOut = 25f;

	/// <summary>
	/// Progress of the bundle being downloaded, 0 to 1.
	/// </summary>
	public float Progress
	{
		get { return m_Progress; }
	}

	/// <summary>
	/// -1 while the cache is not ready, then how many listed bundles are not cached at their version.
	/// </summary>
	public int IsDataCache( Dictionary<AssetBundleManager.ID, AssetBundleManager.AssetBundleList> _dicList )
	{
		if( Caching.ready == false ){
			return -1;
		}
		int cnt = 0;
		foreach( AssetBundleManager.AssetBundleList list in _dicList.Values ){
			if( Caching.IsVersionCached( list.m_Url, list.m_Version ) == false ) cnt++;
		}
		return cnt;
	}

	/// <summary>
	/// Downloads each bundle not cached yet; stops at the first failure (GetErrorStatus).
	/// </summary>
	public IEnumerator IDataCache( Dictionary<AssetBundleManager.ID, AssetBundleManager.AssetBundleList> _dicList )
	{
		m_ErrorStatus	= NetWorkError.ErrorStatus.SUCCESS;
		m_IsEnd			= false;
		m_EndCnt		= 0;

		List<AssetBundleManager.AssetBundleList> lists = new List<AssetBundleManager.AssetBundleList>( _dicList.Values );
		foreach( AssetBundleManager.AssetBundleList list in lists )
		{
			if( Caching.IsVersionCached( list.m_Url, list.m_Version ) ) continue;

			m_Progress = 0.0f;
			float timeOutTime = Time.time + m_TimeOut;
			WWW www = WWW.LoadFromCacheOrDownload( list.m_Url, list.m_Version );
			while( www.isDone == false && string.IsNullOrEmpty( www.error ) )
			{
				if( timeOutTime < Time.time ){
					m_ErrorStatus = NetWorkError.ErrorStatus.TIMEOUT;
					break;
				}
				m_Progress = www.progress;
				yield return null;
			}
			if( m_ErrorStatus == NetWorkError.ErrorStatus.SUCCESS && !string.IsNullOrEmpty( www.error ) ){
				DebugCommon.LogError( "AssetBundleCache error:" + list.m_Url + " " + www.error );
				m_ErrorStatus = NetWorkError.ErrorStatus.NETWORKKNOWN;
			}
			if( m_ErrorStatus != NetWorkError.ErrorStatus.SUCCESS ){
				www.Dispose();
				break;
			}

			// キャッシュに入れば十分なので、すぐに解放する
			if( www.assetBundle != null ){
				www.assetBundle.Unload( false );
			}
			www.Dispose();
			m_Progress = 1.0f;
			m_EndCnt++;
		}

		m_IsEnd = true;
	}

	public bool IsEndDataCache()
	{
		return m_IsEnd;
	}

	public int GetDataCacheEndCnt()
	{
		return m_EndCnt;
	}

	public NetWorkError.ErrorStatus GetErrorStatus()
	{
		return m_ErrorStatus;
	}
}
