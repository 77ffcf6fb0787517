/*
 * Asks ticket_recovery_ad.php to recover tickets, sending an ad type. The reply's ad_recovery_flag
 * is kept in m_Respons. Connect stores the ad type before Post, so the SetPost override can add it
 * to the form. GetReturnData then reads the reply.
 */
using System.Collections;
using UnityEngine;

public class NWTicketRecoveryAd : NetWorkBase
{
	// 参照したい得点 //////////////////////////////////////
	[System.Serializable]
	public class Respons
	{
		////////////////////////////////////////////////////////
		public string ad_recovery_flag {get; set;}
	}

	////////////////////////////////////////////////////////

	// 広告種別
	private int m_ArgAdType;

	////////////////////////////////////////////////////////

	[SerializeField]
	Respons m_Respons = new Respons();

	////////////////////////////////////////////////////////

	public NWTicketRecoveryAd.Respons GetRespons {
		get { return m_Respons;}
	}

	////////////////////////////////////////////////////////

	public override void SetRequestAPI()
	{
		m_RequestAPI = "ticket_recovery_ad.php";
	}

	public override void SetPost()
	{
		// Sends the value stored by Connect, which is 0 when Connect is called without an
		// argument.
		m_Form.AddField("ad_type", m_ArgAdType);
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
		// Unlike the ticket fetch, User_info is cast here to a single dictionary rather than to a
		// list of them.
		IDictionary	userData = (IDictionary)m_MsgData["User_info"];
		m_Respons.ad_recovery_flag	= userData["ad_recovery_flag"].ToString();
	}

	////////////////////////////////////////////////////////

	/// <summary>
	/// 通信接続
	/// </summary>
	public NWTicketRecoveryAd Connect(int _adType=0)
	{
		// This must be set before Post, because SetPost reads the field.
		m_ArgAdType = _adType;

		Post();
		return this;
	}

	////////////////////////////////////////////////////////
}
