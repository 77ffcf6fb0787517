/*
 * Reports a purchase to smartpass_purchase.php with the same purchase, signature and currency
 * fields as the Android purchase call, then reads the coin balance, the list of processed receipts
 * and the monthly purchase value. Connect stores the arguments for SetPost and returns the
 * instance for GetRespons.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// auスマパス決済通通信
/// </summary>
public class NWPurchaseAuSmartPass : NetWorkBase 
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
        public string Jewel { get; set; }
		/// <summary>
		/// Receives every string in the reply's Processed_receipts list, appended in reply order.
		/// </summary>
		public System.Collections.Generic.List<string> PayInfoNo = new System.Collections.Generic.List<string>();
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
        m_RequestAPI					= "smartpass_purchase.php";		//auスマパス決済API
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

		// Without Seishun_coin the status becomes PARAMNONE and neither the receipts nor
		// Purchased_monthly are read.
		if( !m_MsgData.ContainsKey("Seishun_coin"))
		{
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}
		m_Respons.Jewel			= m_MsgData[("Seishun_coin")].ToString();
		//青春コイン重複処理排除
		//青春コイン加算情報
		System.Collections.IList processedReceiptslist = (System.Collections.IList)m_MsgData[ "Processed_receipts" ];
		// Each element of Processed_receipts is cast to string as it is enumerated.
		foreach(string obj in processedReceiptslist)
		{
			m_Respons.PayInfoNo.Add( obj );
		}
		
		// This check comes after the receipts are stored, so a reply lacking Purchased_monthly
		// still leaves Jewel and PayInfoNo filled.
		if (!m_MsgData.ContainsKey("Purchased_monthly")) {
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}
		m_Respons.Purchased_monthly	= m_MsgData[("Purchased_monthly")].ToString();
	}
	
	/// <summary>
    /// 接続
    /// </summary>
	public NWPurchaseAuSmartPass Connect( string _purchase, string _signature, string _currency = "JPY")
	{
		m_ArgPurchase	= _purchase;
		m_ArgSignature	= _signature;
		m_ArgCurrency	= _currency;
		
		Post();
		
        return this;
    }
    #endregion
}
