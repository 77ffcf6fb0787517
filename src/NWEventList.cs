/*
 * Fetches the event list from get_event_list.php and turns the reply into typed records. Connect
 * calls Post with no form fields. GetReturnData then reads three blocks of m_MsgData in a fixed
 * order: regular events, special events, then system time. It appends rows to
 * m_Respons.EventRecord and SpecialEventRecord and sets BaseTime. A missing block sets the
 * PARAMNONE error and stops, so blocks already read stay in m_Respons while later ones are
 * skipped. Callers read the outcome through GetRespons.
 */
using UnityEngine;
using System.Collections;

public class NWEventList : NetWorkBase
{
	/// <summary>
	/// Numeric codes for event kinds. Only SPECIAL is used in this file, and there it is used by
	/// name rather than by its number.
	/// </summary>
	public enum EventType
	{
		NORMAL		= 1,	//開催中イベント 通常版
		LIMITED		= 2,	//開催中イベント 期間限定版
		DAILY		= 3,	//毎日開催イベント
		MONTHLY		= 4,	//月間開催イベント
		MONDAY		= 5,	//週間開催イベント
		TUESDAY		= 6,	//週間開催イベント
		WEDNESDAY	= 7,	//週間開催イベント
		THURSDAY	= 8,	//週間開催イベント
		FRIDAY		= 9,	//週間開催イベント
		SATURDAY	= 10,	//週間開催イベント
		SUNDAY		= 11,	//週間開催イベント
		DAILY_ONCE  = 12,   //１日に１度だけ開催イベント
        ONE_PER_DAY = 13,   //１日に１度ずつ開催イベント
		SPECIAL		= 99	//特別イベント
	}

    /// <summary>
    /// Reward kinds numbered by implicit increment from NONE = 0, so GOLD is 1 and COUPON is 7.
    /// </summary>
    public enum RewardType
    {
        NONE = 0,
        GOLD,
        BALL,
        ITEM,
        TICKET,
        COIN,
        AVATAR,
        COUPON
    }

    /// <summary>
    /// One event row. Every value is kept as the raw string from the reply, so callers must parse
    /// numbers and flags themselves. IsRewardExchange is the only field computed here rather than
    /// copied.
    /// </summary>
    [System.Serializable]
    public class Event_info_record
    {
    	public string Name				{get;set;}
    	public string AreaID			{get;set;}
    	public string Type				{get;set;}
    	public string Start				{get;set;}
    	public string End				{get;set;}
    	public string Level				{get;set;}
		public string StageNum			{get;set;}
		public string TicketNum			{get;set;}
		public string CoinNum			{get;set;}
		public string DetailURL			{get;set;}
		public string BannerURL			{get;set;}
		public string ClearStatus		{get;set;}
		public string RewardType		{get;set;}
		public string RewardID			{get;set;}
		public string RewardNum			{get;set;}
		public string Reward2Type		{get;set;}
		public string Reward2ID			{get;set;}
		public string Reward2Num		{get;set;}
        public string Reward3Type		{get;set;}
        public string Reward3ID			{get;set;}
        public string Reward3Num		{get;set;}
		public string RewardCount		{get;set;}
		public string RewardMax			{get;set;}
		public string Playable			{get;set;}
		public string Restration		{get;set;}
		public string EventID			{get;set;}
        public string CouponCount		{get;set;}
        public string CouponMax         {get;set;}
        public string IsRewardExchange  {get;set;}
        public string CouponName        {get;set;}
        public string CouponAtrasID     {get;set;}
        public string BoxName           {get;set;}
        public string BoxAtrasID        {get;set;}
    }

    /// <summary>
    /// Result holder filled by GetReturnData. Regular and special events go to separate lists, and
    /// BaseTime holds the reply's base_time.
    /// </summary>
    [System.Serializable]
    public class Respons
    {
    	public System.Collections.Generic.List<Event_info_record> EventRecord = new System.Collections.Generic.List<Event_info_record>();
    	public System.Collections.Generic.List<Event_info_record> SpecialEventRecord = new System.Collections.Generic.List<Event_info_record>();
    	public string BaseTime			{get;set;}
    }
    /// <summary>
    /// Created once with the object and only appended to in GetReturnData, so each reply adds rows
    /// to the lists already there.
    /// </summary>
    [SerializeField] private Respons m_Respons = new Respons();

    /// <summary>
    /// Returns the same m_Respons object, not a copy, so changes made by a caller show up in later
    /// reads.
    /// </summary>
    public Respons GetRespons{ get{ return m_Respons; } }

	public NWEventList()
	{

	}

	public override void SetRequestAPI()
	{
		//通信先URI
		m_RequestAPI = "get_event_list.php";
	}

	/// <summary>
	/// No form fields are added, so the request carries no parameters from this class.
	/// </summary>
	public override void SetPost()
	{
		//フォームに送信する値をセット
	}
	
	public override void GetReturnData()
	{
		// The base handling runs first, before m_MsgData is inspected below.
		base.GetReturnData();

		//イベント情報を取得
		if (!m_MsgData.ContainsKey("Event_info"))
		{
			// A reply without Event_info adds no rows, and the special-event and time blocks are
			// not read either.
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}
        // Each list element is cast to IDictionary, and every key read below is expected in each
        // row.
        System.Collections.IList eventinfoList = (System.Collections.IList ) m_MsgData["Event_info"];
        foreach (System.Collections.IDictionary eventinfo in eventinfoList)
        {
            // The default "0" means no coupon exchange. It becomes "1" when event_coupon_max
            // converts to any nonzero int, with 0 passed as the fallback: "5" gives "1", and "0"
            // gives "0".
            var strIsRewardExchange = "0";

            //クーポンが存在する場合はフラグを更新する
            if (StringConvert.GetInt(eventinfo["event_coupon_max"].ToString(), 0) != 0)
            {
                strIsRewardExchange = "1";
            }
            
            // Some fields are mapped from differently named keys: DetailURL from event_detail,
            // Playable from event_executable and EventID from link_event_id. Type keeps the
            // server's event_type text as given.
            m_Respons.EventRecord.Add
			(
				new Event_info_record()
				{
                    Name = eventinfo["event_name"].ToString(), 
                    AreaID = eventinfo["event_area_id"].ToString(),
                    Type = eventinfo["event_type"].ToString(),
                    Start = eventinfo["event_start"].ToString(),
                    End = eventinfo["event_end"].ToString(),
                    Level = eventinfo["level"].ToString(),
                    StageNum = eventinfo["stage_num"].ToString(),
                    TicketNum = eventinfo["ticket_num"].ToString(),
                    CoinNum = eventinfo["coin_num"].ToString(),
                    DetailURL = eventinfo["event_detail"].ToString(),
                    BannerURL = eventinfo["event_banner"].ToString(), 
                    ClearStatus = eventinfo["event_clear_status"].ToString(),
                    RewardType = eventinfo["event_reward_type"].ToString(),   
                    RewardID = eventinfo["event_reward_id"].ToString(),   
                    RewardNum = eventinfo["event_reward_num"].ToString(),
                    Reward2Type = eventinfo["event_reward2_type"].ToString(),
                    Reward2ID = eventinfo["event_reward2_id"].ToString(),   
                    Reward2Num = eventinfo["event_reward2_num"].ToString(),
                    Reward3Type = eventinfo["event_reward3_type"].ToString(),
                    Reward3ID = eventinfo["event_reward3_id"].ToString(),
                    Reward3Num = eventinfo["event_reward3_num"].ToString(),
                    RewardCount = eventinfo["event_reward_count"].ToString(), 
                    RewardMax = eventinfo["event_reward_max"].ToString(),
                    CouponCount = eventinfo["event_coupon_count"].ToString(),
                    CouponMax = eventinfo["event_coupon_max"].ToString(),
                    IsRewardExchange = strIsRewardExchange,
                    CouponName = eventinfo["event_coupon_name"].ToString(),
                    CouponAtrasID = eventinfo["event_coupon_atras_id"].ToString(),
                    BoxName = eventinfo["event_box_name"].ToString(),
                    BoxAtrasID = eventinfo["event_box_atras_id"].ToString(),
                    Playable = eventinfo["event_executable"].ToString(),
                    Restration = eventinfo["event_restration"].ToString(),  
                    EventID = eventinfo["link_event_id"].ToString()
				}
			);
		}

		//特別イベント情報を取得
		if (!m_MsgData.ContainsKey("SpecialEvent_info"))
		{
			// Reaching here without SpecialEvent_info leaves the regular rows already appended in
			// EventRecord while marking the reply PARAMNONE.
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}
        // Special rows are read the same way, and every key below is expected in each row.
        System.Collections.IList specialeventinfoList = (System.Collections.IList ) m_MsgData["SpecialEvent_info"];
        foreach (System.Collections.IDictionary specialeventinfo in specialeventinfoList)
        {
			// The coupon flag follows the same rule as for regular events.
			var strIsRewardExchange = "0";

            //クーポンが存在する場合はフラグを更新する
            if (StringConvert.GetInt(specialeventinfo["event_coupon_max"].ToString(), 0) != 0)
            {
                strIsRewardExchange = "1";
            }
			
            // Same mapping as the regular rows except for Type. Type is set to "SPECIAL", not
            // "99", because Enum.ToString returns the member name.
            m_Respons.SpecialEventRecord.Add
			(
				new Event_info_record()
				{
                    Name = specialeventinfo["event_name"].ToString(), 
                    AreaID = specialeventinfo["event_area_id"].ToString(),
                    Type = EventType.SPECIAL.ToString(),
                    Start = specialeventinfo["event_start"].ToString(),
                    End = specialeventinfo["event_end"].ToString(),
                    Level = specialeventinfo["level"].ToString(),
                    StageNum = specialeventinfo["stage_num"].ToString(),
                    TicketNum = specialeventinfo["ticket_num"].ToString(),
                    CoinNum = specialeventinfo["coin_num"].ToString(),
                    DetailURL = specialeventinfo["event_detail"].ToString(),
                    BannerURL = specialeventinfo["event_banner"].ToString(), 
                    ClearStatus = specialeventinfo["event_clear_status"].ToString(),
                    RewardType = specialeventinfo["event_reward_type"].ToString(),   
                    RewardID = specialeventinfo["event_reward_id"].ToString(),   
                    RewardNum = specialeventinfo["event_reward_num"].ToString(),
                    Reward2Type = specialeventinfo["event_reward2_type"].ToString(),
                    Reward2ID = specialeventinfo["event_reward2_id"].ToString(),   
                    Reward2Num = specialeventinfo["event_reward2_num"].ToString(),
                    Reward3Type = specialeventinfo["event_reward3_type"].ToString(),
                    Reward3ID = specialeventinfo["event_reward3_id"].ToString(),   
                    Reward3Num = specialeventinfo["event_reward3_num"].ToString(),
                    RewardCount = specialeventinfo["event_reward_count"].ToString(), 
                    RewardMax = specialeventinfo["event_reward_max"].ToString(),
                    CouponCount = specialeventinfo["event_coupon_count"].ToString(),
                    CouponMax = specialeventinfo["event_coupon_max"].ToString(),
                    IsRewardExchange = strIsRewardExchange,
                    CouponName = specialeventinfo["event_coupon_name"].ToString(),
                    CouponAtrasID = specialeventinfo["event_coupon_atras_id"].ToString(),
                    BoxName = specialeventinfo["event_box_name"].ToString(),
                    BoxAtrasID = specialeventinfo["event_box_atras_id"].ToString(),
                    Playable = specialeventinfo["event_executable"].ToString(),
                    Restration = specialeventinfo["event_restration"].ToString(),  
                    EventID = specialeventinfo["link_event_id"].ToString()
				}
			);
		}

		//時間情報を取得
		if (!m_MsgData.ContainsKey("System_info"))
		{
			// A missing System_info sets PARAMNONE after both event lists have been filled, so
			// BaseTime keeps its previous value.
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}
        System.Collections.IList systeminfoList = (System.Collections.IList ) m_MsgData["System_info"];
        foreach (System.Collections.IDictionary systeminfo in systeminfoList)
        {
            // Each System_info row overwrites BaseTime, so the last row wins. An empty list leaves
            // BaseTime unchanged.
            m_Respons.BaseTime = systeminfo["base_time"].ToString();
        }
	}

	/// <summary>
	/// Sends the request and returns this instance, so the call can be chained or the object kept
	/// for reading GetRespons.
	/// </summary>
	public NWEventList Connect()
	{
		Post();

		return this;
	}
}
