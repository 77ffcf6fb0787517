using UnityEngine;
using System;
using System.Collections;                                                       // List.
using System.Collections.Generic;                                       // List.

/// <summary>
/// 実施中キャンペーン一覧取得.
/// </summary>
public class NWCampaignList : NetWorkBase
{
	/// <summary>
	/// CampaignRecord.
	/// </summary>
	[Serializable]
	public class Campaign_info_record
	{
		/// <summary>
		/// キャンペーンコード.
		/// </summary>
		public string	CampaignID	{ get; set; }
		/// <summary>
		/// キャンペーン名.
		/// </summary>
		public string	CampaignName	{ get; set; }
		/// <summary>
		/// キャンペーン特典.
		/// </summary>
		public string	CampaignPrivilege	{ get; set; }
		/// <summary>
		/// 開始日.
		/// </summary>
		public string	LimitFrom	{ get; set; }
		/// <summary>
		/// 終了日.
		/// </summary>
		public string	LimitTo	{ get; set; }
		/// <summary>
		/// 贈与アイテムの種別.
		/// </summary>
		public string	PresentType	{ get; set; }
		/// <summary>
		/// 贈与アイテムのID.
		/// </summary>
		public string	PresentItemID	{ get; set; }
		/// <summary>
		/// 贈与アイテムの個数.
		/// </summary>
		public string	PresentNum	{ get; set; }
	}

	/// <summary>
	/// レスポンス格納.
	/// </summary>
	[Serializable]
	public class Respons
	{
		/// <summary>
		/// キャンペーン情報リスト
		/// </summary>
		public List<Campaign_info_record>	CampaignRecord	= new List<Campaign_info_record>();
	}

	[SerializeField]
	private Respons m_Respons = new Respons();

	/// <summary>
	/// レスポンス取得.
	/// </summary>
	public Respons GetRespons
	{
		get { return m_Respons; }
	}

	/// <summary>
	/// API情報の設定.
	/// </summary>
	public override void SetRequestAPI()
	{
		// APIの設定.
		m_RequestAPI = "get_campaign_list.php";
	}

	/// <summary>
	/// POSTするパラメータの設定.
	/// </summary>
	public override void SetPost()
	{

	}

	/// <summary>
	/// 返ってきた値の解析
	/// </summary>
	public override void GetReturnData()
	{
		// キー'code' と 'msg'
		base.GetReturnData();

		// Without Campaign_info, parsing stops with PARAMNONE and the record list stays empty; an
		// empty array instead passes the check and adds nothing.
		if(!m_MsgData.ContainsKey("Campaign_info"))
		{
			// 取得に失敗したときは先に進めない。
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}

		// キャンペーン情報リスト.
		IList CampaignInfoList = (IList)m_MsgData["Campaign_info"];

		// Each entry must carry all eight keys; a missing key or null value throws on ToString
		// rather than being skipped. Records are appended, so reusing this instance keeps earlier
		// results.
		foreach(IDictionary CampaignInfoParam in CampaignInfoList)
		{
			// キャンペーンをLISTに格納.
			m_Respons.CampaignRecord.Add(new Campaign_info_record{
				CampaignID = CampaignInfoParam["campaign_id"].ToString(),
				CampaignName = CampaignInfoParam["campaign_name"].ToString(),
				CampaignPrivilege = CampaignInfoParam["campaign_privilege"].ToString(),
				LimitFrom = CampaignInfoParam["limit_from"].ToString(),
				LimitTo = CampaignInfoParam["limit_to"].ToString(),
				PresentType = CampaignInfoParam["present_type"].ToString(),
				PresentItemID = CampaignInfoParam["present_item_id"].ToString(),
				PresentNum = CampaignInfoParam["present_num"].ToString()});
		}
	}

	/// <summary>
	/// ネット接続開始.
	/// </summary>
	/// <returns></returns>
	public NWCampaignList Connect()
	{
		// ネットに接続しにいく.
		Post();

		// Returns this instance so the caller can poll the post and read GetRespons once the reply
		// is parsed.
		return this;
	}
}
