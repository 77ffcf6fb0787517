/*
 * Builds two event lists from an NWEventList response, regular events in data and special events
 * in spdata, and answers UI queries about them: lookups by ID and level, a remaining-time label,
 * detail URLs and reward state. SetData runs both record lists through the shared _SetData
 * conversion. Every query takes a bool that selects data when true and spdata when false. SetData
 * does not call Init, so Init must have run first or Clear meets a null list. EventEnd also reads
 * a time offset from MenuDataUser through MenuDataManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuDataEvent : MenuDataBase
{
	[System.Serializable]
	public class EventReward
	{
		public NWEventList.RewardType Type;
		public int ID;
		public int Num;
	}

	[System.Serializable]
	public class Event
	{
		public int ID;
		public NWEventList.EventType Type;
		public System.DateTime Start;
		public System.DateTime End;
		public int Level;
		public int StageNum;
		public int TicketNum;
		public int CoinNum;
		public string Url;
		public string BannerURL;
		public bool IsClear;
		public NWEventList.RewardType Reward_Type;
		public int RewardID;
		public int RewardNum;
		public int RewardCount;
		public List<EventReward> Reward;

		public int RewardMax;

		public int CouponCount;
		public int CouponMax;
		public bool IsCouponEvent;
		public string CouponName;
		public string CouponAtrasID;

		public string BoxName;
		public string BoxAtrasID;
		public bool Playable;
		public bool Restration;
	};

	[SerializeField]
	private List<Event>	data;

	[SerializeField]
	private List<Event>	spdata;

	protected override void Init()
	{
		// Both lists are created only when data is null, so spdata is expected to be null exactly
		// when data is.
		if( data == null )
		{
			data	= new List<Event>();
			spdata	= new List<Event>();
		}
	}

	public void SetData( NWEventList nw )
	{
		data.Clear();
		_SetData(nw.GetRespons.EventRecord, ref data);
		
		spdata.Clear();
		_SetData(nw.GetRespons.SpecialEventRecord, ref spdata);
	}
	
	/// <summary>
	/// Records are appended without clearing datalist, so the caller clears it first; the list is
	/// changed in place through the reference.
	/// </summary>
	private void _SetData(List<NWEventList.Event_info_record> Record, ref List<Event> datalist)
	{
		for( int i = 0; i < Record.Count; i++ ){
			Event list = new Event();

			list.Reward = new List<EventReward>();

			list.ID = StringConvert.GetInt( Record[ i ].AreaID, 0 );
			// A record whose AreaID converts to 0 is dropped and never reaches the list.
			if( list.ID == 0 )
			{
				DebugCommon.LogWarning( "MenuDataEvent ID Error. \nUrl : " + list.Url );
				continue;
			}
			
			// A Type of "SPECIAL" is rewritten to "99" in the response record itself, so the int
			// conversion below yields 99; the record stays changed for any later reader.
			if(Record[i].Type.Equals("SPECIAL"))
			{
				Record[i].Type = "99";
			}
			
			list.Type			= (NWEventList.EventType)StringConvert.GetInt( Record[ i ].Type, 0 );
			// Start and End begin as the current time and keep it when the response holds the
			// all-zero date string.
			list.Start			= System.DateTime.Now;
			list.End			= System.DateTime.Now;
			list.Level			= StringConvert.GetInt( Record[ i ].Level, 0 );	// 0 なら全難易度tbl_level_master
			list.StageNum		= StringConvert.GetInt( Record[ i ].StageNum, 0 );
			list.TicketNum		= StringConvert.GetInt( Record[ i ].TicketNum, 0 );
			list.CoinNum		= StringConvert.GetInt( Record[ i ].CoinNum, 0 );
			list.Url			= Record[ i ].DetailURL;
			list.BannerURL		= Record[ i ].BannerURL;
			list.IsClear		= StringConvert.GetInt( Record[ i ].ClearStatus, 0 ).Equals( 1 );
			list.Reward_Type	= (NWEventList.RewardType)StringConvert.GetInt( Record[ i ].RewardType, 0 );
			list.RewardID		= StringConvert.GetInt( Record[ i ].RewardID, 0 );
			list.RewardNum		= StringConvert.GetInt( Record[ i ].RewardNum, 0 );
			list.RewardCount	= StringConvert.GetInt( Record[ i ].RewardCount, 0 );
			list.RewardMax		= StringConvert.GetInt( Record[ i ].RewardMax, 0 );
			list.Playable		= StringConvert.GetInt( Record[ i ].Playable, 0 ).Equals( 1 );
			list.Restration		= StringConvert.GetInt( Record[ i ].Restration, 0 ).Equals( 1 );


			// Reward always gets exactly three entries, one per reward slot, even when a slot's
			// strings are empty; the first entry repeats Reward_Type, RewardID and RewardNum.
			list.Reward.Add( SetRewardData(Record[i].RewardType,  Record[i].RewardID,  Record[i].RewardNum) );
			list.Reward.Add( SetRewardData(Record[i].Reward2Type, Record[i].Reward2ID, Record[i].Reward2Num) );
			list.Reward.Add( SetRewardData(Record[i].Reward3Type, Record[i].Reward3ID, Record[i].Reward3Num) );

			list.CouponCount	= StringConvert.GetInt( Record[ i ].CouponCount, 0 );
			list.CouponMax		= StringConvert.GetInt( Record[ i ].CouponMax, 0 );
			list.IsCouponEvent	= StringConvert.GetInt( Record[ i ].IsRewardExchange, 0 ).Equals( 1 );
			list.CouponName		= Record[i].CouponName;
			list.CouponAtrasID		= Record[i].CouponAtrasID;

			list.BoxName		= Record[i].BoxName;
			list.BoxAtrasID		= Record[i].BoxAtrasID;

			// 開催日取得
			if (!Record[i].Start.Equals("0000-00-00 00:00:00") && !System.DateTime.TryParse( Record[ i ].Start, out list.Start ) )
			{
				// This runs only for a non-placeholder string that fails to parse; TryParse has
				// then set Start to DateTime.MinValue, so it is reset to Now.
				DebugCommon.LogWarning( "list.Start DateTime.Parse Error. " + Record[ i ].Start );
				list.Start = System.DateTime.Now;
			}

			// 終了日取得
			if (!Record[i].End.Equals("0000-00-00 00:00:00") && !System.DateTime.TryParse( Record[ i ].End, out list.End ) )
			{
				// End follows the same rule as Start: the all-zero string keeps Now, and an
				// unparsable value is reset to Now after TryParse cleared it.
				DebugCommon.LogWarning( "list.End DateTime.Parse Error. " + Record[ i ].End );
				list.End = System.DateTime.Now;
			}

			datalist.Add( list );
		}
	}

	private EventReward SetRewardData(string _type, string _id, string _num)
	{
		EventReward data = new EventReward();
		// Each of the three strings is converted on its own, and the type number is cast straight
		// to RewardType.
		data.Type	= (NWEventList.RewardType)StringConvert.GetInt( _type, 0 );
		data.ID		= StringConvert.GetInt( _id, 0 );
		data.Num	= StringConvert.GetInt( _num, 0 );
		return data;
	}
	
	// メニューデータ検索
	public List<Event> GetDataAll( bool type=true )
	{
		List<Event> list;
		if( type ) list = data;
		else list = spdata;
		
		if( list == null )
		{
			// When the selected list is null the method falls back to returning data, which may
			// itself be null.
			DebugCommon.Log( "MenuDataEvent GetDataAll : datalist is null. type:" + type );
			return data;
		}
		
		return list;
	}
	
	// メニューデータ検索
	public Event FindData( int id, bool type=true )
	{
		List<Event> list;
		if( type ) list = data;
		else list = spdata;
		
		if( list == null ) return null;

		foreach( Event dt in list )
		{
			// Returns the first event with this ID whatever its level; FindData_Lv narrows by
			// level when several events share an ID.
			if( dt.ID != id ) continue;
			return dt;
		}
		return null;
	}

	// 複数IDが同じ場合はレベルで判断
	public Event FindData_Lv( int id, int lv, bool type=true )
	{
		List<Event> list;
		if( type ) list = data;
		else list = spdata;
		
		if( list == null ) return null;

		foreach( Event dt in list )
		{
			if( dt.ID != id ) continue;
			// A lv of 0 matches any level, so FindData_Lv(id, 0) returns the same event as
			// FindData(id).
			if( lv != 0 && dt.Level != lv ) continue;
			return dt;
		}
		return null;
	}

	// 終了時間
	public string EventEnd( int id, int lv, bool type=true )
	{
		Event tmp = FindData_Lv( id, lv, type );
		if( tmp == null ) return string.Empty;
		
		// Events typed SPECIAL get no end label.
		if( tmp.Type == NWEventList.EventType.SPECIAL ) return string.Empty;
		
		// The current time is shifted by the offset from MenuDataUser.DiffTime before it is
		// compared with End.
		System.TimeSpan ts = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().DiffTime();
		System.DateTime cursys = System.DateTime.Now.Add( ts );

		if( tmp.End > cursys ){
			// The label uses the largest nonzero unit: 1 day 5 hours left shows 1 day, 3 hours 20
			// minutes shows 3 hours, and 40 seconds shows 0 minutes.
			System.TimeSpan spa = tmp.End - cursys;
			if( spa.Days > 0 ) return "終了まであと[0000ff]" + spa.Days + "[-]日";
			if( spa.Hours > 0 ) return "終了まであと[0000ff]" + spa.Hours + "[-]時間";
			if( spa.Minutes >= 0 ) return "終了まであと[0000ff]" + spa.Minutes + "[-]分";
		}else{
			// Also returned when End equals the adjusted current time exactly.
			return "終了しました";
		}

		return string.Empty;
	}
	
	// 詳細画面URLを取得
	public string DetailURL( int id, int lv, bool type=true )
	{
		Event tmp = FindData_Lv( id, lv, type );
		if( tmp == null ) return string.Empty;
		
		return tmp.Url;
	}
	
	// 報酬を取得しているか(true: まだ取得してない)
	public bool IsReward( int id, int lv, int prev, bool type=true )
	{
		Event tmp = FindData_Lv( id, lv, type );
		if( tmp == null ) return false;
		// True while prev is below RewardCount: with RewardCount 3, prev 2 gives true and prev 3
		// gives false. A missing event gives false.
		if( prev < tmp.RewardCount ) return true;
		return false;
	}
	
	// 報酬がある場合当てはまるイベントが１つでも存在するか
	public bool IsRewardEvent( bool type=true )
	{
		List<Event> list;
		if( type ) list = data;
		else list = spdata;

		if( list == null ) return false;

		foreach( Event dt in list )
		{
			// Only the first slot's type, Reward_Type, is checked; the other two entries in Reward
			// are not.
			if( dt.Reward_Type == NWEventList.RewardType.NONE ) continue;
			
			return true;
		}
		return false;
	}
	
	// 該当IDのイベントが何個存在しているか
	public int IsEventNum( int id, bool type=true )
	{
		List<Event> list;
		if( type ) list = data;
		else list = spdata;
		
		if( list == null ) return 0;
		
		int ret = 0;
		foreach( Event dt in list )
		{
			// Counts events with this ID across all levels; a count above 1 is the case where
			// FindData_Lv needs a level.
			if( dt.ID == id ) ret++;
		}
		return ret;
	}
}
