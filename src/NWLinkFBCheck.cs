/*
 * Asks the server for a link flag, sending no form fields, and keeps the flag as a string in
 * m_Respons. GetReturnData sets PARAMNONE when Check_info is absent; otherwise it reads fb_link
 * from each entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

public class NWLinkFBCheck : NetWorkBase
{
    [Serializable]
    public class Respons
    {
        public string FBLinkFlag { get; set; }
    }

    [UnityEngine.SerializeField]
    private Respons m_Respons = new Respons();
    public string m_MaintenanceFlag;

    public Respons GetRespons { get { return m_Respons; } }

    public override void SetRequestAPI()
    {
        m_RequestAPI = "link_fb_check.php";
    }

    public override void SetPost()
    {
    }

    public override void GetReturnData()
    {
        base.GetReturnData();

        // データチェック
        if (!m_MsgData.ContainsKey("Check_info"))
        {
            m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
            return;
        }

        IList tmppList = (IList)m_MsgData["Check_info"];
        foreach (IDictionary tmppRecord in tmppList)
        {
            // Later entries overwrite earlier ones, so the last entry's fb_link wins. An empty
            // list leaves FBLinkFlag unchanged.
            m_Respons.FBLinkFlag = tmppRecord["fb_link"].ToString();

        }
    }

    public NWLinkFBCheck Connect()
    {
        Post();
        return this;
    }
}
