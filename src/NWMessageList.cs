/*
 * Fetches the message list, sending no form fields, and turns each Message_info entry into a
 * record of strings. GetReturnData sets PARAMNONE if Message_info is absent. Otherwise it appends
 * one record per entry, in reply order, to a list that is not cleared here.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class NWMessageList : NetWorkBase
{
    /// <summary>
    /// Values run from 0 to 7, with 0 named ADMIN. The record's PresentType stays a string and is
    /// not converted here.
    /// </summary>
    public enum PresentType
    {
        ADMIN = 0, 
        GOLD = 1, 
        BALL = 2, 
        ITEM = 3, 
        TICKET = 4, 
        COIN = 5, 
        COLLECTION = 6, 
        AVATAR = 7, 
    }

    [Serializable]
    public class Message_info_record
    {
        public string MessageNo { get; set; }
        public string PresentType { get; set; }
        public string PresentItemID { get; set; }
        public string PresentNum { get; set; }
        public string Message { get; set; }
        public string Deadline { get; set; }
        /// <summary>
        /// Filled from the reply's new_arrivals key.
        /// </summary>
        public string NewArribals { get; set; }
    }

    [Serializable]
    public class Respons
    {
        public List<Message_info_record> MessageListRecord = new List<Message_info_record>();
    }

    [UnityEngine.SerializeField]
    private Respons m_Respons = new Respons();

    public Respons GetRespons { get { return m_Respons; } }

    public override void SetRequestAPI()
    {
        m_RequestAPI = "get_message.php";
    }

    public override void SetPost()
    {
    }

    public override void GetReturnData()
    {
        base.GetReturnData();

        if (!m_MsgData.ContainsKey("Message_info"))
        {
            m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
            return;
        }

        IList message_info = (IList)m_MsgData["Message_info"];
        foreach (IDictionary record in message_info)
        {
            Message_info_record messageRecord = new Message_info_record();
            // Each entry must carry all seven keys read below. The values are copied as text with
            // no parsing or range check.
            messageRecord.MessageNo = record["message_no"].ToString();
            messageRecord.PresentType = record["present_type"].ToString();
            messageRecord.PresentItemID = record["present_item_id"].ToString();
            messageRecord.PresentNum = record["present_num"].ToString();
            messageRecord.Message = record["message"].ToString();
            messageRecord.Deadline = record["deadline"].ToString();
            messageRecord.NewArribals = record["new_arrivals"].ToString();
            m_Respons.MessageListRecord.Add(messageRecord);
        }
    }

    public NWMessageList Connect()
    {
        Post();
        return this;
    }
}
