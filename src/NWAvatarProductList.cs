using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// アバター商品一覧取得. The avatar sets on sale, and the server time the sale end dates are compared
/// with.
/// </summary>
public class NWAvatarProductList : NetWorkBase
{
	[System.Serializable]
	public class Product
	{
		public string AvatarSetID		{get;set;}		// アバターセットID
		public string LimitedProducts	{get;set;}		// 1:期間限定
		public string SaleEnd			{get;set;}		// 販売終了日時
	}

	[System.Serializable]
	public class Respons
	{
		public List<Product> ProductRecord = new List<Product>();
		public string BaseTime			{get;set;}		// サーバーの現在時間
	}
	[SerializeField] private Respons m_Respons = new Respons();

	public Respons GetRespons{ get{ return m_Respons; } }

	public override void SetRequestAPI()
	{
		//通信先URI
		m_RequestAPI = "get_avatar_product_list.php";
	}

	public override void SetPost()
	{
		//なし
	}

	/// <summary>
	/// Reads Product_info, then System_info; the first missing block sets PARAMNONE and stops.
	/// </summary>
	public override void GetReturnData()
	{
		base.GetReturnData();

		if (!m_MsgData.ContainsKey("Product_info"))
		{
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}
		IList productList = (IList)m_MsgData["Product_info"];
		foreach (IDictionary val in productList)
		{
			m_Respons.ProductRecord.Add(new Product{ AvatarSetID = val["avatar_set_id"].ToString(),
													 LimitedProducts = val["limited_products"].ToString(),
													 SaleEnd = val["sale_end"].ToString() });
		}

		//時間情報を取得
		if (!m_MsgData.ContainsKey("System_info"))
		{
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}
		IList systemList = (IList)m_MsgData["System_info"];
		foreach (IDictionary val in systemList)
		{
			m_Respons.BaseTime = val["base_time"].ToString();
		}
	}

	/// <summary>
	/// 通信接続
	/// </summary>
	public NWAvatarProductList Connect()
	{
		Post();
		return this;
	}
}
