/*
 * Reports a chosen challenge to challenge_update.php and parses the reply into the refreshed
 * permanent and daily challenge lists plus a list of reward items. Connect stores the challenge ID
 * and daily flag and then calls Post; SetPost sends those two stored values as sel_challenge_id
 * and sel_daily. Its record types are nested in this class and are separate types from
 * NWChallengeList's, even though the fields match. Parsed records are appended to m_Respons and
 * never cleared.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;              // List.

/// <summary>
/// チャレンジ更新処理.
/// </summary>
public class NWChallengeUpdate : NetWorkBase
{
	/// <summary>
	/// Set only by Connect and read only by SetPost; both stay 0 until Connect runs.
	/// </summary>
	private int m_ArgChallengeID = 0;
	private int m_ArgIsDaily = 0;

	// チャレンジレコード.
	[Serializable]
	public class Challenge_info_record
	{
		/// <summary>
		/// All fields hold the reply values as text via ToString.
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

	// 報酬アイテムレコード.
	[Serializable]
	public class Reward_info_record
	{
		/// <summary>
		/// Reward entries carry only type, ID and count, each kept as text.
		/// </summary>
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
	}

	/// <summary>
	/// レスポンス.
	/// </summary>
	[Serializable]
	public class Respons
	{
		public List<Challenge_info_record> total_challenge_record = new List<Challenge_info_record>();

		public List<Challenge_info_record> daily_challenge_record = new List<Challenge_info_record>();

		/// <summary>
		/// Filled from Reward_info in reply order.
		/// </summary>
		public List<Reward_info_record>	reward_record	= new List<Reward_info_record>();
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
		//チャレンジ更新のAPIのURLを設定.
		m_RequestAPI = "challenge_update.php";
	}

	/// <summary>
	/// POSTするパラメータの設定.
	/// </summary>
	public override void SetPost()
	{
		// AddField with an int posts its decimal text, e.g. Connect(12, 1) posts
		// sel_challenge_id=12 and sel_daily=1.
		m_Form.AddField ("sel_challenge_id", this.m_ArgChallengeID);
		m_Form.AddField ("sel_daily", this.m_ArgIsDaily);
	}

	/// <summary>
	/// 返ってきた値の解析.
	/// </summary>
	public override void GetReturnData()
	{
		// キー'code' と 'msg'.
		base.GetReturnData();

		// Absent keys are logged here and parsing stops with PARAMNONE, leaving the lists empty.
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

		// Here the daily reply is a flat list of records, with no reset value or nested list as in
		// the challenge-list reply.
		foreach(IDictionary challengeInfoParam in DailyChallengeInfoList)
		{
			// デイリーチャレンジをLISTに格納.
			m_Respons.daily_challenge_record.Add(new Challenge_info_record{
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

		//報酬.
		if(!m_MsgData.ContainsKey("Reward_info"))
		{
			// This key is checked only after both challenge lists are filled, so when it is
			// missing the challenge records remain in m_Respons while reward_record stays empty.
			DebugCommon.LogError("Reward_info");
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}
		IList RewardInfoList = (IList)m_MsgData["Reward_info"];

		foreach(IDictionary RewardInfo in RewardInfoList)
		{
			// 報酬情報をLISTに格納.
			m_Respons.reward_record.Add(new Reward_info_record{
				reward_type = RewardInfo["reward_type"].ToString(),
				reward_id = RewardInfo["reward_id"].ToString(),
				reward_num = RewardInfo["reward_num"].ToString()});
		}
	}

	/// <summary>
	/// ネット接続開始.
	/// </summary>
	/// <returns>チャレンジ更新処理</returns>
	public NWChallengeUpdate Connect(int _challangeID, int _isDaily = 0)
	{
		// Stored before Post so that SetPost reads this call's values; _isDaily is 0 when omitted.
		this.m_ArgChallengeID = _challangeID;
		this.m_ArgIsDaily = _isDaily;

		// ネットに接続しにいく.
		Post();

		// Returns the same instance so the caller can read GetRespons from it.
		return this;
	}
}
