/*
 * Calls ticket_recovery_seishuncoin.php with an empty form. Only the base class handles the reply.
 */
using UnityEngine;

public class NWTicketRecoverySeishunCoin : NetWorkBase
{
	public override void SetRequestAPI()
	{
		m_RequestAPI = "ticket_recovery_seishuncoin.php";
	}

	public override void SetPost()
	{
	}

	public override void GetReturnData()
	{
		base.GetReturnData();
	}

	////////////////////////////////////////////////////////

	/// <summary>
	/// 通信接続
	/// </summary>
	public NWTicketRecoverySeishunCoin Connect()
	{
		Post();
		return this;
	}
}
