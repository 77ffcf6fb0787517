/*
 * Posts a world ID and a zone ID to norikae_friend.php and stores up to three rewards from the
 * reply. Each reward is split across three parallel arrays, so index i of RewardKind, RewardItem
 * and RewardNum describes the same reward.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class NWNorikaeFriend : NetWorkBase
{

    public enum RewardType
    {
        GOLD = 1,
        BALL = 2,
        ITEM = 3,
        TICKET = 4,
        COIN = 5,
    }

    [Serializable]
    public class Respons
    {
        /// <summary>
        /// Each array has three slots, and any slot the reply does not fill stays null.
        /// </summary>
        public string[] RewardKind = new string[3];
        public string[] RewardItem = new string[3];
        public string[] RewardNum = new string[3];
    }

    private int m_ArgWorldID;
    private int m_ArgZoneID;

    [UnityEngine.SerializeField]
    private Respons m_Respons = new Respons();

    public Respons GetRespons { get { return m_Respons; } }

    public override void SetRequestAPI()
    {
        m_RequestAPI = "norikae_friend.php";
    }

    public override void SetPost()
    {
        this.m_Form.AddField("sel_worldid", m_ArgWorldID);
        this.m_Form.AddField("sel_zoneid", m_ArgZoneID);
    }

    public override void GetReturnData()
    {
        base.GetReturnData();

        if (!m_MsgData.ContainsKey( "Reward_info"))
        {
            m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
            return;
        }
        // count is the shared index into all three arrays: the first entry fills index 0, the
        // second index 1, and so on.
        int count = 0 ;
        IList reward_info = (IList)m_MsgData["Reward_info"];
        foreach (IDictionary record in reward_info)
        {
            m_Respons.RewardKind[count] = record["reward_kind"].ToString();
            m_Respons.RewardItem[count] = record["reward_item"].ToString();
            m_Respons.RewardNum[count] = record["reward_num"].ToString();
            count++;
        }
    }

    public NWNorikaeFriend Connect(int _worldID, int _zoneID)
    {
        m_ArgWorldID = _worldID;
        m_ArgZoneID = _zoneID;
        Post();
        return this;
    }
}
