/*
 * Fetches friend messages from get_friendmessage.php for an account and token, and unpacks their
 * generic parameters. Connect stores the credentials that SetPost sends, then calls Post.
 * GetReturnData turns each Message_info row into a Message_info_record. Depending on the message
 * type, it maps param_0 and param_1 to either a collection item ID or a world and zone.
 */
using UnityEngine;
using System.Collections;

public class NWFriendMessage : NetWorkBase
{
	/// <summary>
	/// GetReturnData compares these numeric values against message_type as strings, so ONEDARI
	/// matches "0".
	/// </summary>
	public enum MessageType
	{
		ONEDARI	= 0,
		NORIKAE	= 1
	}

	[System.Serializable]
	public class Message_info_record
	{
		public string MessageType	{get;set;}
		public string Message	{get;set;}
		public string FriendUserID	{get;set;}
		public string FriendFBAccount	{get;set;}
		public string Name	{get;set;}
		public string Picture	{get;set;}
        public string WorldID   {get;set;}
        public string ZoneID    {get;set;}
		public string ClctitemID	{get;set;}
		public string Deadline	{get;set;}
		public string NewArribals	{get;set;}
	}
	[System.Serializable]
	public class Respons
	{
		public System.Collections.Generic.List<Message_info_record> MessageRecord = new System.Collections.Generic.List<Message_info_record>();
	}
	[SerializeField] private Respons m_Respons = new Respons();

	public Respons GetRespons{ get{ return m_Respons; } }

	private string m_ArgFBAccount;
	private string m_ArgAccessToken;

	public NWFriendMessage()
	{

	}

	public override void SetRequestAPI()
	{
		//通信先URI
		m_RequestAPI = "get_friendmessage.php";
	}

	public override void SetPost()
	{
		//フォームに送信する値をセット
		m_Form.AddField("sel_fb_account", m_ArgFBAccount);
		m_Form.AddField("sel_access_token", m_ArgAccessToken);
	}
	
	public override void GetReturnData()
	{
		base.GetReturnData();

		//メッセージ情報を取得
		if (!m_MsgData.ContainsKey("Message_info"))
		{
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}
        System.Collections.IList messageinfoList = (System.Collections.IList ) m_MsgData["Message_info"];
        foreach (System.Collections.IDictionary messageinfo in messageinfoList)
        {
        	// Whichever fields the message type does not use stay "0".
        	var param_World = "0";
        	var param_Zone = "0";
        	var param_Clct = "0";
            
            // A message_type of "0" puts param_0 into ClctitemID. Any other value, unknown types
            // included, is handled like NORIKAE: param_0 fills WorldID and param_1 fills ZoneID.
            // Example: type "1" with param_0 "3" and param_1 "7" gives WorldID "3", ZoneID "7" and
            // ClctitemID "0".
            if(messageinfo["message_type"].ToString() == ((int)MessageType.ONEDARI).ToString()){
            	param_Clct = messageinfo["param_0"].ToString();
            }else{
            	param_World = messageinfo["param_0"].ToString();            
            	param_Zone = messageinfo["param_1"].ToString();            
            }
			
            // MessageType keeps the raw string, so callers compare it against the number, not the
            // enum name. NewArribals is read from new_arrivals.
            m_Respons.MessageRecord.Add
			(
				new Message_info_record()
				{
                    MessageType = messageinfo["message_type"].ToString(), 
                    Message = messageinfo["message"].ToString(),
                    FriendUserID = messageinfo["user_id"].ToString(),
                    FriendFBAccount = messageinfo["fb_account"].ToString(),
                    Name = messageinfo["name"].ToString(),
                    Picture = messageinfo["picture"].ToString(),
                    WorldID = param_World,
                    ZoneID = param_Zone,
                    ClctitemID = param_Clct,
                    Deadline = messageinfo["deadline"].ToString(),
                    NewArribals = messageinfo["new_arrivals"].ToString(),
				}
			);
		}
	}

	/// <summary>
	/// Stores the credentials before Post so SetPost can send them, then returns this instance.
	/// </summary>
	public NWFriendMessage Connect(string _fbAccount, string _fbToken)
	{
		m_ArgFBAccount = _fbAccount;
		m_ArgAccessToken = _fbToken;

		Post();

		return this;
	}
}
