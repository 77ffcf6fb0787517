/*
 * Registers a new user with create_user.php. SetPost makes a fresh GUID string and sends it as
 * sel_userid. GetReturnData then reports that same string as the user id in m_Respons.
 */
using UnityEngine;

public class NWUserCreate : NetWorkBase
{
	// 参照したい得点 //////////////////////////////////////
	[System.Serializable]
	public class Respons
	{
		public string UserID {get; set;}
	}

	////////////////////////////////////////////////////////

	private string m_ArgUserId;

	// APIアクセス結果を返すhandler
	[SerializeField]
	Respons m_Respons = new Respons();

	////////////////////////////////////////////////////////

	public NWUserCreate.Respons GetRespons {
		get { return m_Respons;}
	}

	////////////////////////////////////////////////////////

	public override void SetRequestAPI()
	{
		m_RequestAPI = "create_user.php";
	}

	public override void SetPost()
	{
		// A new GUID is made each time SetPost runs, so the id comes from the client, not from the
		// server.
		System.Guid newGuid = System.Guid.NewGuid();
		m_ArgUserId = newGuid.ToString();
		m_Form.AddField("sel_userid", m_ArgUserId);
	}

	public override void GetReturnData()
	{
		base.GetReturnData();

		// UserID is the value that was sent, not a value read from the reply.
		m_Respons.UserID = m_ArgUserId;
	}

	////////////////////////////////////////////////////////

	/// <summary>
	/// 通信接続
	/// </summary>
	public NWUserCreate Connect()
	{
		Post();
		return this;
	}
}
