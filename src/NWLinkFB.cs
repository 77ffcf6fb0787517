/*
 * Sends an account string and an integer link value to the link endpoint. Connect stores both and
 * calls Post, and the reply gets only the base handling, with no response object.
 */
using UnityEngine;

public class NWLinkFB : NetWorkBase
{
    // 引数
    private string m_ArgFBAccount;
    private int m_ArgAbsLink;

    public override void SetRequestAPI()
    {
        m_RequestAPI = "link_fb.php";
    }

    public override void SetPost()
    {
        this.m_Form.AddField("sel_fbaccount", m_ArgFBAccount);
        this.m_Form.AddField("sel_link", m_ArgAbsLink);

    }

    public override void GetReturnData()
    {
        base.GetReturnData();
    }

    public NWLinkFB Connect(string _fbAccount, int _absLink)
    {
        m_ArgFBAccount = _fbAccount;
        m_ArgAbsLink = _absLink;
        Post();
        return this;
    }
}
