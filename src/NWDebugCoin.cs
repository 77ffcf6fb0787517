using UnityEngine;
using System;

/// <summary>
/// デバック通貨変更処理.
/// </summary>
public class NWDebugCoin : NetWorkBase
{
	
	/// <summary>
	/// レスポンス格納.
	/// </summary>
	[Serializable]
	public class Respons
	{
		/// <summary>
		/// Both balances are kept as strings as returned by the server.
		/// </summary>
		public string SeishunCoinCharge { get; set; }
		public string SeishunCoinFree { get; set; }
	}
	
	[SerializeField]
	private Respons m_Respons = new Respons();
	
	/// <summary>
	/// レスポンス取得.
	/// </summary>
	public Respons GetRespons {
		get {
			return m_Respons;
		}
	}
	
	/// <summary>
	/// 引き数格納.
	/// </summary>
	private int m_CoinNum = 0;
	
	/// <summary>
	/// API情報の設定.
	/// </summary>
	public override void SetRequestAPI()
	{
		// APIの設定.
		m_RequestAPI = "debug_coin.php";
	}
	
	/// <summary>
	/// POSTするパラメータの設定.
	/// </summary>
	public override void SetPost()
	{
		// 送信.
		m_Form.AddField ("coin_num",  this.m_CoinNum);
	}
	
	/// <summary>
	/// 返ってきた値の解析.
	/// </summary>
	public override void GetReturnData()
	{
		// キー'code' と 'msg'.
		base.GetReturnData();
		
		//青春ポイント プレミアム.
		if(!m_MsgData.ContainsKey("seishun_coin_charge"))
		{
			// 取得に失敗したときは先に進めない。
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			// Both balances are checked before either is stored, so a reply missing one leaves
			// both unset.
			return;
		}
		//青春ポイント フリー.
		if(!m_MsgData.ContainsKey("seishun_coin_free"))
		{
			// 取得に失敗したときは先に進めない。
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}
		
		// ここまでこればエラー無し.
		m_Respons.SeishunCoinCharge = m_MsgData["seishun_coin_charge"].ToString();
		m_Respons.SeishunCoinFree = m_MsgData["seishun_coin_free"].ToString();
	}
	
	/// <summary>
	/// ネット接続開始.
	/// </summary>
	/// <param name="_coin_free">セットする青春ポイント.</param>
	/// <returns>青春ポイント変更処理</returns>
	public NWDebugCoin Connect(int _coin_free)
	{
		// Only one amount is sent as coin_num; the server response reports how it lands in the
		// paid and free balances.
		this.m_CoinNum = _coin_free;
		
		// ネットに接続しにいく.
		Post();
		
		return this;
	}
}
