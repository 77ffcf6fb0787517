/*
 * Reports an iOS purchase to ios_purchase.php by posting the purchase data and a currency, with no
 * signature field, then reads the coin balance, the monthly purchase value and a sandbox flag.
 * Connect stores the arguments and returns the instance for GetRespons.
 */
using UnityEngine;

/// <summary>
/// API_5005 iOS決済通通信
/// </summary>
public class NWPurchaseiOS : NetWorkBase 
{
    #region 通信固有変数
     
	private string			m_ArgPurchase;				//オブジェクトのjsonデータ
	private string			m_ArgCurrency;				//通貨
    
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
        public string Jewel { get; set; }
		public string Purchased_monthly { get; set; }
		/// <summary>
		/// Stays "0" when the reply has no Is_sandbox key.
		/// </summary>
		public string Is_sandbox { get; set; }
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
        m_RequestAPI					= "ios_purchase.php";		//iOS決済API
	}
	public override void	SetPost()
	{
		//リクエストパラメータセット
		m_Form.AddField( "sel_purchase", m_ArgPurchase );					//オブジェクトのjsonデータ
		m_Form.AddField( "sel_currency", m_ArgCurrency );					//通貨（USD or JPY）
   	}
    public override void GetReturnData()
    {
		//リスポンスリザルトは基本処理にて行う

        //基底処理
        base.GetReturnData();

		// Required keys are checked in order, Seishun_coin then Purchased_monthly; a gap sets
		// PARAMNONE and returns before the sandbox flag is touched.
		if( !m_MsgData.ContainsKey("Seishun_coin"))
		{
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}
		m_Respons.Jewel			= m_MsgData[("Seishun_coin")].ToString();

		if (!m_MsgData.ContainsKey("Purchased_monthly")) {
				m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
				return;
		}
		m_Respons.Purchased_monthly	= m_MsgData[("Purchased_monthly")].ToString();

		//サンドボックス識別子
		m_Respons.Is_sandbox = "0";
		// Is_sandbox is optional: it was set to "0" just above, and only a present key replaces
		// it.
		if (m_MsgData.ContainsKey("Is_sandbox"))
		{
				m_Respons.Is_sandbox	= m_MsgData[("Is_sandbox")].ToString();
		}

	}
	
	/// <summary>
    /// 接続
    /// </summary>
	public NWPurchaseiOS Connect( string _purchase,  string _currency = "JPY")
	{
		m_ArgPurchase	= _purchase;
		m_ArgCurrency	= _currency;
		
		Post();
		
        return this;
    }
    #endregion
}
