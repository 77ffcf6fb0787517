/*
 * Reads the player's ticket state from get_ticket.php and keeps it as strings in a Respons object.
 * Connect starts the request through Post in NetWorkBase. GetReturnData, an override of that base,
 * copies the first-level User_info list of the reply into m_Respons, and callers read the result
 * through GetRespons.
 */
using System.Collections;
using UnityEngine;

public class NWTicket : NetWorkBase
{
	// 参照したい得点 //////////////////////////////////////
	[System.Serializable]
	public class Respons
	{
		public string	UserTicket;			// ユーザのチケット残数
		public string	UserTicketMax;		// チケット最大数
		public string	NextRecoveryTime;	// 次回回復時間
		public string	OnceRecoveryTime;	// 1回の回復量(0は回復なし)
		public string	ServerTime;			// サーバーの現在時間
		public string	AdRecovery;			// 動画リトライ回数(0は挑戦不可)
	}

	////////////////////////////////////////////////////////

	[SerializeField]
	Respons m_Respons = new Respons();

	////////////////////////////////////////////////////////

	public NWTicket.Respons GetRespons {
		get { return m_Respons;}
	}

	////////////////////////////////////////////////////////

	public override void SetRequestAPI()
	{
		m_RequestAPI = "get_ticket.php";
	}

	public override void SetPost()
	{
	}

	public override void GetReturnData()
	{
		base.GetReturnData();

		// If the reply has no User_info, the status is set to PARAMNONE and m_Respons keeps the
		// values it already had.
		if( m_MsgData.ContainsKey("User_info")==false ) {
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}

		IList bodyData = (IList)m_MsgData["User_info"];
		// Every entry writes the same six fields, so with several entries the last one wins. An
		// empty list leaves the fields unchanged.
		foreach(IDictionary val in bodyData)
		{
			m_Respons.UserTicket		= val["user_ticket"].ToString();
			m_Respons.UserTicketMax		= val["user_ticket_max"].ToString();
			m_Respons.NextRecoveryTime	= val["next_recovery_time"].ToString();
			m_Respons.OnceRecoveryTime	= val["once_recovery_time"].ToString();
			m_Respons.ServerTime		= val["server_time"].ToString();
			m_Respons.AdRecovery		= val["ad_recovery"].ToString();
		}
	}

	////////////////////////////////////////////////////////

	/// <summary>
	/// 通信接続
	/// </summary>
	public NWTicket Connect()
	{
		Post();
		return this;
	}
}
