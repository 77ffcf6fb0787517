/*
 * Fetches the purchasable product list for a platform from get_product_list.php, builds one
 * Product_info_record per entry of the reply's Product_info, then reads Purchased_monthly. Connect
 * posts the platform string as sel_platform, and callers read ProductRecord and Purchased_monthly
 * through GetRespons.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 商品一覧通信
/// </summary>
public class NWPurchaseProductList : NetWorkBase 
{
    #region 通信固有変数
     
	private string			m_ArgPlatform;				//プラットフォーム（Android or iOS）
    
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
		/// Records are appended in the order of the reply list.
		/// </summary>
		public System.Collections.Generic.List<Product_info_record> ProductRecord = new System.Collections.Generic.List<Product_info_record>();
		public string Purchased_monthly { get; set; }
    }

    /// <summary>
    /// 中身
    /// </summary>
    [System.Serializable]
    public class Product_info_record
    {
		public string ProductID
        {
            get;
            set;
        }
		public string ProductName
        {
            get;
            set;
        }
		public string Quantity
        {
            get;
            set;
        }
		public string Discount
        {
            get;
            set;
        }
		public string Bargain
        {
            get;
            set;
        }
		public string BargainEnd
        {
            get;
            set;
        }
		public string Price
        {
            get;
            set;
        }
		/// <summary>
		/// Price holds the display label, PriceValue the bare price text and PriceValueJPY the
		/// separate price_jpy value.
		/// </summary>
		public string PriceValue
        {
            get;
            set;
        }
		public string PriceValueJPY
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
        m_RequestAPI				= "get_product_list.php";			//商品一覧API
	}
	public override void	SetPost()
	{
		//リクエストパラメータセット
		m_Form.AddField( "sel_platform", m_ArgPlatform );					//プラットフォーム（Android or iOS）
   	}
    public override void GetReturnData()
    {
		//基底処理
		base.GetReturnData();
        
		// Without Product_info the status becomes PARAMNONE and neither products nor
		// Purchased_monthly are read.
		if( !m_MsgData.ContainsKey("Product_info"))
		{
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}
		
		System.Collections.IList gachalist	= (System.Collections.IList)m_MsgData[ "Product_info" ];
		// Each element is read as a dictionary keyed by product_id, product_name, quantity,
		// discount, bargain, bargain_end, price and price_jpy.
		foreach(System.Collections.IDictionary obj in gachalist)
		{

			Product_info_record setRecord = new Product_info_record();
			// Empty-string defaults cover entries whose product_name or price is null.
			string	label = string.Empty;
			string	pricevalue = string.Empty;
			string name = string.Empty;
			if(  obj[ "product_name"] != null )
			{
				name =obj[ "product_name" ].ToString();
			}
			
			// A price of 120 gives Price "￥120" and PriceValue "120"; a null price leaves both
			// empty.
			if(  obj[ "price"] != null )
			{
				label = "￥" + obj[ "price" ].ToString();
				pricevalue = obj[ "price" ].ToString();
			}
		
			
			setRecord.ProductID	= obj["product_id"].ToString();
			setRecord.ProductName = name;
			setRecord.Quantity = obj["quantity"].ToString();
			setRecord.Discount= obj["discount"].ToString();
			setRecord.Bargain = obj["bargain"].ToString();
			setRecord.BargainEnd = obj["bargain_end"].ToString();
			setRecord.Price= label;
			setRecord.PriceValue= pricevalue;
			setRecord.PriceValueJPY= obj["price_jpy"].ToString();
			
			m_Respons.ProductRecord.Add(setRecord);
		}

		// The check comes after the loop, so when Purchased_monthly is missing the products are
		// already stored but the status is PARAMNONE.
		if (!m_MsgData.ContainsKey("Purchased_monthly")) {
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}
		m_Respons.Purchased_monthly	= m_MsgData[("Purchased_monthly")].ToString();
		DebugCommon.Log("Purchased_monthly: " + m_Respons.Purchased_monthly);
	}
	
	/// <summary>
    /// 接続
    /// </summary>
	public NWPurchaseProductList Connect( string _platform )
	{
		m_ArgPlatform	= _platform;
		
		Post();
		
        return this;
    }
    #endregion
}
