/*
 * Posts a batch of world ID, zone ID and account triples to norikae_friend_agree.php as three
 * array-style form fields. Connect stores the caller's list by reference and calls Post. The reply
 * gets only the base handling.
 */
using System.Collections.Generic;

public class NWNorikaeFriendAgree : NetWorkBase
{

    public class NorikaeFriendAgreeRecord
    {
        public int ArgWorldID;
        public int ArgZoneID;
        public string ArgFBAccount;
    }

    private const int NUM = 20;   

    private List<NorikaeFriendAgreeRecord> m_NorikaeFriendAgreeRecordList;

    public override void SetRequestAPI()
    {
        m_RequestAPI = "norikae_friend_agree.php";
    }

    public override void SetPost()
    {

        // An empty list still sends one placeholder triple of 0, 0 and "0". A null list fails here
        // on Count.
        if (m_NorikaeFriendAgreeRecordList.Count == 0)
        {
            this.m_Form.AddField("sel_worldid[]", 0);
            this.m_Form.AddField("sel_zoneid[]", 0);
            this.m_Form.AddField("sel_friendfb[]", "0");
        }
        else
        {
            // Fields are grouped by name, one loop each, and the i-th value of every field comes
            // from the i-th record. With records A and B, the form holds worldid A then B, then
            // zoneid A then B, then friendfb A then B.
            foreach( NorikaeFriendAgreeRecord _record in m_NorikaeFriendAgreeRecordList)
            {
                this.m_Form.AddField("sel_worldid[]",_record.ArgWorldID);
            }
            foreach (NorikaeFriendAgreeRecord _record in m_NorikaeFriendAgreeRecordList)
            {
                this.m_Form.AddField("sel_zoneid[]",_record.ArgZoneID);
            }
            foreach (NorikaeFriendAgreeRecord _record in m_NorikaeFriendAgreeRecordList)
            {
                this.m_Form.AddField("sel_friendfb[]",_record.ArgFBAccount);
            }
        }
    }

    public override void GetReturnData()
    {
        base.GetReturnData();
    }

    public NWNorikaeFriendAgree Connect(List<NorikaeFriendAgreeRecord> list)
    {
        m_NorikaeFriendAgreeRecordList = list;
        Post();
        return this;
    }
}
