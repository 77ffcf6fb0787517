/*
 * Fetches info for one world and zone from get_norikae_info.php, posting the Facebook account,
 * token, world ID and zone ID. GetReturnData copies a star count, zone quotas, an agreed friend
 * count, five friend IDs and URLs and a free time from the reply's Norikae_info list into
 * m_Respons, which callers read through GetRespons.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 乗り換え配信情報取得通信
/// </summary>
public class NWNorikaeInfo : NetWorkBase 
{
    #region 通信固有変数
     
	private string m_ArgFBAccount;		//Facebookアカウント
    private string m_ArgAccessToken;	//アクセストークン
	private int m_ArgWorldID;			//ワールドID
	private int m_ArgZoneID;			//ゾーンID
    
    /// <summary>
    /// 中身
    /// </summary>
    [SerializeField]
    private Respons m_Respons = new Respons();
	#endregion	
    #region マスタ詰め替えクラス

    /// <summary>
    /// 中身
    /// </summary>
    [System.Serializable]
    public class Respons
    {
        public string StarNum
        {
            get;
            set;
        }

        public string ZoneNorma
        {
            get;
            set;
        }

        public string ZoneFriendNorma
        {
            get;
            set;
        }

        public string AgreeFriendNum
        {
            get;
            set;
        }

		/// <summary>
		/// Slot n holds friend_id_(n+1), so index 0 is friend_id_1 and index 4 is friend_id_5.
		/// </summary>
		public string[] FriendID = new string[5];
		
		/// <summary>
		/// Filled the same way from friend_url_1 to friend_url_5, paired by index with FriendID.
		/// </summary>
		public string[] FriendUrl = new string[5];

		public string FreeTime
        {
            get;
            set;
        }
    }
    #endregion

    #region アクセッサ
    
    /// <summary>
    /// 通信完了結果取得
    /// </summary>
    public Respons GetRespons
    {
    	get{return	m_Respons;}
    }

    #endregion

    #region override関数

    public override void	SetRequestAPI()
    {
        m_RequestAPI =  "get_norikae_info.php";
	}
	public override void	SetPost()
	{
        m_Form.AddField( "sel_fb_account", m_ArgFBAccount );				//Facebookアカウント
        m_Form.AddField( "sel_access_token", m_ArgAccessToken );				//アクセストークン
		m_Form.AddField( "sel_worldid", m_ArgWorldID );						//ワールドID
        m_Form.AddField( "sel_zoneid", m_ArgZoneID );						//ゾーンID
    }
    public override void GetReturnData()
    {
		base.GetReturnData();
        
		// Without Norikae_info the status becomes PARAMNONE and none of the fields change.
		if( !m_MsgData.ContainsKey("Norikae_info"))
		{
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}
		
		//配信情報取得
		System.Collections.IList norikaelist = (System.Collections.IList)m_MsgData[ "Norikae_info" ];
		// Each entry overwrites every field, so with several entries the last one is what remains.
		foreach(System.Collections.IDictionary obj in norikaelist)
		{
			m_Respons.StarNum = obj[ "star_num" ].ToString();
			m_Respons.ZoneNorma = obj[ "zone_norma" ].ToString();
			m_Respons.ZoneFriendNorma = obj[ "zone_friend_norma" ].ToString();
			m_Respons.AgreeFriendNum = obj[ "agree_friend_num" ].ToString();
			
			// The five numbered keys fill the five fixed slots in order, matching the array size
			// set in Respons.
			m_Respons.FriendID[0] = obj[ "friend_id_1" ].ToString();
			m_Respons.FriendID[1] = obj[ "friend_id_2" ].ToString();
			m_Respons.FriendID[2] = obj[ "friend_id_3" ].ToString();
			m_Respons.FriendID[3] = obj[ "friend_id_4" ].ToString();
			m_Respons.FriendID[4] = obj[ "friend_id_5" ].ToString();
			
			m_Respons.FriendUrl[0] = obj[ "friend_url_1" ].ToString();
			m_Respons.FriendUrl[1] = obj[ "friend_url_2" ].ToString();
			m_Respons.FriendUrl[2] = obj[ "friend_url_3" ].ToString();
			m_Respons.FriendUrl[3] = obj[ "friend_url_4" ].ToString();
			m_Respons.FriendUrl[4] = obj[ "friend_url_5" ].ToString();

			m_Respons.FreeTime = obj[ "free_time" ].ToString();
		}
	}
	
	/// <summary>
    /// 接続
    /// </summary>
	public NWNorikaeInfo Connect( int _worldID, int _zoneID, string _fbAccount = "", string _fbToken = "" )
	{
		m_ArgWorldID = _worldID;
		m_ArgZoneID = _zoneID;
		
        // The account and token default to empty strings, so calls that pass only world and zone
        // still post both fields, with empty values.
        m_ArgFBAccount = _fbAccount;									//Facebookアカウント
		m_ArgAccessToken = _fbToken;									//アクセストークン
		
		Post();
		
        return this;
    }
    
    #endregion
}
