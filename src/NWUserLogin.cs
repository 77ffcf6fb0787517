/*
 * Posts an integer user id as sel_userid to create_user.php, the same endpoint that the
 * user-creation request uses. Only the base class handles the reply.
 */
using UnityEngine;

public class NWUserLogin : NetWorkBase
{

	private int m_ArgUserId;
	public int m_UserId = 0;

	////////////////////////////////////////////////////////

	public override void SetRequestAPI()
	{
		m_RequestAPI = "create_user.php";
	}

	public override void SetPost()
	{
		// Sends the id stored by Connect.
		m_Form.AddField("sel_userid", m_ArgUserId);
	}

	public override void GetReturnData()
	{
		base.GetReturnData();

	}

	////////////////////////////////////////////////////////

	/// <summary>
	/// 通信接続
	/// </summary>
	public NWUserLogin Connect(int _userId)
	{
		// Stored before Post, because SetPost reads it.
		m_ArgUserId = _userId;

		Post();
		return this;
	}
}
