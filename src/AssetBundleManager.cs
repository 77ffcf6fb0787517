using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Keeps the asset bundle list that get_csvhash.php sends (AssetConf: ID, URL, version) and the
/// bundles loaded from it, each under its ID.
/// </summary>
public class AssetBundleManager : SingletonMonoBehaviour<AssetBundleManager>
{
	public enum ID
	{
		AUDIO_BGM = 0,
		AUDIO_SE,
		AVATAR_A_000,
		ATLAS_TUTORIAL_000,
		TEXTURE_TUTORIAL_000,
		ATLAS_MENU_WORLD01,
		TEXTURE_MENU_WORLD01,
	}

	/// <summary>
	/// Where one bundle is downloaded from, and which version the cache must hold.
	/// </summary>
	[Serializable]
	public class AssetBundleList
	{
		public string	m_Url;
		public int		m_Version;
	}

	private Dictionary<ID, AssetBundleList>	m_DicList = new Dictionary<ID, AssetBundleList>();
	private Dictionary<ID, AssetBundle>		m_DicData = new Dictionary<ID, AssetBundle>();

	void Awake()
	{
		if( this != SingletonMonoBehaviour<AssetBundleManager>.Instance ){
			Destroy( this );
			return;
		}
		DontDestroyOnLoad( gameObject );
	}

	//------------------------------------
	// リスト
	//------------------------------------

	/// <summary>
	/// Sets the URL and version of the bundle named by the ID text; an unknown ID is skipped.
	/// </summary>
	public void AddList( string _id, string _url, int _version )
	{
		ID id;
		if( Enum.TryParse<ID>( _id, out id ) == false ){
			DebugCommon.LogWarning( "AssetBundleManager.AddList unknown ID:" + _id );
			return;
		}
		AssetBundleList list = new AssetBundleList();
		list.m_Url		= _url;
		list.m_Version	= _version;
		m_DicList[ id ] = list;
	}

	/// <summary>
	/// The list entry of the ID, or null when the server sent none.
	/// </summary>
	public AssetBundleList GetList( ID _id )
	{
		AssetBundleList list;
		m_DicList.TryGetValue( _id, out list );
		return list;
	}

	public Dictionary<ID, AssetBundleList> GetDicList()
	{
		return m_DicList;
	}

	//------------------------------------
	// データ
	//------------------------------------

	/// <summary>
	/// Keeps the bundle under the ID; one held before is unloaded (its loaded assets stay).
	/// </summary>
	public void AddData( ID _id, AssetBundle _bundle )
	{
		AssetBundle old;
		if( m_DicData.TryGetValue( _id, out old ) && old != null && old != _bundle ){
			old.Unload( false );
		}
		m_DicData[ _id ] = _bundle;
	}

	public AssetBundle GetData( ID _id )
	{
		AssetBundle bundle;
		m_DicData.TryGetValue( _id, out bundle );
		return bundle;
	}

	public bool IsData( ID _id )
	{
		return ( GetData( _id ) != null );
	}

	/// <summary>
	/// Unloads and forgets the bundle of the ID; true also destroys the assets taken from it.
	/// </summary>
	public void UnloadData( ID _id, bool _unloadAllLoadedObjects )
	{
		AssetBundle bundle = GetData( _id );
		if( bundle != null ){
			bundle.Unload( _unloadAllLoadedObjects );
		}
		m_DicData.Remove( _id );
	}
}
