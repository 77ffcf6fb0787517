/*
 * Posts an account string and an access token to get_norikae_ask.php and collects the reply's
 * Ask_info entries as records. Connect stores both arguments and calls Post. GetReturnData sets
 * PARAMNONE when Ask_info is absent; otherwise it appends one record per entry.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class NWNorikaeAsk : NetWorkBase
{
    [Serializable]
    public class Ask_info_record
    {
        /// <summary>
        /// Set from the reply's user_id; the next field comes from fb_account.
        /// </summary>
        public string FriendUserID { get; set; }
        public string FriendFBID { get; set; }
        public string Name { get; set; }
        public string Picture { get; set; }
        /// <summary>
        /// WorldID and AreaID are kept as strings, taken from world_id and area_id.
        /// </summary>
        public string WorldID { get; set; }
        public string AreaID { get; set; }
    }

    [Serializable]
    public class Respons
    {
        public List<Ask_info_record> AskRecord = new List<Ask_info_record>();
    }

    private string m_ArgFBAccount;
    private string m_ArgAccessToken;

    [UnityEngine.SerializeField]
    private Respons m_Respons = new Respons();

    public Respons GetRespons { get { return m_Respons; } }

    public override void SetRequestAPI()
    {
        m_RequestAPI = "get_norikae_ask.php";
    }

    public override void SetPost()
    {
        this.m_Form.AddField("sel_fb_account", m_ArgFBAccount);
        this.m_Form.AddField("sel_access_token", m_ArgAccessToken);
    }

    public override void GetReturnData()
    {
        base.GetReturnData();

        if (!m_MsgData.ContainsKey( "Ask_info"))
        {
            m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
            return;
        }

        IList ask_info = (IList)m_MsgData["Ask_info"];
        foreach (IDictionary record in ask_info)
        {
            Ask_info_record askRecord = new Ask_info_record();
            askRecord.FriendUserID = record["user_id"].ToString();
            askRecord.FriendFBID = record["fb_account"].ToString();
            askRecord.Name = record["name"].ToString();
            askRecord.Picture = record["picture"].ToString();
            askRecord.WorldID = record["world_id"].ToString();
            askRecord.AreaID = record["area_id"].ToString();
            // Entries are appended in reply order to a list that is not cleared here, so repeated
            // replies on one instance accumulate.
            m_Respons.AskRecord.Add(askRecord);
        }

    }

    public NWNorikaeAsk Connect(string _fbAccount ,string _fbToken )
    {
        m_ArgFBAccount = _fbAccount;
        m_ArgAccessToken = _fbToken;
        Post();
        return this;
    }
}
