/*
 * Turns an NWFriendMessage response into message entries, each with a built ID, a deadline
 * reformatted for display and two flags: IsNew for unread and State for still shown. IDList
 * returns the IDs to display, skipping hidden entries and the "0_0" entry. ReadMail, CheckNew and
 * SetState update those flags in place, and SetData resets them from the next response.
 */
using System.Collections.Generic;

public class MenuDataFriendMessage : MenuDataBase
{
	[System.Serializable]
	public class FriendMessage
	{
		public string	ID	{ get; set; }				// ID
		public int		MessageType	{ get; set; }	// レコードの種類
		public string	Message	{ get; set; }		// 内容
		public string	FriendUserID	{ get; set; }		// 友達のユーザーID
		public string	FriendFBAccount	{ get; set; }		// 友達のFaceBookアカウント
		public string	Name	{ get; set; }		// 友達の名前
		public string	Picture	{ get; set; }		// 友達の画像URL
		public int		WorldID	{ get; set; }
		public int		ZoneID	{ get; set; }
		public int		ClctitemID	{ get; set; }
		public string	Deadline	{ get; set; }		// 期限
		public bool		IsNew	{ get; set; }			// New表示フラグ
		public bool		State	{ get; set; }			// フレンドメニューのステータス
	}

	[UnityEngine.SerializeField]
	private List<FriendMessage> data;

	protected override void Init()
	{
		if( data == null )
		{
			data			= new List<FriendMessage>();
		}
	}

	public void SetData( NWFriendMessage nw )
	{
		data.Clear();


		for( int i = 0; i < nw.GetRespons.MessageRecord.Count; i++ )
		{
			FriendMessage dt		= new FriendMessage();
			// The ID joins the record index and the friend user ID, so index 2 with friend "57"
			// gives "2_57". It stays unique within one load even when a friend sends several
			// messages, but it shifts if the record order changes.
			dt.ID					= i.ToString() + "_" + nw.GetRespons.MessageRecord[i].FriendUserID;
			dt.MessageType			= StringConvert.GetInt( nw.GetRespons.MessageRecord[i].MessageType, 0 );
			dt.Message				= nw.GetRespons.MessageRecord[i].Message;
			dt.FriendUserID			= nw.GetRespons.MessageRecord[i].FriendUserID;
			dt.FriendFBAccount		= nw.GetRespons.MessageRecord[i].FriendFBAccount;
			dt.Name					= nw.GetRespons.MessageRecord[i].Name;
			dt.Picture				= nw.GetRespons.MessageRecord[i].Picture;
			dt.WorldID				= StringConvert.GetInt( nw.GetRespons.MessageRecord[i].WorldID, 0 );
			dt.ZoneID				= StringConvert.GetInt( nw.GetRespons.MessageRecord[i].ZoneID, 0 );
			dt.ClctitemID			= StringConvert.GetInt( nw.GetRespons.MessageRecord[i].ClctitemID, 0 );
			dt.Deadline				= nw.GetRespons.MessageRecord[i].Deadline;
			System.DateTime t;
			// A deadline that parses becomes month/day hour:minute text without year or seconds;
			// otherwise the raw string is kept.
			if( System.DateTime.TryParse(nw.GetRespons.MessageRecord[i].Deadline, out t) ){
				dt.Deadline			= t.ToString( "MM/dd HH:mm" );
			}
			dt.IsNew				= nw.GetRespons.MessageRecord[i].NewArribals.Equals( "1" );
			dt.State				= true;

			data.Add( dt );
		}
	}

	public List<FriendMessage> GetDataAll()
	{
		return data;
	}

	// メニューデータ検索
	public FriendMessage FindData( string id )
	{
		foreach( FriendMessage dt in data )
		{
			if( dt.ID != id ) continue;
			return dt;
		}
		DebugCommon.Log( "MenuDataFriendMessage FindData : ID Error. Select:" + id );
		return null;
	}

	// メニューデータ検索(順で)
	public FriendMessage FindSeq( int seq )
	{
		if( seq >= data.Count )
		{
			DebugCommon.Log( "MenuDataFriendMessage FindSeq : Index Over." );
			return null;
		}

		return data[ seq ];
	}

	// フレンドメッセージリストIDの取得
	public List<string> IDList()
	{
		List<string> ret = new List<string>();

		foreach( FriendMessage dt in data )
		{
			// "0_0" is the first record with friend user ID "0", which is never listed.
			if( dt.ID.Equals( "0_0" ) ) continue;
			// State false means SetState has hidden the message, so it is not shown again.
			if( dt.State == false ) continue; // 再表示しない
			ret.Add( dt.ID );
		}

		return ret;
	}
	
	// 未読かチェック
	public bool IsNew()
	{
		// An empty list reports unread as true.
		if( data.Count <= 0 ) return true;
		
		foreach( FriendMessage dt in data )
		{
			if( dt.IsNew == false ) continue;
			return true;
		}
		return false;
	}

	// 読んだ。
	public void ReadMail( string id )
	{
		foreach( FriendMessage dt in data )
		{
			if( dt.ID != id ) continue;
			// Only the first message with this ID is marked read.
			dt.IsNew = false;
			return;
		}
	}
	
	public void CheckNew()
	{
		if( data == null ) return;
		foreach( FriendMessage dt in data )
		{
			dt.IsNew = false;
		}
	}

	public void SetState( string id )
	{
		foreach( FriendMessage dt in data )
		{
			if( !dt.ID.Equals( id ) ) continue;
			// Every message with this ID is hidden from IDList, but it stays in data, and FindData
			// and FindSeq still return it.
			dt.State = false;
		}
	}
}
