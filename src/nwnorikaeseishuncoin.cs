/*
 * Requests coin rewards for a world and zone from norikae_seishuncoin.php, posting the two IDs,
 * and reads the reply's Reward_info list into three-slot parallel arrays the same way as the
 * reward quota call, without its time-limit field.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 乗り換え青春コイン獲得通信
/// </summary>
public class NWNorikaeSeishunCoin : NetWorkBase
{
	/// <summary>
	/// 種類
	/// </summary>
	public enum RewardType
	{
		/// <summary>
		/// GOLD is 1 and COIN is 5, with no member at 0.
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
		/// Parallel arrays: slot i of all three comes from the i-th Reward_info entry.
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
        m_RequestAPI =  "norikae_seishuncoin.php";
	}
	public override void	SetPost()
	{
		m_Form.AddField( "sel_worldid", m_ArgWorldID );					//ワールドID
        m_Form.AddField( "sel_zoneid", m_ArgZoneID );					//ゾーンID
   	}
    public override void GetReturnData()
    {
		base.GetReturnData();
        
		// Without Reward_info the status becomes PARAMNONE and nothing is copied.
		if( !m_MsgData.ContainsKey("Reward_info"))
		{
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}
		
		// Starts at slot 0 and advances once per entry, so a two-entry reply fills slots 0 and 1
		// and leaves slot 2 as it was.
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
	public NWNorikaeSeishunCoin Connect( int _worldID, int _zoneID )
	{
		m_ArgWorldID = _worldID;
		m_ArgZoneID = _zoneID;
		
		Post();
		
        return this;
    }
    #endregion
}
