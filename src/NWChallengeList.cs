/*
 * Fetches the challenge list from get_challenge_list.php, posting no parameters, and parses the
 * reply into a permanent challenge list, a daily challenge list and one daily reset value.
 * GetReturnData checks for both TotalChallenge_info and DailyChallenge_info before filling either
 * list, so neither list is touched unless both keys are present. Records are appended to the lists
 * in m_Respons and never cleared, so parsing twice on one instance would keep both replies.
 * Connect calls Post and returns this, so the caller can read GetRespons from the same object.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;              // List.


/// <summary>
/// チャレンジリスト取得処理.
/// </summary>
public class NWChallengeList : NetWorkBase
{
	/// <summary>
	/// レスポンス.
	/// </summary>
	[Serializable]
	public class Challenge_info_record
	{
		/// <summary>
		/// Every field holds the raw reply value as text via ToString, numeric ones such as
		/// reward_num included; callers parse them as needed.
		/// </summary>
		public string challenge_id {
			get;
			set;
		}

		public string title {
			get;
			set;
		}

		public string category {
			get;
			set;
		}

		public string sub_category {
			get;
			set;
		}

		public string param {
			get;
			set;
		}

		public string reward_type {
			get;
			set;
		}

		public string reward_id {
			get;
			set;
		}

		public string reward_num {
			get;
			set;
		}

		public string reward_accept {
			get;
			set;
		}
	}

	/// <summary>
	/// レスポンス.
	/// </summary>
	[Serializable]
	public class Respons
	{
		/// <summary>
		/// Only one value is kept: each daily group in the reply overwrites it, so the last group
		/// wins, e.g. groups with reset "a" then "b" leave "b".
		/// </summary>
		public string daily_challenge_reset {
			get;
			set;
		}

		/// <summary>
		/// Filled in reply order; GetReturnData appends to it and never clears it.
		/// </summary>
		public List<Challenge_info_record> total_challenge_record = new List<Challenge_info_record>();

		public List<Challenge_info_record> daily_challenge_record = new List<Challenge_info_record>();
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
	/// APIのURLを設定.
	/// </summary>
	public override void SetRequestAPI()
	{
		//チャレンジリストのAPIのURLを設定.
		m_RequestAPI = "get_challenge_list.php";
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

		// A missing key is logged and parsing stops with PARAMNONE, leaving the lists unfilled.
		if(!m_MsgData.ContainsKey("TotalChallenge_info"))
		{
			DebugCommon.LogError("TotalChallenge_info");
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}

		if(!m_MsgData.ContainsKey("DailyChallenge_info"))
		{
			DebugCommon.LogError("DailyChallenge_info");
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}

		//常設.
		IList TotalChallengeInfoList = (IList)m_MsgData["TotalChallenge_info"];

		foreach(IDictionary challengeInfoParam in TotalChallengeInfoList)
		{
			// 常設チャレンジをLISTに格納.
			m_Respons.total_challenge_record.Add(new Challenge_info_record{
				challenge_id = challengeInfoParam["challenge_id"].ToString(),
				title = challengeInfoParam["title"].ToString(),
				category = challengeInfoParam["category"].ToString(),
				sub_category = challengeInfoParam["sub_category"].ToString(),
				param = challengeInfoParam["param"].ToString(),
				reward_type = challengeInfoParam["reward_type"].ToString(),
				reward_id = challengeInfoParam["reward_id"].ToString(),
				reward_num = challengeInfoParam["reward_num"].ToString(),
				reward_accept = challengeInfoParam["reward_accept"].ToString()});
		}
			
		//デイリー.
		IList DailyChallengeInfoList = (IList)m_MsgData["DailyChallenge_info"];

		// Unlike the permanent list, the daily reply is a list of groups, each with a reset value
		// and a nested list of records; the records of all groups are flattened into
		// daily_challenge_record.
		foreach(IDictionary challengeInfoParam in DailyChallengeInfoList)
		{
			m_Respons.daily_challenge_reset = challengeInfoParam["reset"].ToString();

			IList	DailyList = (IList)challengeInfoParam["list"];

			foreach(IDictionary challengelistParam in DailyList)
			{
				m_Respons.daily_challenge_record.Add(new Challenge_info_record{
					challenge_id = challengelistParam["challenge_id"].ToString(),
					title = challengelistParam["title"].ToString(),
					category = challengelistParam["category"].ToString(),
					sub_category = challengelistParam["sub_category"].ToString(),
					param = challengelistParam["param"].ToString(),
					reward_type = challengelistParam["reward_type"].ToString(),
					reward_id = challengelistParam["reward_id"].ToString(),
					reward_num = challengelistParam["reward_num"].ToString(),
					reward_accept = challengelistParam["reward_accept"].ToString()});
			}
		}
	}

	/// <summary>
	/// ネット接続開始.
	/// </summary>
	/// <returns>チャレンジリスト取得</returns>
	public NWChallengeList Connect()
	{
		// ネットに接続しにいく.
		Post();

		// Returning the instance lets the call chain straight into GetRespons.
		return this;
	}
}
