using UnityEngine;
using System.Collections;

/// <summary>
/// スーパーセクシーレベルアップ通信
/// </summary>
public class NWSsexLevelUp : NetWorkBase 
{
    #region 通信固有変数
     
    //なし
    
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
        public string seishun_coin { get; set; }
        public string ssex_level { get; set; }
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
        m_RequestAPI =  "ssex_level_up.php";
	}
	public override void	SetPost()
	{
        //なし
    }
    public override void GetReturnData()
    {
		base.GetReturnData();
        
		// Logs and stops reading with PARAMNONE when the key is missing.
		if( !m_MsgData.ContainsKey( "User_info" ) )
		{
			DebugCommon.LogError( "User_info" );
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}
		
		//ユーザー情報
		System.Collections.IList userlist = (System.Collections.IList)m_MsgData[ "User_info" ];
		// The new coin count and level come from the last user record.
		foreach(System.Collections.IDictionary obj in userlist)
		{
			//青春コイン
			m_Respons.seishun_coin = obj[ "seishun_coin" ].ToString();
			//スーパーセクシーレベル
			m_Respons.ssex_level = obj[ "ssex_level" ].ToString();
		}
    }
	
	/// <summary>
    /// 接続
    /// </summary>
	public NWSsexLevelUp Connect()
	{
		Post();
		
        return this;
    }
    #endregion
}
