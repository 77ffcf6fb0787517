/*
 * Sends a move code to the server and, after a successful reply, exposes a newly generated GUID
 * string as the response's user ID. Connect stores the code and calls the base Post, which calls
 * SetRequestAPI and SetPost to build the request and later calls GetReturnData.
 */
using UnityEngine;

public class NWUserMoveInput : NetWorkBase
{
	public class Respons
	{
		public string UserID {get; set;}
		public Respons(){}
	}
	
	string						m_ArgUserId;
	string						m_ArgMoveCode;
	
	[SerializeField]
	private Respons				m_Respons = new Respons();	
	public Respons GetRespons
	{
		get{ return m_Respons; }
	}	

	public override void SetRequestAPI()
	{
		m_RequestAPI = "move_code_input.php";
	}
	
	public override void SetPost()
	{
		// A fresh GUID is made on every post, and GetReturnData copies the same value into the
		// response.
		System.Guid tmpGuid = System.Guid.NewGuid();
		m_ArgUserId = tmpGuid.ToString();
		
		m_Form.AddField( "sel_userid",  m_ArgUserId );
		m_Form.AddField( "sel_move_code",  m_ArgMoveCode );
	}
	
	public override void GetReturnData()
	{
		base.GetReturnData();
		
		m_Respons.UserID = m_ArgUserId;
	}
	
	//-----------------------------------------------------
	// Connect!
	//-----------------------------------------------------
	public NWUserMoveInput Connect( string _moveCode )
	{
		m_ArgMoveCode = _moveCode;
		this.Post();
		return this;
	}
	
}
