/*
 * Fetches login bonus data and parses three parts of the reply into m_Respons: the award list, the
 * award result, and the bonus list with its today, next and weekly item sets. Connect calls Post
 * with no form fields. GetReturnData needs all three keys and sets PARAMNONE before parsing if any
 * one is missing. Records are appended to lists that are not cleared here, so repeated replies on
 * one instance accumulate.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class NWLoginBonus : NetWorkBase
{
    /// <summary>
    /// Values run from 1 to 6, with no member for 0. The reply's kind fields are kept as strings,
    /// so nothing in this class converts them to this enum.
    /// </summary>
    public enum AwardType
    {
        GOLD = 1, 
        BALL = 2, 
        ITEM = 3, 
        TICKET = 4, 
        COIN = 5, 
        AVATAR = 6, 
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
    public class Bonus_item_list_record
    {
        public string BonusKind { get; set; }
        public string BonusItemID { get; set; }
        public string BonusNum { get; set; }
    }

    [Serializable]
    public class Bonus_schedule_list_record
    {
        public string Day { get; set; }

        /// <summary>
        /// GetReturnData assigns a freshly built list here, replacing this initial empty list.
        /// </summary>
        public List<Bonus_item_list_record> Items = new List<Bonus_item_list_record>();
    }

    [Serializable]
    public class Bonus_list_record
    {
        public string BonusNo { get; set; }
        public string BonusName { get; set; }
        public string BonusComment { get; set; }
        public string LoginCount { get; set; }
        public List<Bonus_item_list_record> TodayBonusRecord = new List<Bonus_item_list_record>();
        public List<Bonus_item_list_record> NextBonusRecord = new List<Bonus_item_list_record>();
        /// <summary>
        /// Each entry is one day from weekly_list, holding that day's own item list.
        /// </summary>
        public List<Bonus_schedule_list_record> WeeklyBonusRecord = new List<Bonus_schedule_list_record>();

    }

    [Serializable]
    public class Respons
    {
        /// <summary>
        /// These fields hold a single award result, copied from the Award_result entries; when
        /// there are several, the last one is kept.
        /// </summary>
        public string ResultNo;
        public string ResultKind;
        public string ResultItemID;
        public string ResultNum;

        public List<Award_list_record> AwardRecord = new List<Award_list_record>();
        public List<Bonus_list_record> BonusRecord = new List<Bonus_list_record>();
    }

    [UnityEngine.SerializeField]
    private Respons m_Respons = new Respons();

    public Respons GetRespons { get { return m_Respons; } }

    public override void SetRequestAPI()
    {
        m_RequestAPI = "login_bonus.php";
    }

    public override void SetPost()
    {
    }

    public override void GetReturnData()
    {
        base.GetReturnData();

        // The three keys are checked together, so a reply with Award_list and Bonus_list but no
        // Award_result stops before anything is added.
        if (!m_MsgData.ContainsKey("Award_list") ||
            !m_MsgData.ContainsKey("Award_result") ||
            !m_MsgData.ContainsKey("Bonus_list"))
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

            m_Respons.AwardRecord.Add(record);
        }

        IList award_result = (IList)m_MsgData["Award_result"];
        // Each entry overwrites the Result fields, so the last entry stays. An empty list leaves
        // the fields as they were, which is null on a new instance.
        foreach (IDictionary result_record in award_result)
        {
            m_Respons.ResultNo = result_record["result_no"].ToString();
            m_Respons.ResultKind = result_record["result_kind"].ToString();
            m_Respons.ResultItemID = result_record["result_i_id"].ToString();
            m_Respons.ResultNum = result_record["result_num"].ToString();
        }

        IList bonus_list = (IList)m_MsgData["Bonus_list"];
        // Each bonus entry must hold today_list, next_list and weekly_list as lists. All three
        // item lists are built first and then attached to one Bonus_list_record.
        foreach (IDictionary bonus_record in bonus_list)
        {
            //Today
            IList today_items = (IList)bonus_record["today_list"];
            List<Bonus_item_list_record> todaybonus_record = new List<Bonus_item_list_record>();
            // The today, next and weekly items share one key mapping: bonus_kind, bonus_i_id and
            // bonus_num become BonusKind, BonusItemID and BonusNum.
            foreach (IDictionary item_record in today_items)
            {
                Bonus_item_list_record itemrecord = new Bonus_item_list_record();
                itemrecord.BonusKind = item_record["bonus_kind"].ToString();
                itemrecord.BonusItemID = item_record["bonus_i_id"].ToString();
                itemrecord.BonusNum = item_record["bonus_num"].ToString();

                todaybonus_record.Add(itemrecord);
            }

            //Next
            IList next_items = (IList)bonus_record["next_list"];
            List<Bonus_item_list_record> nextbonus_record = new List<Bonus_item_list_record>();
            foreach (IDictionary item_record in next_items)
            {
                Bonus_item_list_record itemrecord = new Bonus_item_list_record();
                itemrecord.BonusKind = item_record["bonus_kind"].ToString();
                itemrecord.BonusItemID = item_record["bonus_i_id"].ToString();
                itemrecord.BonusNum = item_record["bonus_num"].ToString();

                nextbonus_record.Add(itemrecord);
            }

            //Weekly
            IList week_schedule = (IList)bonus_record["weekly_list"];
            List<Bonus_schedule_list_record> weeklybonus_record = new List<Bonus_schedule_list_record>();
            // This parse goes two levels deep. Each weekly_list entry has a day and its own items
            // list, and yields one schedule record, in the reply's order.
            foreach (IDictionary schedule_record in week_schedule)
            {
                IList week_items = (IList)schedule_record["items"];
                List<Bonus_item_list_record> items_record = new List<Bonus_item_list_record>();
                foreach (IDictionary item_record in week_items)
                {
                    Bonus_item_list_record itemrecord = new Bonus_item_list_record();
                    itemrecord.BonusKind = item_record["bonus_kind"].ToString();
                    itemrecord.BonusItemID = item_record["bonus_i_id"].ToString();
                    itemrecord.BonusNum = item_record["bonus_num"].ToString();

                    items_record.Add(itemrecord);
                }

                Bonus_schedule_list_record scheduleRecord = new Bonus_schedule_list_record();
                scheduleRecord.Day = schedule_record["day"].ToString();

                scheduleRecord.Items = items_record;

                weeklybonus_record.Add(scheduleRecord);
            }


            Bonus_list_record record = new Bonus_list_record();
            record.BonusNo = bonus_record["bonus_no"].ToString();
            record.BonusName = bonus_record["title"].ToString();
            record.BonusComment = bonus_record["message"].ToString();
            // LoginCount takes the reply's login_date value as text. BonusName and BonusComment
            // come from title and message.
            record.LoginCount = bonus_record["login_date"].ToString();
            record.TodayBonusRecord = todaybonus_record;
            record.NextBonusRecord = nextbonus_record;
            record.WeeklyBonusRecord = weeklybonus_record;


            // The record is added only after all three nested lists have parsed, so an exception
            // inside them leaves this bonus entry out of BonusRecord.
            m_Respons.BonusRecord.Add(record);
        }
    }

    public NWLoginBonus Connect()
    {
        Post();
        return this;
    }
}
