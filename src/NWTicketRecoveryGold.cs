/*
 * Asks ticket_recovery_gold.php to recover tickets with gold. The reply's User_info gives the new
 * gold and ticket counts, and Recovery_time gives the recovery timer, both as strings in
 * m_Respons. No form fields are sent. A missing User_info stops parsing with PARAMNONE, while a
 * missing Recovery_time is only logged.
 */
using System.Collections;
using UnityEngine;

public class NWTicketRecoveryGold : NetWorkBase
{
	// 参照したい得点 //////////////////////////////////////
	[System.Serializable]
	public class Respons
	{
		////////////////////////////////////////////////////////
		public string gold {get; set;}
		public string ticket {get; set;}
		public string next_recovery_time {get; set;}
		public string once_recovery_time {get; set;}
		public string server_time {get; set;}
	}

	////////////////////////////////////////////////////////
	[SerializeField]
	Respons m_Respons = new Respons();

	////////////////////////////////////////////////////////

	public NWTicketRecoveryGold.Respons GetRespons {
		get { return m_Respons;}
	}

	////////////////////////////////////////////////////////

	public override void SetRequestAPI()
	{
		m_RequestAPI = "ticket_recovery_gold.php";
	}

	public override void SetPost()
	{
	}

	public override void GetReturnData()
	{
		base.GetReturnData();

		// ユーザ情報
		if( m_MsgData.ContainsKey("User_info")==false ) {
			DebugCommon.LogError("User_info");
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}
		// 回復時間情報
		if( m_MsgData.ContainsKey("Recovery_time")==false ) {
			// Only a log entry is made here: no error status is set and parsing goes on to the
			// lines below.
			DebugCommon.LogError("Recovery_time");
		}

		IList userData = (IList)m_MsgData["User_info"];
		// Each entry overwrites gold and ticket, so the last entry's values are kept.
		foreach(IDictionary val in userData)
		{
			m_Respons.gold  	= val["gold"].ToString();
			m_Respons.ticket	= val["ticket"].ToString();
		}

		IList recoverytime = (IList)m_MsgData["Recovery_time"];
		// As with User_info, the last entry's timer values overwrite any earlier ones.
		foreach(IDictionary val in recoverytime)
		{
			m_Respons.next_recovery_time	= val["next_recovery_time"].ToString();
			m_Respons.once_recovery_time	= val["once_recovery_time"].ToString();
			m_Respons.server_time  			= val["server_time"].ToString();
		}

	}

	////////////////////////////////////////////////////////

	/// <summary>
	/// 通信接続
	/// </summary>
	public NWTicketRecoveryGold Connect()
	{
		Post();
		return this;
	}
}
