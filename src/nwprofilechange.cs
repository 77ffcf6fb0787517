using UnityEngine;
using System.Collections;

/// <summary>
/// プロフィール変更通信
/// </summary>
public class NWProfileChange : NetWorkBase 
{

    #region 通信固有変数
     
	private string	m_ArgNickname;		//ニックネーム
    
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
        public string nickname { get; set; }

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
        m_RequestAPI =  "profile_change.php";
	}
	public override void	SetPost()
	{
        //引数アクセス
        m_Form.AddField( "sel_nickname", m_ArgNickname );			//ニックネーム
    }
    public override void GetReturnData()
    {
		base.GetReturnData();
		
		// A missing key is logged and marked as an error, and nothing is read.
		if( !m_MsgData.ContainsKey("User_info") )
		{
			DebugCommon.LogError( "User_info" );
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}
		
		//ユーザー情報
		System.Collections.IList userlist = (System.Collections.IList)m_MsgData[ "User_info" ];
		// With several records, the last nickname wins.
		foreach(System.Collections.IDictionary obj in userlist)
		{
			//ニックネーム
			m_Respons.nickname = obj[ "nickname" ].ToString();
		}
	}

	/// <summary>
    /// 接続
    /// </summary>
	public NWProfileChange Connect( string _Nickname )
	{
		m_ArgNickname = _Nickname;
		
		Post();
		
        return this;
    }
    #endregion
}
