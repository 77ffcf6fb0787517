/*
 * Sends a receipt and its signature to receipt_check.php; Connect stores both for SetPost, and no
 * reply fields are read beyond the base handling.
 */
using UnityEngine;

/// <summary>
/// レシート検査通信
/// </summary>
public class NWPurchaseReceiptCheck : NetWorkBase 
{
    #region 通信固有変数
     
	private string	m_ArgPurchase;
	private string	m_ArgSignature;
	#endregion	
    #region マスタ詰め替えクラス
    
    #endregion
    #region アクセッサ

    #endregion
    #region override関数

    public override void	SetRequestAPI()
    {
        m_RequestAPI =  "receipt_check.php";
	}
	public override void	SetPost()
	{
			// Uses the same sel_purchase and sel_signature field names as the Android purchase
			// call.
			m_Form.AddField( "sel_purchase", m_ArgPurchase );			//レシート
			m_Form.AddField( "sel_signature", m_ArgSignature );			//署名
	}
    public override void GetReturnData()
    {
		base.GetReturnData();
	}
	
	/// <summary>
    /// 接続
    /// </summary>
	public NWPurchaseReceiptCheck Connect( string _purchase, string _signature)
	{
		m_ArgPurchase	= _purchase;
		m_ArgSignature	= _signature;
		
		Post();
		
        return this;
    }
    #endregion
}
