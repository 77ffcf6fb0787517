using UnityEngine;
using System;

/// <summary>
/// デバック通貨変更処理.
/// </summary>
public class NWDebugGold : NetWorkBase
{
	/// <summary>
	/// レスポンス格納.
	/// </summary>
	[Serializable]
	public class Respons
	{
		public string GoldNum { get; set; }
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
	private int m_GoldNum = 0;

	/// <summary>
	/// API情報の設定.
	/// </summary>
	public override void SetRequestAPI()
	{
		// APIの設定.
		m_RequestAPI = "debug_gold.php";
	}

	/// <summary>
	/// POSTするパラメータの設定.
	/// </summary>
	public override void SetPost()
	{
		// 送信.
		m_Form.AddField ("gold_num",  this.m_GoldNum);
	}

	/// <summary>
	/// 返ってきた値の解析.
	/// </summary>
	public override void GetReturnData()
	{
		// キー'code' と 'msg'.
		base.GetReturnData();

		// Without gold, PARAMNONE is set and GoldNum stays null.
		if(!m_MsgData.ContainsKey("gold"))
		{
			// 取得に失敗したときは先に進めない。
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}

		// ここまでこればエラー無し.
		m_Respons.GoldNum = m_MsgData["gold"].ToString();
	}

	/// <summary>
	/// ネット接続開始.
	/// </summary>
	/// <param name="_gold">セットするゴールド.</param>
	/// <returns>ゴールド変更処理</returns>
	public NWDebugGold Connect(int _gold)
	{
		// Stored before Post so SetPost sends it as gold_num.
		this.m_GoldNum = _gold;
		
		// ネットに接続しにいく.
		Post();

		return this;
	}
}
