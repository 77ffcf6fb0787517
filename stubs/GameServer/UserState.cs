// Stand-in for the game's server: what it keeps of each user, in memory.
using System;
using System.Collections.Generic;

namespace GameServer
{
	/// <summary>
	/// One user's state as the APIs change it. Item, ball, collection, avatar and area numbers are
	/// the numbers of the table ids (I_07 is item 7, SB_02 ball 2, CI_003 collection item 3,
	/// AVT_004 avatar part 4, area_0001 area 1).
	/// </summary>
	public class UserState
	{
		public const int	TICKET_MAX			= 5;
		public const int	TICKET_RECOVERY_SEC	= 600;
		public const int	TAMA_NUM			= 9;
		public const int	ITEM_NUM_MAX		= 99;
		public const int	GOLD_MAX			= 9999999;
		public const int	AD_RECOVERY_MAX		= 5;
		public const int	AD_RETRY_MAX		= 3;

		public class ItemState
		{
			public int m_Num;
			public int m_Level;
		}

		public class AreaState
		{
			public int[]	m_StageScore	= new int[ 5 ];
			public bool[]	m_StageStar		= new bool[ 5 ];
			public int		m_StageNum;		// stages cleared in the best run
			public bool		m_Clear;
			public bool		m_RewardAccept;
			public int		m_RewardCount;	// an event area's clears that gave the event's reward
			public DateTime	m_ClearTime;
		}

		/// <summary>
		/// A thing the client placed on the stage at game_start, found again by its hash in
		/// game_result's picked_itemid[].
		/// </summary>
		public class PutItem
		{
			public int m_ItemType;		// NWGameStart.ItemType: 1 gold, 2 ball, 3 collection, 4 item
			public int m_ItemParam;
			public int m_CapsuleType;	// 0 none, 1 gold, 2 silver
		}

		public class Message
		{
			public int		m_No;
			public int		m_PresentType;	// NWMessageList.PresentType
			public int		m_ItemID;
			public int		m_Num;
			public string	m_Text;
			public DateTime	m_Deadline;
			public bool		m_New = true;
		}

		public string		m_UserId;
		public string		m_Nickname = string.Empty;
		public string		m_FbAccount = string.Empty;
		public bool			m_MovedOut;
		public DateTime		m_MovedIn = DateTime.MinValue;

		public int			m_Gold = 1000;
		public int			m_JewelCharge;
		public int			m_JewelFree = 10;
		public int			m_LifeCoin;
		public int			m_Ticket = TICKET_MAX;
		public DateTime		m_TicketBase;		// when the next recovery started counting
		public int			m_SsexLevel = 1;

		public Dictionary<int, ItemState>	m_Items = new Dictionary<int, ItemState>();
		public int[]						m_Tama = new int[ TAMA_NUM + 1 ];	// index = ball number
		public Dictionary<int, int>			m_Clct = new Dictionary<int, int>();
		public HashSet<int>					m_ClctSeriesGot = new HashSet<int>();

		public Dictionary<int, AreaState>	m_Areas = new Dictionary<int, AreaState>();
		public int			m_AreaActive = 1;	// newest area open to play
		public HashSet<int>	m_ZoneOpen = new HashSet<int>{ 1 };
		public Dictionary<int, HashSet<string>>	m_NorikaeAgree = new Dictionary<int, HashSet<string>>();	// zone -> facebook accounts that agreed
		public Dictionary<int, HashSet<string>>	m_NorikaeDeclined = new Dictionary<int, HashSet<string>>();	// zone -> facebook accounts that declined
		public HashSet<int>	m_NorikaeAskedToday = new HashSet<int>();
		public int			m_GotoArea;			// the area and stage the server holds as started
		public int			m_GotoStage;
		public bool			m_GotoStageClear;	// the started stage was cleared
		public int			m_PlayLevel;
		public int			m_BeforeArea;
		public int			m_BeforeStage;
		public int			m_BeforeLevel;
		public Dictionary<uint, PutItem>	m_PutItems = new Dictionary<uint, PutItem>();
		public int			m_CapsuleNum;		// capsules picked up and not yet opened
		public int[]		m_RunScore = new int[ 5 ];	// this run of the area, by stage
		public bool[]		m_RunStar = new bool[ 5 ];
		public uint			m_HashContinue;		// the last continue, item use and item buy of the stage
		public uint			m_HashItemUse;
		public uint			m_HashItemBuy;
		public Dictionary<string, Dictionary<string, object>>	m_DoneReply = new Dictionary<string, Dictionary<string, object>>();	// by request_hash

		public int			m_TotalScore;
		public int			m_TotalPeoples;
		public int			m_TotalSteps;

		public int			m_AvatarHead = 1;
		public int			m_AvatarTop = 2;
		public int			m_AvatarBottom = 3;
		public HashSet<int>	m_AvatarOwned = new HashSet<int>{ 1, 2, 3 };

		public List<Message>	m_Messages = new List<Message>();
		public int				m_NextMessageNo = 1;

		public DateTime		m_Day = DateTime.MinValue;
		public int			m_TotalLogin;
		public int			m_ContinuousLogin;
		public bool			m_LoginBonusGot;
		public bool			m_DailyReset;
		public int			m_AdRecovery;
		public int			m_AdRetry;
		public int			m_OnedariItem;		// the collection item asked of friends today (0 none)
		public HashSet<string>	m_OnedariAnswered = new HashSet<string>();	// the friends who answered that ask
		public int			m_ClctPresentSent;
		public HashSet<string>	m_LifeCoinSentTo = new HashSet<string>();

		public HashSet<int>		m_ChallengeAccepted = new HashSet<int>();
		public HashSet<int>		m_DailyAccepted = new HashSet<int>();
		public HashSet<int>		m_CampaignGot = new HashSet<int>();
		public HashSet<string>	m_CampaignCodeUsed = new HashSet<string>();
		public HashSet<int>		m_NoticeGot = new HashSet<int>();		// the notices sent (and their presents given)
		public int[]			m_Share = new int[ 5 ];	// KPI: ad icon, ad banner, share fb, tw, line

		public UserState( string _userId )
		{
			m_UserId = _userId;
			m_TicketBase = DateTime.Now;
			for( int i = 1; i <= TAMA_NUM; i++ ) m_Tama[ i ] = 3;
		}

		public int Jewel
		{
			get { return m_JewelCharge + m_JewelFree; }
		}

		/// <summary>
		/// Takes jewels, the free ones first; false (and nothing taken) when there are too few.
		/// </summary>
		public bool SpendJewel( int _num )
		{
			if( _num < 0 || Jewel < _num ) return false;
			int free = Math.Min( m_JewelFree, _num );
			m_JewelFree -= free;
			m_JewelCharge -= _num - free;
			return true;
		}

		public ItemState Item( int _id )
		{
			ItemState item;
			if( m_Items.TryGetValue( _id, out item ) == false ){
				item = new ItemState();
				m_Items.Add( _id, item );
			}
			return item;
		}

		public AreaState Area( int _id )
		{
			AreaState area;
			if( m_Areas.TryGetValue( _id, out area ) == false ){
				area = new AreaState();
				m_Areas.Add( _id, area );
			}
			return area;
		}

		public void AddClct( int _id, int _num )
		{
			int num;
			m_Clct.TryGetValue( _id, out num );
			m_Clct[ _id ] = num + _num;
		}

		public void AddGold( int _num )
		{
			m_Gold = Math.Min( GOLD_MAX, m_Gold + _num );
		}

		/// <summary>
		/// Tickets come back one each TICKET_RECOVERY_SEC up to the maximum.
		/// </summary>
		public void RecoverTicket( DateTime _now )
		{
			if( m_Ticket >= TICKET_MAX ){
				m_TicketBase = _now;
				return;
			}
			int steps = (int)( ( _now - m_TicketBase ).TotalSeconds / TICKET_RECOVERY_SEC );
			if( steps <= 0 ) return;
			m_Ticket = Math.Min( TICKET_MAX, m_Ticket + steps );
			m_TicketBase = m_TicketBase.AddSeconds( steps * TICKET_RECOVERY_SEC );
			if( m_Ticket >= TICKET_MAX ) m_TicketBase = _now;
		}

		/// <summary>
		/// When the next ticket comes back, or null when the tickets are full.
		/// </summary>
		public DateTime? NextRecovery()
		{
			if( m_Ticket >= TICKET_MAX ) return null;
			return m_TicketBase.AddSeconds( TICKET_RECOVERY_SEC );
		}

		/// <summary>
		/// Starts a new day on the first call of the day: the login counts go on, the daily
		/// allowances come back.
		/// </summary>
		public void NewDay( DateTime _now )
		{
			RecoverTicket( _now );
			if( _now.Date == m_Day ) return;
			m_ContinuousLogin = ( m_Day == _now.Date.AddDays( -1 ) ) ? m_ContinuousLogin + 1 : 1;
			m_TotalLogin++;
			m_Day = _now.Date;
			m_LoginBonusGot = false;
			m_DailyReset = true;
			m_AdRecovery = 0;
			m_AdRetry = 0;
			m_OnedariItem = 0;
			m_OnedariAnswered.Clear();
			m_ClctPresentSent = 0;
			m_LifeCoinSentTo.Clear();
			m_NorikaeAskedToday.Clear();
			m_DailyAccepted.Clear();
		}

		public Message AddMessage( int _type, int _itemId, int _num, string _text )
		{
			Message msg = new Message();
			msg.m_No = m_NextMessageNo++;
			msg.m_PresentType = _type;
			msg.m_ItemID = _itemId;
			msg.m_Num = _num;
			msg.m_Text = _text;
			msg.m_Deadline = DateTime.Now.AddDays( 30 );
			m_Messages.Add( msg );
			return msg;
		}
	}
}
