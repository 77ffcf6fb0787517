using UnityEngine;
using System;
using System.Collections;                                                       // List.
using System.Collections.Generic;                                       // List.

/// <summary>
/// アイテム情報リスト取得.
/// </summary>
public class NWCollection : NetWorkBase
{
	/// <summary>
	/// ClctitemRecord.
	/// </summary>
	[Serializable]
	public class Clctitem_info_record
	{
		/// <summary>
		/// アイテムコード.
		/// </summary>
		public string	ClctitemID	{ get; set;}
		/// <summary>
		/// 所持個数.
		/// </summary>
		public string	ClctitemNum	{ get; set; }
		/// <summary>
		/// 初回入手フラグ.
		/// </summary>
		public string	ClctitemGetFlag	{ get; set; }
	}

	/// <summary>
	/// ClctserieseRecord.
	/// </summary>
	[Serializable]
	public class Clctseriese_info_record
	{
		/// <summary>
		/// シリーズコード.
		/// </summary>
		public string	ClctserieseID	{ get; set; }
		/// <summary>
		/// シリーズ達成確認フラグ.
		/// </summary>
		public string	CompawardGetFlag	{ get; set; }
	}

	/// <summary>
	/// レスポンス格納.
	/// </summary>
	[Serializable]
	public class Respons
	{
		// アイテム情報リスト
		public List<Clctitem_info_record>	ClctitemRecord	= new List<Clctitem_info_record>();
		// シリーズ情報リスト
		public List<Clctseriese_info_record>	ClctserieseRecord	= new List<Clctseriese_info_record>();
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
	/// API情報の設定.
	/// </summary>
	public override void SetRequestAPI()
	{
		// APIの設定.
		m_RequestAPI = "get_collection.php";
	}

	/// <summary>
	/// POSTするパラメータの設定.
	/// </summary>
	public override void SetPost()
	{

	}

	/// <summary>
	/// 返ってきた値の解析.
	/// </summary>
	public override void GetReturnData()
	{
		// キー'code' と 'msg'.
		base.GetReturnData();

		// Both lists are required; if either is missing nothing is parsed and PARAMNONE is set.
		if(!m_MsgData.ContainsKey("Item_info") || !m_MsgData.ContainsKey("Seriese_info"))
		{
			// 取得に失敗したときは先に進めない。
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}

		// アイテム情報リスト.
		IList ClctitemInfoList = (IList)m_MsgData["Item_info"];

		// Counts and flags stay strings as sent; an entry missing any key throws on ToString.
		foreach(IDictionary ClctitemInfoParam in ClctitemInfoList)
		{
			// アイテムをLISTに格納.
			m_Respons.ClctitemRecord.Add(new Clctitem_info_record{
				ClctitemID						= ClctitemInfoParam["clctitem_id"].ToString(),
				ClctitemNum					= ClctitemInfoParam["clctitem_num"].ToString(),
				ClctitemGetFlag			= ClctitemInfoParam["clctitem_get_flag"].ToString()});
		}
			
		// シリーズ情報リスト.
		IList ClctserieseInfoList = (IList)m_MsgData["Seriese_info"];

		// Series records are filled only after all item records, and both lists append without
		// clearing.
		foreach(IDictionary ClctserieseInfoParam in ClctserieseInfoList)
		{
			// シリーズをLISTに格納.
			m_Respons.ClctserieseRecord.Add(new Clctseriese_info_record{
				ClctserieseID						= ClctserieseInfoParam["clctseriese_id"].ToString(),
				CompawardGetFlag				= ClctserieseInfoParam["compaward_get_flag"].ToString()});
		}
	}

	/// <summary>
	/// ネット接続開始.
	/// </summary>
	/// <returns></returns>
	public NWCollection Connect()
	{
		// ネットに接続しにいく.
		Post();

		// Returns this instance so callers can read GetRespons after the reply.
		return this;
	}
}
