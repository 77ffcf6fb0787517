/*
 * Fetches the login roulette's award list and its single award result into m_Respons. Connect
 * posts no form fields. GetReturnData needs both Award_list and Award_result, and sets PARAMNONE
 * and returns before parsing if either is missing. It then appends each award entry and copies the
 * result fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class NWLoginRoulette : NetWorkBase
{
    /// <summary>
    /// Values run from 1 to 5. The kind fields stay strings and are not converted to this enum
    /// here.
    /// </summary>
    public enum AwardType
    {
        GOLD = 1, 
        BALL = 2, 
        ITEM = 3, 
        TICKET = 4, 
        COIN = 5, 
    }

    [Serializable]
    public class Award_list_record
    {
        public string AwardNo { get; set; }
        public string AwardKind { get; set; }
        public string AwardItemID { get; set; }
        public string AwardNum { get; set; }
    }

    [Serializable]
    public class Respons
    {
        public string ResultNo;
        public string ResultKind;
        public string ResultItemID;
        public string ResultNum;

        public List<Award_list_record> AwardRecord = new List<Award_list_record>();
    }

    [UnityEngine.SerializeField]
    private Respons m_Respons = new Respons();

    public Respons GetRespons { get { return m_Respons; } }

    public override void SetRequestAPI()
    {
        m_RequestAPI = "login_roulette.php";
    }

    public override void SetPost()
    {
    }

    public override void GetReturnData()
    {
        base.GetReturnData();

        if (!m_MsgData.ContainsKey("Award_list") || 
            !m_MsgData.ContainsKey("Award_result"))
        {
            m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
            return;
        }

        IList award_list = (IList)m_MsgData["Award_list"];
        foreach (IDictionary award_record in award_list)
        {
            Award_list_record record = new Award_list_record();
            record.AwardNo = award_record["award_no"].ToString();
            record.AwardKind = award_record["award_kind"].ToString();
            record.AwardItemID = award_record["award_i_id"].ToString();
            record.AwardNum = award_record["award_num"].ToString();

            // Entries are appended without clearing, so a second reply on the same instance
            // doubles up the list.
            m_Respons.AwardRecord.Add(record);
        }

        IList award_result = (IList)m_MsgData["Award_result"];
        // Each entry overwrites the Result fields, so the last one remains. An empty Award_result
        // keeps the earlier values, which are null on a new instance.
        foreach( IDictionary result_record in award_result)
        {
            m_Respons.ResultNo = result_record["result_no"].ToString();
            m_Respons.ResultKind = result_record["result_kind"].ToString();
            m_Respons.ResultItemID = result_record["result_i_id"].ToString();
            m_Respons.ResultNum = result_record["result_num"].ToString();
        }
    }

    public NWLoginRoulette Connect()
    {
        Post();
        return this;
    }



}
