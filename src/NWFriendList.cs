/*
 * Requests the friend list from get_friendlist.php using an account and an access token, and
 * builds Friend_info_record rows. Connect stores both values for SetPost, then calls Post.
 * GetReturnData appends each usable row of Friend_list to m_Respons.FriendRecord and copies
 * Friend_allcount into FBFriendAllNum.
 */
using UnityEngine;
using System.Collections;

public class NWFriendList : NetWorkBase
{
	/// <summary>
	/// One friend row, with every value kept as the reply's string. LcTransFlag is read from
	/// trans_flag, and the New fields are read from new_world, new_zone and new_area.
	/// </summary>
	[System.Serializable]
	public class Friend_info_record
	{
		public string UserID	{get;set;}
		public string Name		{get;set;}
		public string Picture	{get;set;}
		public string LcTransFlag	{get;set;}
        public string NewWorld	{get;set;}
        public string NewZone	{get;set;}
        public string NewArea	{get;set;}
	}
	[System.Serializable]
	public class Respons
	{
		public System.Collections.Generic.List<Friend_info_record> FriendRecord = new System.Collections.Generic.List<Friend_info_record>();
		public string FBFriendAllNum{get;set;}
	}
	[SerializeField] private Respons m_Respons = new Respons();

	public Respons GetRespons{ get{ return m_Respons; } }

	private string m_ArgFBAccount;
	private string m_ArgFBToken;

	public NWFriendList()
	{

	}

	public override void SetRequestAPI()
	{
		//通信先URI
		m_RequestAPI = "get_friendlist.php";
	}

	public override void SetPost()
	{
		//フォームに送信する値をセット
		m_Form.AddField("sel_fb_account", m_ArgFBAccount);
		m_Form.AddField("sel_access_token", m_ArgFBToken);
	}
	
	public override void GetReturnData()
	{
		base.GetReturnData();

		//フレンド情報を取得
		if (!m_MsgData.ContainsKey("Friend_list"))
		{
			// Without Friend_list, the method returns before FBFriendAllNum is set.
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}
        System.Collections.IList friendinfoList = (System.Collections.IList ) m_MsgData["Friend_list"];
        foreach (System.Collections.IDictionary friendinfo in friendinfoList)
        {
            // Rows whose user_id is exactly the string "0" are skipped and never reach
            // FriendRecord.
            if (friendinfo["user_id"].ToString() == "0")
            {
                continue;
            }
			
            m_Respons.FriendRecord.Add
			(
				new Friend_info_record()
				{
                    UserID = friendinfo["user_id"].ToString(), 
                    Name = friendinfo["name"].ToString(),
                    Picture = friendinfo["picture"].ToString(),
                    LcTransFlag = friendinfo["trans_flag"].ToString(),
                    NewWorld = friendinfo["new_world"].ToString(),
                    NewZone = friendinfo["new_zone"].ToString(),
                    NewArea = friendinfo["new_area"].ToString()
				}
			);
		}
		
        // Taken from the reply rather than counted, so it need not equal FriendRecord.Count, which
        // excludes the skipped rows.
        m_Respons.FBFriendAllNum = m_MsgData["Friend_allcount"].ToString();
	}

	/// <summary>
	/// Stores the account and token before Post so SetPost can send them, then returns this
	/// instance.
	/// </summary>
	public NWFriendList Connect(string _fbAccount, string _fbToken)
	{
		m_ArgFBAccount = _fbAccount;
		m_ArgFBToken = _fbToken;

		Post();

		return this;
	}
}
