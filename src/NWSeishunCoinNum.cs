/*
 * Reads the coin balance from get_seishuncoin_num.php, which takes no form fields, as a charged
 * and a free amount taken from the reply's Seishuncoin_info list.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 青春コイン数取得通信
/// </summary>
public class NWSeishunCoinNum : NetWorkBase 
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
        /// <summary>
        /// Both amounts are kept as the reply's text.
        /// </summary>
        public string SeishunCoinCharge { get; set; }
        public string SeishunCoinFree { get; set; }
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
        m_RequestAPI =  "get_seishuncoin_num.php";
	}
	public override void	SetPost()
	{
        //なし
    }
    public override void GetReturnData()
    {
		base.GetReturnData();

		// Without Seishuncoin_info the status is PARAMNONE and both amounts are left unchanged.
		if( !m_MsgData.ContainsKey("Seishuncoin_info"))
		{
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}
		
		//青春コイン数情報
		System.Collections.IList freepointlist = (System.Collections.IList)m_MsgData[ "Seishuncoin_info" ];
		// Each entry overwrites both amounts, so with several entries the last one's values
		// remain, and an empty list leaves them unchanged.
		foreach(System.Collections.IDictionary obj in freepointlist)
		{
			m_Respons.SeishunCoinCharge = obj[ "seishun_coin_charge" ].ToString();
			m_Respons.SeishunCoinFree = obj[ "seishun_coin_free" ].ToString();
		}
    }
	
	/// <summary>
    /// 接続
    /// </summary>
	public NWSeishunCoinNum Connect()
	{
		Post();
		
        return this;
    }
    #endregion
}
