/*
 * Posts the number of life coins to spend to ticket_recovery_lifecoin.php. Nothing beyond the base
 * handling is read from the reply.
 */
using UnityEngine;

public class NWTicketRecoveryLifeCoin : NetWorkBase
{
	// 使用ライフコイン数
	private int m_ArgUseCoinNum;

	////////////////////////////////////////////////////////

	public override void SetRequestAPI()
	{
		m_RequestAPI = "ticket_recovery_lifecoin.php";
	}

	public override void SetPost()
	{
		m_Form.AddField("use_coinnum", m_ArgUseCoinNum);
	}

	public override void GetReturnData()
	{
		base.GetReturnData();
	}

	////////////////////////////////////////////////////////

	/// <summary>
	/// 通信接続
	/// </summary>
	public NWTicketRecoveryLifeCoin Connect(int _useCoinNum)
	{
		// Stored before Post so that SetPost can send it as use_coinnum.
		m_ArgUseCoinNum = _useCoinNum;

		Post();
		return this;
	}
}
