/*
 * Posts an exchange selection to gold_exchange.php and stores the resulting coin and gold counts.
 * Connect stores the ID that SetPost sends as sel_exchangeid, then calls Post. GetReturnData reads
 * Exchange_info into m_Respons.
 */
using UnityEngine;
using System.Collections;

public class NWExchange : NetWorkBase
{
	[System.Serializable]
	public class Respons
	{
		public string SeishunCoinNum{get;set;}
		public string GoldNum{get;set;}
	}
	[SerializeField] private Respons m_Respons = new Respons();

	public Respons GetRespons{ get{ return m_Respons; } }

	/// <summary>
	/// Assigned by Connect before Post; it stays 0 until the first Connect.
	/// </summary>
	private int m_ArgCapital = 0;

	public NWExchange()
	{

	}

	public override void SetRequestAPI()
	{
		//通信先URI
		m_RequestAPI = "gold_exchange.php";
	}

	public override void SetPost()
	{
		//フォームに送信する値をセット
		m_Form.AddField("sel_exchangeid", m_ArgCapital);
	}
	
	public override void GetReturnData()
	{
		base.GetReturnData();

		//交換結果情報を取得
		if (!m_MsgData.ContainsKey("Exchange_info"))
		{
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}
        System.Collections.IList exchangeinfoList = (System.Collections.IList ) m_MsgData["Exchange_info"];
        foreach (System.Collections.IDictionary exchangeinfo in exchangeinfoList)
        {
            // When Exchange_info has several rows, each overwrites both counts, so only the last
            // row's values remain.
            m_Respons.SeishunCoinNum = exchangeinfo["seishun_coin_num"].ToString();
            m_Respons.GoldNum = exchangeinfo["gold_num"].ToString();
		}
	}

	public NWExchange Connect(int _capital)
	{
		m_ArgCapital = _capital;

		Post();

		return this;
	}
}
