/*
 * Fetches user icon textures on demand and stores them in FacebookIconCache. GetTexture returns a
 * cached texture, or queues a request and returns null, so callers poll it until the icon appears.
 * Update advances the queue one download at a time: state 0 waits to start, 1 waits for
 * completion, and 2 marks the entry for removal.
 */
using UnityEngine;
using System.Collections.Generic;

public class FacebookIconManager : SingletonMonoBehaviour<FacebookIconManager>
{
	/// <summary>
	/// Non-null while a download is in flight; it also holds every other entry in state 0.
	/// </summary>
	NWTexture m_nw;
	
	// リクエストデータ
	class Requestor {
		public int _stat;
		public string _fbid;
		public string _fburl;
	}
	List<Requestor> m_list = new List<Requestor>();
	
	public void Awake()
	{
		if(this != SingletonMonoBehaviour<FacebookIconManager>.Instance ) {
			Destroy(this);
			return;
		}
		DontDestroyOnLoad(this.gameObject);
	}
	
	// Use this for initialization
	void Start ()
	{
		FacebookIconCache.Instance.Init();
	}
	
	// Update is called once per frame
	void Update ()
	{
		updateLocal();
	}
	
	public Texture2D GetTexture( string fbid, string fburl)
	{
		if( fbid == null )	{ return null;}
		if( fbid.Equals(string.Empty)){ return null;}
		if( fburl == null ) { return null;}
		if( fburl.Equals(string.Empty)){ return null;}

		// キャッシュに存在するなら、それを返す
		Texture2D t;
		t = FacebookIconCache.Instance.GetTexture( fbid);
		if( t != null ){
			return t;
		}

		// リクエスト中か？
		foreach( Requestor r in m_list ){
			// An id already queued is not requested twice. A failed entry is removed, so a later
			// call queues it again.
			if( r._fbid.Equals( fbid) == true){
				return null;
			}
		}

		// リクエスト
		Requestor n = new Requestor();
		n._stat = 0;
		n._fbid = fbid;
		n._fburl = fburl;
		m_list.Add( n);
		
		return null;
	}
	
	void updateLocal()
	{
		foreach( Requestor r in m_list ){
			switch( r._stat ){
			case 0: // リクエスト開始
				if( m_nw != null){
					break;
				}
				m_nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWTexture>();
				m_nw.Connect( r._fburl);
				r._stat++;
				break;
			case 1: // 待ち
				if( m_nw.isDone() == false){
					break;
				}
				if( m_nw.isError() ){
					DebugCommon.LogWarning("FacebookIconManager error:" + r._fburl);
					r._stat = 2;
				}else{
					DebugCommon.Log("FacebookIconManager ok:" + r._fburl);
					FacebookIconCache.Instance.SetTexture( r._fbid, m_nw.GetRespons.Tex);
					r._stat = 2;
				}
				m_nw = null;
				SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWTexture>();
				break;

			case 2:	// 終わっているのでリストから削除
				break;
			}
		}
		
		// Finished entries are removed after the loop because a List cannot be changed while
		// foreach enumerates it.
		m_list.RemoveAll( ( Requestor r) => {
			return r._stat == 2;
		});
	}
	
}
