/*
 * Fetches reward entries for a world and zone from norikae_norma.php, posting the two IDs and a
 * time-limit switch. GetReturnData fills the three-slot parallel arrays RewardKind, RewardItem and
 * RewardNum from the reply's Reward_info list, and callers read them through GetRespons.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 乗り換え報酬ノルマ取得通信
/// </summary>
public class NWNorikaeNorma : NetWorkBase 
{
	/// <summary>
	/// 種類
	/// </summary>
	public enum RewardType
	{
		/// <summary>
		/// GOLD starts at 1 and the rest count up, so COIN is 5 and no member is 0.
		/// </summary>
		GOLD	= 1,	//金貨
		BALL,			//星貨
		ITEM,			//アイテム
		TICKET,			//チケット
		COIN,			//青春コイン
	}
	
    #region 通信固有変数
     
	private int m_ArgWorldID;			//ワールドID
	private int m_ArgZoneID;			//ゾーンID
	/// <summary>
	/// Connect defaults it to 0 when the caller omits it.
	/// </summary>
	private int m_IsTimeLimitCheck;		//有効ヂェックON(1)/OFF(0)
    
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
		/// <summary>
		/// The three arrays are parallel: index i of each comes from the same Reward_info entry.
		/// </summary>
		public string[] RewardKind = new string[3];	
		public string[] RewardItem = new string[3];
		public string[] RewardNum = new string[3];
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
        m_RequestAPI =  "norikae_norma.php";
	}
	public override void	SetPost()
	{
		m_Form.AddField( "sel_worldid", m_ArgWorldID );					//ワールドID
        m_Form.AddField( "sel_zoneid", m_ArgZoneID );					//ゾーンID
		m_Form.AddField( "is_timelimit", m_IsTimeLimitCheck );			//有効チェック
   	}
    public override void GetReturnData()
    {
		base.GetReturnData();
        
		// Without Reward_info the status becomes PARAMNONE and the arrays are left unchanged.
		if( !m_MsgData.ContainsKey("Reward_info"))
		{
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}
		
		// Index into the three arrays; it starts at 0 and goes up by one per entry, so the first
		// entry fills slot 0.
		int rewardFlag = 0;
						
		//報酬情報取得
		System.Collections.IList norikaelist = (System.Collections.IList)m_MsgData[ "Reward_info" ];
		foreach(System.Collections.IDictionary obj in norikaelist)
		{
			m_Respons.RewardKind[rewardFlag]	= obj[ "reward_kind" ].ToString();
			m_Respons.RewardItem[rewardFlag]	= obj[ "reward_item" ].ToString();
			m_Respons.RewardNum[rewardFlag]		= obj[ "reward_num" ].ToString();
				
			rewardFlag ++;
		}		
	}
	
	/// <summary>
    /// 接続
    /// </summary>
	public NWNorikaeNorma Connect( int _worldID, int _zoneID, int _isTimeLimitCheck = 0 )
	{
		m_ArgWorldID = _worldID;
		m_ArgZoneID = _zoneID;
		m_IsTimeLimitCheck = _isTimeLimitCheck;
		
		Post();
		
        return this;
    }
    #endregion
}
