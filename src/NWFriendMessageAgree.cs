/*
 * Sends an answer to a friend message to friendmessage_agree.php. Each Connect overload packs its
 * record into the same five generic fields and calls Post. The fields are the message type, two
 * params, the friend's account and a 0/1 agree flag. SetPost sends all of them as text, and
 * GetReturnData only runs the base handling.
 */
using UnityEngine;

public class NWFriendMessageAgree : NetWorkBase
{
	/// <summary>
	/// Same values as NWFriendMessage.MessageType; the chosen value is sent as sel_message_type.
	/// </summary>
	public enum MessageType
	{
		ONEDARI	= 0,
		NORIKAE	= 1
	}
	
	private string m_ArgFBAccount;
	private string m_ArgAccessToken;
	private int m_ArgMessageType;
	private int m_ArgParam0;
	private int m_ArgParam1;
	private string m_ArgFriendFBAccount;
	private int m_ArgAgree;

	public NWFriendMessageAgree()
	{

	}

	public override void SetRequestAPI()
	{
		//通信先URI
		m_RequestAPI = "friendmessage_agree.php";
	}

	public override void SetPost()
	{
		//フォームに送信する値をセット
		m_Form.AddField("sel_fb_account", m_ArgFBAccount);
		m_Form.AddField("sel_access_token", m_ArgAccessToken);
		m_Form.AddField("sel_message_type", m_ArgMessageType.ToString());
		m_Form.AddField("sel_param0", m_ArgParam0.ToString());
		m_Form.AddField("sel_param1", m_ArgParam1.ToString());
		m_Form.AddField("sel_friendfb", m_ArgFriendFBAccount);
		m_Form.AddField("sel_agree", m_ArgAgree.ToString());
	}
	
	public override void GetReturnData()
	{
		base.GetReturnData();
	}

	/// <summary>
	/// NORIKAE answer: param0 carries the world ID, param1 carries the zone ID, and ArgAgree
	/// becomes 1 or 0. A null record throws NullReferenceException.
	/// </summary>
	public NWFriendMessageAgree Connect(string _fbAccount, string _fbToken, NorikaeFriendAgreeRecord _norikae)
	{
		m_ArgFBAccount = _fbAccount;
		m_ArgAccessToken = _fbToken;
		m_ArgMessageType = (int)MessageType.NORIKAE;
		m_ArgParam0 = _norikae.ArgWorldID;
		m_ArgParam1 = _norikae.ArgZoneID;
		m_ArgFriendFBAccount = _norikae.ArgFBAccount;
		m_ArgAgree = _norikae.ArgAgree ? 1 : 0;

		Post();

		return this;
	}
	/// <summary>
	/// ONEDARI answer: param0 carries the collection item ID and param1 is fixed at 0.
	/// ArgExecutePresent becomes the agree flag.
	/// </summary>
	public NWFriendMessageAgree Connect(string _fbAccount, string _fbToken, OnedariAgreeRecord _onedari)
	{
		m_ArgFBAccount = _fbAccount;
		m_ArgAccessToken = _fbToken;
		m_ArgMessageType = (int)MessageType.ONEDARI;
		m_ArgParam0 = _onedari.ArgClctitemID;
		m_ArgParam1 = 0;
		m_ArgFriendFBAccount = _onedari.ArgFBAccount;
		m_ArgAgree = _onedari.ArgExecutePresent ? 1 : 0;

		Post();

		return this;
	}

	public class NorikaeFriendAgreeRecord
	{
		public int ArgWorldID;
		public int ArgZoneID;
		public string ArgFBAccount;
		public bool ArgAgree;
	}
	public class OnedariAgreeRecord
	{
		public int ArgClctitemID;
		public string ArgFBAccount;
		public bool ArgExecutePresent;
	}
}
