/*
 * Keeps the friend list from an NWFriendList response, with two flags per friend: IsPresent, set
 * from LcTransFlag and by SetState, and IsCheck, which marks the friends chosen as recipients. The
 * selection is changed through SetCheck, SetCheck_Only, CheckAll and CheckReset. FindSendData then
 * returns the checked friends, and SetState sets IsPresent on them. Most methods use data without
 * a null check, so Init must have run first.
 */
using System.Collections.Generic;

public class MenuDataFriend : MenuDataBase
{
	[System.Serializable]
	public class Friend
	{
		public string	UserID;
		public string	Name;
		public string	IconUrl;
		public int		NewWorld;
		public int		NewZone;
		public int		NewArea;
		public bool		IsPresent;	// プレゼント可能か
		public bool		IsCheck;	// プレゼント送る相手かどうか
	};

	[UnityEngine.SerializeField]
	private List<Friend> data;

	protected override void Init()
	{
		if( data == null )
		{
			data			= new List<Friend>();
		}
	}

	public void SetData( NWFriendList nw )
	{
		// 友達がいない場合
		if( nw.GetRespons.FriendRecord.Count == 1 && nw.GetRespons.FriendRecord[ 0 ].UserID.Equals( "0" ) )
		{
			// A single record with UserID "0" is how the response signals no friends; the list is
			// emptied rather than filled with that record.
			DebugCommon.Log( "Friend data none." );
			data.Clear();
			return;
		}

		data.Clear();

		for( int i = 0; i < nw.GetRespons.FriendRecord.Count; i++ )
		{
			Friend d	= new Friend();
			d.UserID	= nw.GetRespons.FriendRecord[ i ].UserID;		// 対象ユーザーID
			d.Name	= nw.GetRespons.FriendRecord[ i ].Name;		// 取得
			d.IconUrl	= nw.GetRespons.FriendRecord[ i ].Picture;	// 取得
			d.NewWorld	= StringConvert.GetInt( nw.GetRespons.FriendRecord[ i ].NewWorld, 0 );
			d.NewZone	= StringConvert.GetInt( nw.GetRespons.FriendRecord[ i ].NewZone, 0 );
			d.NewArea	= StringConvert.GetInt( nw.GetRespons.FriendRecord[ i ].NewArea, 0 );

			d.IsPresent	= false;
			d.IsCheck 	= false;
			// Any nonzero LcTransFlag sets IsPresent; IsCheck always starts false, so a reload
			// clears earlier selections.
			if( StringConvert.GetInt( nw.GetRespons.FriendRecord[ i ].LcTransFlag, 0 ) != 0 )
			{
				d.IsPresent	= true;
			}

			data.Add( d );
		}
	}
	
	public void AddData( Friend dt )
	{
		data.Add( dt );
	}


	public List<Friend> GetDataAll()
	{
		return data;
	}

	// メニューデータ検索
	public Friend FindData( string id )
	{
		foreach( Friend dt in data )
		{
			if( !dt.UserID.Equals( id ) ) continue;
			return dt;
		}
		return null;
	}

	// メニューデータ検索(順で)
	public Friend FindSeq( int seq )
	{
		// Only the upper bound is checked, so seq must not be negative.
		if( seq >= data.Count )
		{
			DebugCommon.Log( "MenuDataFriend FindSeq : Index Over." );
			return null;
		}

		return data[ seq ];
	}

	public int DataCount()
	{
		return data.Count;
	}

	// プレゼント済みかどうか
	public bool IsPresent( string id )
	{
		foreach( Friend dt in data )
		{
			if( !dt.UserID.Equals( id ) ) continue;
			return dt.IsPresent;
		}
		return false;
	}

	// プレゼントチェック
	public bool SetCheck( string userid, bool vis )
	{
		foreach( Friend dt in data )
		{
			if( !dt.UserID.Equals( userid ) ) continue;
			dt.IsCheck = vis;
			return true;
		}
		DebugCommon.Log( "MenuDataFriend - SetCheck None." );
		return false;
	}

	// プレゼントチェックオールオフに
	public void SetCheck_Only( string userid, bool vis )
	{
		foreach( Friend dt in data )
		{
			// At most the matching friend keeps a check, set to vis, and every other friend is
			// unchecked, giving a single-recipient choice.
			if( !dt.UserID.Equals( userid ) ) dt.IsCheck = false;
			else dt.IsCheck = vis;
		}
	}

	// 検索でフレンドいた場合のUserID番号を取得
	public List<string> FindSearch( string word, bool precheck=false )
	{
		List<string> list = new List<string>();
		bool floop;

		foreach( Friend dt in data )
		{
			floop = false;
			// With precheck set, friends flagged IsPresent are left out of the results.
			if( precheck == true && dt.IsPresent == true ) continue;
			// An empty word matches everyone; the other tests together act as a substring match,
			// since IndexOf > 0 covers inner positions and StartsWith covers position 0. For
			// example, "ab" matches "abc", "cab" and "xaby".
			if( word.Equals( string.Empty ) ) floop = true;
			if( dt.Name.StartsWith( word ) ) floop = true;
			if( dt.Name.IndexOf( word ) > 0 ) floop = true;
			if( dt.Name.EndsWith( word ) ) floop = true;
			
			if( floop ) list.Add( dt.UserID );
		}
		return list;
	}
	
	// プレゼント送る相手を探す
	public List<Friend> FindSendData()
	{
		List<Friend> list = new List<Friend>();

		foreach( Friend dt in data )
		{
			if( !dt.IsCheck ) continue;

			list.Add( dt );
		}
		return list;
	}
	
	// プレゼント送った人に送信済みとセット
	public void SetState()
	{
		foreach( Friend dt in data )
		{
			if( !dt.IsCheck ) continue;
			
			dt.IsPresent = true;
		}
	}
	
	public int IsCheck_All()
	{
		int cnt = 0;
		foreach( Friend dt in data )
		{
			if( !dt.IsCheck ) continue;
			cnt++;
		}
		
		return cnt;
	}
	
	public void CheckAll()
	{
		foreach( Friend dt in data )
		{
			// Friends flagged IsPresent are skipped by select-all.
			if( dt.IsPresent ) continue;
			dt.IsCheck = true;
		}
	}
	public void CheckReset()
	{
		foreach( Friend dt in data )
		{
			dt.IsCheck = false;
		}
	}

	public bool IsPresentFriend()
	{
		foreach( Friend dt in data )
		{
			// True as soon as any friend has IsPresent set.
			if( !dt.IsPresent ) continue;
			return true;
		}
		return false;
	}

	// area search
	public List<Friend> Find_AreaFriend(int aid)
	{
		// An uncreated list gives a fresh empty list here instead of an exception.
		if( data == null ) return new List<Friend>();
		List<Friend> list = new List<Friend>();
		
		foreach( Friend dt in data )
		{
			if( dt.NewArea != aid ) continue;
			
			list.Add( dt );
		}
		return list;
	}
}
