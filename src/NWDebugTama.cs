using UnityEngine;
using System;

/// <summary>
/// デバック通貨変更処理.
/// </summary>
public class NWDebugTama : NetWorkBase
{
	/// <summary>
	/// レスポンス格納.
	/// </summary>
	[Serializable]
	public class Respons
	{
		public string TamaID { get; set; }
		public string TamaNum { get; set; }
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
	private int m_TamaID = 0;
	private int m_TamaNum = 0;

	/// <summary>
	/// API情報の設定.
	/// </summary>
	public override void SetRequestAPI()
	{
		// APIの設定.
		m_RequestAPI = "debug_tama.php";
	}

	/// <summary>
	/// POSTするパラメータの設定.
	/// </summary>
	public override void SetPost()
	{
		// 送信.
		m_Form.AddField ("tama_id", this.m_TamaID);
		// Both the ID and the amount are always sent, including when either is 0.
		m_Form.AddField ("tama_num",  this.m_TamaNum);
	}

	/// <summary>
	/// 返ってきた値の解析.
	/// </summary>
	public override void GetReturnData()
	{
		// キー'code' と 'msg'.
		base.GetReturnData();

		if(!m_MsgData.ContainsKey("tama_id"))
		{
			// 取得に失敗したときは先に進めない。
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}

		// Both keys are checked before either is stored, so a partial reply leaves both fields
		// unset.
		if(!m_MsgData.ContainsKey("tama_num"))
		{
			// 取得に失敗したときは先に進めない。
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}

		// ここまでこればエラー無し.
		m_Respons.TamaID = m_MsgData["tama_id"].ToString();
		m_Respons.TamaNum = m_MsgData["tama_num"].ToString();
	}

	/// <summary>
	/// ネット接続開始.
	/// </summary>
	/// <param name="_id">追加するアイテムID.</param>
	/// <param name="_num">追加するアイテム量.</param>
	/// <returns>タマ変更処理</returns>
	public NWDebugTama Connect(int _id,int _num)
	{
		// Stored before Post so SetPost can put them in the form.
		this.m_TamaID = _id;
		this.m_TamaNum = _num;
		
		// ネットに接続しにいく.
		Post();

		return this;
	}
}
