using UnityEngine;
using System.Collections;

/// <summary>
/// 広告配信設定取得. Reads the server's switches for ads and options at the title; each flag is "1"
/// when on.
/// </summary>
public class NWAdDelivery : NetWorkBase
{
	[System.Serializable]
	public class Respons
	{
		public string AdDeliveryFlag	{get;set;}		// 広告配信
		public string Option0Flag		{get;set;}		// Option0..3: GameTitle decides what each one turns on
		public string Option1Flag		{get;set;}
		public string Option2Flag		{get;set;}
		public string Option3Flag		{get;set;}
	}
	[SerializeField] private Respons m_Respons = new Respons();

	public Respons GetRespons{ get{ return m_Respons; } }

	public override void SetRequestAPI()
	{
		//通信先URI
		m_RequestAPI = "get_ad_delivery.php";
	}

	public override void SetPost()
	{
		//なし
	}

	/// <summary>
	/// Missing AdDelivery_info sets PARAMNONE. With several records, the last one sets every flag.
	/// </summary>
	public override void GetReturnData()
	{
		base.GetReturnData();

		if (!m_MsgData.ContainsKey("AdDelivery_info"))
		{
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}
		IList adDeliveryList = (IList)m_MsgData["AdDelivery_info"];
		foreach (IDictionary val in adDeliveryList)
		{
			m_Respons.AdDeliveryFlag	= val["ad_delivery_flag"].ToString();
			m_Respons.Option0Flag		= val["option0_flag"].ToString();
			m_Respons.Option1Flag		= val["option1_flag"].ToString();
			m_Respons.Option2Flag		= val["option2_flag"].ToString();
			m_Respons.Option3Flag		= val["option3_flag"].ToString();
		}
	}

	/// <summary>
	/// 通信接続
	/// </summary>
	public NWAdDelivery Connect()
	{
		Post();
		return this;
	}
}
