/*
 * Reports an Android purchase to android_purchase.php by posting the purchase JSON, its signature
 * and a currency, then reads the coin balance and the monthly purchase value from the reply.
 * Connect stores the three arguments and returns the instance so GetRespons can be read
 * afterwards.
 */
using UnityEngine;

/// <summary>
/// API_5004 Android決済通通信
/// </summary>
public class NWPurchaseAndroid : NetWorkBase 
{
    #region 通信固有変数
     
	private string			m_ArgPurchase;				//オブジェクトのjsonデータ
	private string			m_ArgSignature;				//署名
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
        /// <summary>
        /// Filled from the reply key Seishun_coin.
        /// </summary>
        public string Jewel { get; set; }
		public string Purchased_monthly { get; set; }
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
        m_RequestAPI					= "android_purchase.php";		//Android決済API
	}
	public override void	SetPost()
	{
		//リクエストパラメータセット
		m_Form.AddField( "sel_purchase", m_ArgPurchase );					//オブジェクトのjsonデータ
		m_Form.AddField( "sel_signature", m_ArgSignature );					//署名
		m_Form.AddField( "sel_currency", m_ArgCurrency );					//通貨（USD or JPY）
   	}
    public override void GetReturnData()
    {
		//リスポンスリザルトは基本処理にて行う

		//基底処理
		base.GetReturnData();

		// Each key is checked in turn; a missing Seishun_coin stops before Purchased_monthly is
		// read, and either gap sets PARAMNONE.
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
	}
	
	/// <summary>
    /// 接続
    /// </summary>
	public NWPurchaseAndroid Connect( string _purchase, string _signature, string _currency = "JPY")
	{
		// Currency defaults to "JPY" when the caller passes only the purchase and signature.
		m_ArgPurchase	= _purchase;
		m_ArgSignature	= _signature;
		m_ArgCurrency	= _currency;
		
		Post();
		
        return this;
    }
    #endregion
}
