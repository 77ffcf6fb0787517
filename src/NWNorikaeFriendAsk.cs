/// <summary>
/// Posts an account string, an access token, a world ID and a zone ID to norikae_friend_ask.php.
/// Connect stores all four and calls Post, and SetPost sends them as four form fields. The reply
/// gets only the base handling, with no response object.
/// </summary>
public class NWNorikaeFriendAsk : NetWorkBase
{
    private string m_ArgFBAccount;
    private string m_ArgAccessToken;
    private int m_ArgWorldID;
    private int m_ArgZoneID;

    public override void SetRequestAPI()
    {
        m_RequestAPI = "norikae_friend_ask.php";
    }

    public override void SetPost()
    {
        this.m_Form.AddField("sel_fb_account", m_ArgFBAccount);
        this.m_Form.AddField("sel_access_token", m_ArgAccessToken);
        this.m_Form.AddField("sel_worldid", m_ArgWorldID);
        this.m_Form.AddField("sel_zoneid", m_ArgZoneID);
    }

    public override void GetReturnData()
    {
        base.GetReturnData();
    }

    public NWNorikaeFriendAsk Connect(string _fbAccount, string _fbToken, int _worldID, int _zoneID)
    {
        m_ArgFBAccount = _fbAccount;
        m_ArgAccessToken = _fbToken;
        m_ArgWorldID = _worldID;
        m_ArgZoneID = _zoneID;
        Post();
        return this;
    }
}
