/*
 * Asks move_code_create.php for a move code and its expiry date, with an empty form. GetReturnData
 * needs both Move_code and Expire_date at the top level of the reply and copies them into
 * m_Respons as strings. Callers read them through GetRespons.
 */
using UnityEngine;

public class NWUserMoveCreate : NetWorkBase
{
	// 参照したい得点 //////////////////////////////////////
	[System.Serializable]
	public class Respons
	{
		public string	MoveCode {get; set;}
		public string	ExpireDate {get; set;}
	}

	////////////////////////////////////////////////////////
	[SerializeField]
	Respons m_Respons = new Respons();

	////////////////////////////////////////////////////////

	public NWUserMoveCreate.Respons GetRespons {
		get { return m_Respons;}
	}

	////////////////////////////////////////////////////////

	public override void SetRequestAPI()
	{
		m_RequestAPI = "move_code_create.php";
	}

	public override void SetPost()
	{
	}

	public override void GetReturnData()
	{
		base.GetReturnData();

		// 引継ぎコード情報
		if( m_MsgData.ContainsKey("Move_code")==false ) {
			// If either key is missing, the status is set to PARAMNONE and neither field is
			// changed.
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}
		if( m_MsgData.ContainsKey("Expire_date")==false ) {
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}

		// These are read as top-level values with ToString, not as lists of entries like the other
		// sections.
		m_Respons.MoveCode			= m_MsgData["Move_code"].ToString();
		m_Respons.ExpireDate		= m_MsgData["Expire_date"].ToString();
	}

	////////////////////////////////////////////////////////

	/// <summary>
	/// 通信接続
	/// </summary>
	public NWUserMoveCreate Connect()
	{
		Post();
		return this;
	}
}
