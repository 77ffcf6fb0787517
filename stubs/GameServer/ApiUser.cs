// Stand-in for the game's server: the APIs of the account, the home data, tickets, bonuses,
// messages, challenges and campaigns.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace GameServer
{
	public partial class Server
	{
		// NWMessageList.PresentType
		private const int PRESENT_GOLD			= 1;
		private const int PRESENT_BALL			= 2;
		private const int PRESENT_ITEM			= 3;
		private const int PRESENT_TICKET		= 4;
		private const int PRESENT_COIN			= 5;
		private const int PRESENT_COLLECTION	= 6;
		private const int PRESENT_AVATAR		= 7;

		private const int NICKNAME_MAX			= 12;
		private const int GOLD_PER_TICKET		= 100;
		private const int JEWEL_TICKETS			= 5;	// the jewels a recovery costs, and the tickets it gives
		private const int MOVE_CODE_DAYS		= 7;
		private const int MOVE_AGAIN_DAYS		= 14;

		private void SetupUser()
		{
			Add( "create_user.php", CreateUser, false );
			Add( "move_code_create.php", MoveCodeCreate );
			Add( "move_code_input.php", MoveCodeInput, false );
			Add( "get_userdata_home.php", UserDataHome );
			Add( "profile_change.php", ProfileChange );
			Add( "get_ticket.php", Ticket );
			Add( "ticket_recovery_gold.php", TicketRecoveryGold );
			Add( "ticket_recovery_seishuncoin.php", TicketRecoverySeishunCoin );
			Add( "ticket_recovery_lifecoin.php", TicketRecoveryLifeCoin );
			Add( "ticket_recovery_ad.php", TicketRecoveryAd );
			Add( "login_bonus.php", LoginBonus );
			Add( "login_roulette.php", LoginRoulette );
			Add( "get_notice.php", NoticeList );
			Add( "get_message.php", MessageList );
			Add( "get_present.php", Present );
			Add( "get_event_list.php", EventList );
			Add( "get_challenge_list.php", ChallengeList );
			Add( "challenge_update.php", ChallengeUpdate );
			Add( "get_campaign_list.php", CampaignList );
			Add( "campaign_code_input.php", CampaignCodeInput );
			Add( "get_onetimecode.php", OnetimeCode );
			SetupSocial();
		}

		//------------------------------------
		// grants
		//------------------------------------
		/// <summary>
		/// Gives a present (NWMessageList.PresentType) to the user; false when an item would pass
		/// its limit.
		/// </summary>
		private bool Grant( UserState _user, int _type, int _id, int _num )
		{
			switch( _type ){
			case PRESENT_GOLD:			_user.AddGold( _num ); break;
			case PRESENT_BALL:			if( _id >= 1 && _id <= UserState.TAMA_NUM ) _user.m_Tama[ _id ] += _num; break;
			case PRESENT_ITEM:
				{
					UserState.ItemState item = _user.Item( _id );
					if( item.m_Num + _num > UserState.ITEM_NUM_MAX ) return false;
					item.m_Num += _num;
					if( item.m_Level == 0 ) item.m_Level = 1;
				}
				break;
			case PRESENT_TICKET:		_user.m_LifeCoin += _num; break;
			case PRESENT_COIN:			_user.m_JewelFree += _num; break;
			case PRESENT_COLLECTION:	_user.AddClct( _id, _num ); break;
			case PRESENT_AVATAR:		_user.m_AvatarOwned.Add( _id ); break;
			}
			return true;
		}

		/// <summary>
		/// A reward kind of the bonus tables (1 gold .. 5 coin, 6 avatar) as a present type.
		/// </summary>
		private static int AwardToPresent( int _kind )
		{
			return ( _kind == 6 ) ? PRESENT_AVATAR : _kind;
		}

		/// <summary>
		/// The number at the end of a table id ("SB_02" gives 2, "-" gives 0).
		/// </summary>
		private static int TailNumber( string _id )
		{
			if( _id == null ) return 0;
			return MasterData.I( _id.Substring( _id.LastIndexOf( '_' ) + 1 ) );
		}

		//------------------------------------
		// account
		//------------------------------------
		// The id registered is the last sel_userid sent (the client sends the saved one, then the new one).
		private Dictionary<string, object> CreateUser( ApiRequest _req, UserState _user )
		{
			string id = LastUserId( _req );
			UserState user = m_Store.Create( id );
			if( user.m_MovedOut ) throw new ApiException( Status.USER_NOTUSE );
			// Every item of the table is held from the start, at level 1 (the home reads the level of I_11).
			foreach( string[] row in m_Data.Rows( "app/csvdata/Item", 1 ) ){
				UserState.ItemState item = user.Item( TailNumber( row[ 0 ] ) );
				if( item.m_Level == 0 ) item.m_Level = 1;
			}
			return Reply();
		}

		private static string LastUserId( ApiRequest _req )
		{
			List<string> ids = _req.GetAll( "sel_userid" );
			for( int i = ids.Count - 1; i >= 0; i-- ){
				if( string.IsNullOrEmpty( ids[ i ] ) == false ) return ids[ i ];
			}
			throw new ApiException( Status.USER_ARG_ERROR );
		}

		private Dictionary<string, object> MoveCodeCreate( ApiRequest _req, UserState _user )
		{
			if( _user.m_MovedIn.AddDays( MOVE_AGAIN_DAYS ) > DateTime.Now ) throw new ApiException( Status.USER_NOTMOVE );
			// A new code replaces the user's older ones.
			foreach( UserStore.MoveCode old in m_Store.m_MoveCodes.Values ){
				if( old.m_UserId == _user.m_UserId ) old.m_Used = true;
			}
			const string letters = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
			string code;
			do {
				StringBuilder sb = new StringBuilder();
				for( int i = 0; i < 8; i++ ) sb.Append( letters[ m_Store.m_Random.Next( letters.Length ) ] );
				code = sb.ToString();
			} while( m_Store.m_MoveCodes.ContainsKey( code ) );
			UserStore.MoveCode mc = new UserStore.MoveCode();
			mc.m_UserId = _user.m_UserId;
			mc.m_Expire = DateTime.Now.AddDays( MOVE_CODE_DAYS );
			m_Store.m_MoveCodes[ code ] = mc;

			Dictionary<string, object> reply = Reply();
			reply[ "Move_code" ]	= code;
			reply[ "Expire_date" ]	= mc.m_Expire.ToString( "yyyy-MM-dd" );
			return reply;
		}

		// The user of the code goes on under the new id sent; the old id can no longer be used.
		private Dictionary<string, object> MoveCodeInput( ApiRequest _req, UserState _user )
		{
			string code = _req.Get( "sel_move_code" );
			if( string.IsNullOrEmpty( code ) ) throw new ApiException( Status.BACKUPCODE_ARG_ERROR );
			code = code.Trim().ToUpperInvariant();
			UserStore.MoveCode mc;
			if( m_Store.m_MoveCodes.TryGetValue( code, out mc ) == false ) throw new ApiException( Status.BACKUPCODE_FAILED_CODE );
			if( mc.m_Used ) throw new ApiException( Status.BACKUPCODE_ALREADY_USE );
			if( mc.m_Expire < DateTime.Now ) throw new ApiException( Status.BACKUPCODE_VALIDITY );
			string newId = LastUserId( _req );
			if( m_Store.m_Users.ContainsKey( newId ) ) throw new ApiException( Status.USER_INVALID );

			UserState user = m_Store.m_Users[ mc.m_UserId ];
			UserState gone = new UserState( mc.m_UserId );
			gone.m_MovedOut = true;
			m_Store.m_Users[ mc.m_UserId ] = gone;
			user.m_UserId = newId;
			user.m_MovedIn = DateTime.Now;
			m_Store.m_Users[ newId ] = user;
			if( user.m_FbAccount.Length > 0 ) m_Store.m_FbLinks[ user.m_FbAccount ] = newId;
			mc.m_Used = true;
			return Reply();
		}

		private Dictionary<string, object> ProfileChange( ApiRequest _req, UserState _user )
		{
			string name = ( _req.Get( "sel_nickname" ) ?? string.Empty ).Trim();
			if( name.Length == 0 ) throw new ApiException( Status.PROFILE_NICKNAME_NULL );
			if( name.Length > NICKNAME_MAX ) throw new ApiException( Status.PROFILE_NICKNAME_LONGER );
			_user.m_Nickname = name;
			Dictionary<string, object> rec = new Dictionary<string, object>();
			rec[ "nickname" ] = name;
			Dictionary<string, object> reply = Reply();
			reply[ "User_info" ] = One( rec );
			return reply;
		}

		//------------------------------------
		// home
		//------------------------------------
		private Dictionary<string, object> UserDataHome( ApiRequest _req, UserState _user )
		{
			string[] kpi = { "sel_ad_icon", "sel_ad_banner", "sel_share_fb", "sel_share_tw", "sel_share_line" };
			for( int i = 0; i < kpi.Length; i++ ) _user.m_Share[ i ] = Math.Max( _user.m_Share[ i ], _req.GetInt( kpi[ i ], 0 ) );	// the client sends its running totals

			DateTime now = DateTime.Now;
			Dictionary<string, object> u = new Dictionary<string, object>();
			u[ "type" ]					= "0";
			u[ "seishun_coin" ]			= _user.Jewel;
			u[ "life_coin" ]			= _user.m_LifeCoin;
			u[ "gold" ]					= _user.m_Gold;
			u[ "ticket" ]				= _user.m_Ticket;
			u[ "ticket_max" ]			= UserState.TICKET_MAX;
			u[ "login_bonus_flag" ]		= _user.m_LoginBonusGot ? 1 : 0;
			u[ "coin_present_flag" ]	= _user.m_LifeCoinSentTo.Count > 0 ? 1 : 0;
			u[ "onedari_trans_flag" ]	= _user.m_OnedariItem != 0 ? 0 : 1;
			u[ "present_trans_flag" ]	= _user.m_ClctPresentSent;
			u[ "ad_recovery_flag" ]		= _user.m_AdRecovery;
			u[ "ad_retry_flag" ]		= _user.m_AdRetry;
			u[ "goto_area_flag" ]		= _user.m_GotoArea;
			u[ "goto_stage_flag" ]		= _user.m_GotoStage;
			u[ "play_level" ]			= _user.m_PlayLevel;
			u[ "play_mode" ]			= 0;
			u[ "before_area_flag" ]		= _user.m_BeforeArea;
			u[ "before_stage_flag" ]	= _user.m_BeforeStage;
			u[ "before_play_level" ]	= _user.m_BeforeLevel;
			u[ "before_play_mode" ]		= 0;
			u[ "reward_select" ]		= _user.m_CapsuleNum;
			u[ "ssex_level" ]			= _user.m_SsexLevel;
			u[ "total_score" ]			= _user.m_TotalScore;
			u[ "total_peoples" ]		= _user.m_TotalPeoples;
			u[ "total_steps" ]			= _user.m_TotalSteps;
			u[ "avatar_head" ]			= _user.m_AvatarHead;
			u[ "avatar_top" ]			= _user.m_AvatarTop;
			u[ "avatar_bottom" ]		= _user.m_AvatarBottom;
			u[ "total_login" ]			= _user.m_TotalLogin;
			u[ "continuous_login" ]		= _user.m_ContinuousLogin;
			u[ "login_interval" ]		= 1;
			u[ "purchased_monthly" ]	= 0;
			u[ "nickname" ]				= _user.m_Nickname;

			List<int> areaIds = m_Data.AreaIds();
			Dictionary<string, object> act = new Dictionary<string, object>();
			act[ "world_id" ]			= 1;
			act[ "world_active_flag" ]	= 1;
			act[ "zone_active_no" ]		= MaxOf( _user.m_ZoneOpen );
			act[ "area_active_no" ]		= _user.m_AreaActive;
			act[ "area_max_no" ]		= areaIds.Count > 0 ? MaxOf( areaIds ) : 1;

			List<object> areas = new List<object>();
			foreach( int id in areaIds ){
				if( id > _user.m_AreaActive ) continue;
				areas.Add( AreaRecord( _user, id, true ) );
			}

			// A zone's record is its transfer point (the PointChange row of the zone's ID), as the world
			// map reads it: open once the area before the point is cleared, cleared once the transfer is done.
			List<object> zones = new List<object>();
			foreach( string[] row in m_Data.Zones() ){
				int zone = MasterData.Sym( row[ 0 ], "Z_" );
				string[] point = PointChangeOf( MasterData.Sym( row[ 1 ], "W_" ), zone );
				Dictionary<string, object> z = new Dictionary<string, object>();
				z[ "world_id" ]		= MasterData.Sym( row[ 1 ], "W_" );
				z[ "zone_id" ]		= zone;
				z[ "open_flag" ]	= ( point != null && _user.Area( MasterData.Sym( point[ 2 ], "area_" ) ).m_Clear ) ? 1 : 0;
				z[ "clear_flag" ]	= ( point != null && Transferred( _user, point ) ) ? 1 : 0;
				z[ "star_num" ]		= ZoneStars( _user, row[ 0 ] );
				zones.Add( z );
			}

			Dictionary<string, object> comp = new Dictionary<string, object>();
			comp[ "comp_num" ] = CompleteSeries( _user ).Count;
			Dictionary<string, object> msg = new Dictionary<string, object>();
			msg[ "message_num" ]	= _user.m_Messages.Count;
			msg[ "ask_num" ]		= 0;
			Dictionary<string, object> rec = RecoveryRecord( _user, now );
			int missing = UserState.TICKET_MAX - _user.m_Ticket;
			rec[ "gold_recovery_time" ]		= missing > 0 ? (int)( _user.m_TicketBase.AddSeconds( missing * UserState.TICKET_RECOVERY_SEC ) - now ).TotalSeconds : 0;
			rec[ "gold_recovery_price" ]	= Math.Max( 0, missing ) * GOLD_PER_TICKET;

			List<object> telop = new List<object>();
			Dictionary<string, object> t = new Dictionary<string, object>();
			t[ "public_state" ]	= 1;
			t[ "message" ]		= "Welcome!";
			t[ "public_start" ]	= TimeText( now.Date );
			t[ "public_end" ]	= TimeText( now.Date.AddDays( 1 ) );
			telop.Add( t );

			// The jewel sale is on while a product is on sale (its bargain) and its end has not passed.
			string[] bargain = m_Data.Products().Find( p => MasterData.I( p[ 5 ] ) > 0 && MasterData.Time( p[ 6 ] ) > now );
			Dictionary<string, object> sale = new Dictionary<string, object>();
			sale[ "bargain_now" ]	= ( bargain != null ) ? 1 : 0;
			sale[ "bargain_end" ]	= ( bargain != null ) ? bargain[ 6 ] : string.Empty;
			// The Five ad: every 4th home visit, at most twice until the title starts the home data again.
			Dictionary<string, object> ad = new Dictionary<string, object>();
			ad[ "ad_denom" ]	= 4;
			ad[ "ad_max" ]		= 2;
			ad[ "op_denom" ]	= 4;

			Dictionary<string, object> reply = Reply();
			reply[ "User_info" ]			= One( u );
			reply[ "Active_info" ]			= One( act );
			reply[ "Area_info" ]			= areas;
			reply[ "Norikae_info" ]			= zones;
			reply[ "Comp_num" ]				= One( comp );
			reply[ "Message_num" ]			= One( msg );
			reply[ "Recovery_time" ]		= One( rec );
			reply[ "Item_info" ]			= ItemList( _user );
			reply[ "Clct_info" ]			= ClctList( _user, false );
			reply[ "Tama_info" ]			= TamaList( _user );
			reply[ "Friend_info" ]			= new List<object>();
			reply[ "Telop_info" ]			= telop;
			reply[ "Avatar_info" ]			= AvatarList( _user );
			reply[ "Sale_info" ]			= One( sale );
			reply[ "Ad_info" ]				= One( ad );
			reply[ "TotalChallenge_info" ]	= ChallengeRecords( _user, false );
			Dictionary<string, object> daily = new Dictionary<string, object>();
			daily[ "reset" ]	= _user.m_DailyReset ? 1 : 0;
			daily[ "list" ]		= ChallengeRecords( _user, true );
			reply[ "DailyChallenge_info" ]	= One( daily );
			_user.m_DailyReset = false;
			return reply;
		}

		private static int MaxOf( IEnumerable<int> _values )
		{
			int max = 0;
			foreach( int v in _values ) max = Math.Max( max, v );
			return max;
		}

		private Dictionary<string, object> AreaRecord( UserState _user, int _area, bool _home )
		{
			UserState.AreaState a = _user.Area( _area );
			List<object> star = new List<object>();
			int score = 0;
			for( int i = 0; i < 5; i++ ){
				star.Add( a.m_StageStar[ i ] ? 1 : 0 );
				score += a.m_StageScore[ i ];
			}
			Dictionary<string, object> rec = new Dictionary<string, object>();
			rec[ "area_id" ]	= _area;
			rec[ "area_score" ]	= score;
			rec[ "area_star" ]	= star;
			if( _home ){
				rec[ "stage_num" ]				= a.m_StageNum;
				rec[ "reward_accept" ]			= a.m_RewardAccept ? 1 : 0;
				rec[ "clear_reward" ]			= 0;
				rec[ "clear_reward_accept" ]	= 0;
			}
			return rec;
		}

		/// <summary>
		/// The areas of a zone id ("Z_01") by the stage list.
		/// </summary>
		private List<int> ZoneAreas( string _zoneId )
		{
			List<int> list = new List<int>();
			foreach( string[] row in m_Data.StageRows() ){
				int area = MasterData.Sym( row[ 2 ], "area_" );
				if( row[ 9 ] == _zoneId && list.Contains( area ) == false ) list.Add( area );
			}
			return list;
		}

		private int ZoneStars( UserState _user, string _zoneId )
		{
			int stars = 0;
			foreach( int area in ZoneAreas( _zoneId ) ){
				foreach( bool s in _user.Area( area ).m_StageStar ) if( s ) stars++;
			}
			return stars;
		}

		private Dictionary<string, object> RecoveryRecord( UserState _user, DateTime _now )
		{
			DateTime? next = _user.NextRecovery();
			Dictionary<string, object> rec = new Dictionary<string, object>();
			rec[ "next_recovery_time" ]	= next.HasValue ? TimeText( next.Value ) : "0";
			rec[ "once_recovery_time" ]	= UserState.TICKET_RECOVERY_SEC;
			rec[ "server_time" ]		= TimeText( _now );
			return rec;
		}

		private Dictionary<string, object> ItemRecord( UserState _user, int _id )
		{
			UserState.ItemState item = _user.Item( _id );
			Dictionary<string, object> rec = new Dictionary<string, object>();
			rec[ "item_id" ]	= _id;
			rec[ "item_num" ]	= item.m_Num;
			rec[ "item_level" ]	= item.m_Level;
			for( int i = 1; i <= 6; i++ ) rec[ "tama_" + i ] = 0;
			return rec;
		}

		private List<object> ItemList( UserState _user )
		{
			List<int> ids = new List<int>( _user.m_Items.Keys );
			ids.Sort();
			List<object> list = new List<object>();
			foreach( int id in ids ){
				UserState.ItemState item = _user.m_Items[ id ];
				if( item.m_Num > 0 || item.m_Level > 0 ) list.Add( ItemRecord( _user, id ) );
			}
			return list;
		}

		private List<object> TamaList( UserState _user )
		{
			List<object> list = new List<object>();
			for( int i = 1; i <= UserState.TAMA_NUM; i++ ){
				Dictionary<string, object> rec = new Dictionary<string, object>();
				rec[ "tama_id" ]	= i;
				rec[ "tama_num" ]	= _user.m_Tama[ i ];
				list.Add( rec );
			}
			return list;
		}

		private List<object> ClctList( UserState _user, bool _withFlag )
		{
			List<object> list = new List<object>();
			foreach( string[] row in m_Data.CollectionItems() ){
				int id = MasterData.Sym( row[ 0 ], "CI_" );
				int num;
				_user.m_Clct.TryGetValue( id, out num );
				if( _withFlag == false && num <= 0 ) continue;
				Dictionary<string, object> rec = new Dictionary<string, object>();
				rec[ "clctitem_id" ]	= id;
				rec[ "clctitem_num" ]	= num;
				if( _withFlag ) rec[ "clctitem_get_flag" ] = num > 0 ? 1 : 0;
				list.Add( rec );
			}
			return list;
		}

		private List<object> AvatarList( UserState _user )
		{
			List<object> list = new List<object>();
			foreach( string[] row in m_Data.AvatarParts() ){
				int id = MasterData.Sym( row[ 0 ], "AVT_" );
				Dictionary<string, object> rec = new Dictionary<string, object>();
				rec[ "avatar_id" ]	= id;
				rec[ "purchased" ]	= _user.m_AvatarOwned.Contains( id ) ? 1 : 0;
				list.Add( rec );
			}
			return list;
		}

		//------------------------------------
		// tickets
		//------------------------------------
		private Dictionary<string, object> Ticket( ApiRequest _req, UserState _user )
		{
			Dictionary<string, object> rec = RecoveryRecord( _user, DateTime.Now );
			rec[ "user_ticket" ]		= _user.m_Ticket;
			rec[ "user_ticket_max" ]	= UserState.TICKET_MAX;
			rec[ "ad_recovery" ]		= _user.m_AdRecovery >= UserState.AD_RECOVERY_MAX ? 1 : 0;
			Dictionary<string, object> reply = Reply();
			reply[ "User_info" ] = One( rec );
			return reply;
		}

		// Fills the tickets for GOLD_PER_TICKET gold each.
		private Dictionary<string, object> TicketRecoveryGold( ApiRequest _req, UserState _user )
		{
			int missing = UserState.TICKET_MAX - _user.m_Ticket;
			if( missing <= 0 ) throw new ApiException( Status.TICKET_MAXOVER );
			int price = missing * GOLD_PER_TICKET;
			if( _user.m_Gold < price ) throw new ApiException( Status.GOLD_USEOVER );
			_user.m_Gold -= price;
			_user.m_Ticket = UserState.TICKET_MAX;
			_user.m_TicketBase = DateTime.Now;

			Dictionary<string, object> u = new Dictionary<string, object>();
			u[ "gold" ]		= _user.m_Gold;
			u[ "ticket" ]	= _user.m_Ticket;
			Dictionary<string, object> reply = Reply();
			reply[ "User_info" ]		= One( u );
			reply[ "Recovery_time" ]	= One( RecoveryRecord( _user, DateTime.Now ) );
			return reply;
		}

		// Five jewels give five tickets, past the maximum too (WinTicket adds the same five).
		private Dictionary<string, object> TicketRecoverySeishunCoin( ApiRequest _req, UserState _user )
		{
			if( _user.m_Ticket >= UserState.TICKET_MAX ) throw new ApiException( Status.TICKET_MAXOVER );
			if( _user.SpendJewel( JEWEL_TICKETS ) == false ) throw new ApiException( Status.JEWEL_SHORTAGE );
			_user.m_Ticket += JEWEL_TICKETS;
			_user.m_TicketBase = DateTime.Now;
			return Reply();
		}

		// One life coin (回数券) gives one ticket, past the maximum too.
		private Dictionary<string, object> TicketRecoveryLifeCoin( ApiRequest _req, UserState _user )
		{
			int num = _req.GetInt( "use_coinnum", Status.TICKET_ARG_ERROR, Status.TICKET_INVALID );
			if( num <= 0 ) throw new ApiException( Status.TICKET_INVALID );
			if( _user.m_LifeCoin < num ) throw new ApiException( Status.TICKET_SHORTAGE );
			_user.m_LifeCoin -= num;
			_user.m_Ticket += num;
			return Reply();
		}

		private Dictionary<string, object> TicketRecoveryAd( ApiRequest _req, UserState _user )
		{
			int type = _req.GetInt( "ad_type", 0 );
			if( type != 1 && type != 2 ) throw new ApiException( Status.AD_ARG_INVALID );
			if( _user.m_AdRecovery >= UserState.AD_RECOVERY_MAX ) throw new ApiException( Status.AD_RECOVERY_ALREADY_USED );
			_user.m_AdRecovery++;
			_user.m_Ticket++;
			Dictionary<string, object> u = new Dictionary<string, object>();
			u[ "ad_recovery_flag" ] = _user.m_AdRecovery;
			Dictionary<string, object> reply = Reply();
			// A single record here, not a list.
			reply[ "User_info" ] = u;
			return reply;
		}

		//------------------------------------
		// login bonus
		//------------------------------------
		// The roulette's table: award no, rate, kind (PC_ and NWLoginBonus.AwardType), item, number, state.
		private const string ROULETTE = "app/csvdata/LoginRoulette";

		private Dictionary<string, object> LoginBonus( ApiRequest _req, UserState _user )
		{
			Dictionary<string, object> reply = LoginRoulette( _req, _user );

			Dictionary<string, object> bonus = new Dictionary<string, object>();
			bonus[ "bonus_no" ]		= 1;
			bonus[ "title" ]		= "Login bonus";
			bonus[ "message" ]		= "Thank you for playing today.";
			bonus[ "login_date" ]	= _user.m_ContinuousLogin;
			int today = ( _user.m_ContinuousLogin - 1 ) % 7 + 1;
			bonus[ "today_list" ]	= One( BonusItem( today ) );
			bonus[ "next_list" ]	= One( BonusItem( today % 7 + 1 ) );
			List<object> week = new List<object>();
			for( int day = 1; day <= 7; day++ ){
				Dictionary<string, object> d = new Dictionary<string, object>();
				d[ "day" ]		= day;
				d[ "items" ]	= One( BonusItem( day ) );
				week.Add( d );
			}
			bonus[ "weekly_list" ] = week;
			// Today's bonus: 100 gold a day, 3 jewels on the seventh.
			if( today == 7 ) Grant( _user, PRESENT_COIN, 0, 3 );
			else Grant( _user, PRESENT_GOLD, 0, 100 );
			reply[ "Bonus_list" ] = One( bonus );
			return reply;
		}

		private static Dictionary<string, object> BonusItem( int _day )
		{
			Dictionary<string, object> rec = new Dictionary<string, object>();
			rec[ "bonus_kind" ]	= ( _day == 7 ) ? 5 : 1;
			rec[ "bonus_i_id" ]	= 0;
			rec[ "bonus_num" ]	= ( _day == 7 ) ? 3 : 100;
			return rec;
		}

		// Once a day; the wheel's prizes are the table's rows, one a slot, and the award turns round with the login count.
		private Dictionary<string, object> LoginRoulette( ApiRequest _req, UserState _user )
		{
			if( _user.m_LoginBonusGot ) throw new ApiException( Status.LOGIN_BONUS_ALREADY_GET );
			_user.m_LoginBonusGot = true;
			List<string[]> rows = m_Data.Rows( ROULETTE, 1 );
			List<object> awards = new List<object>();
			foreach( string[] row in rows ){
				awards.Add( RouletteAward( row, "award_" ) );
			}
			string[] hit = rows[ ( _user.m_TotalLogin - 1 ) % rows.Count ];
			Grant( _user, AwardToPresent( MasterData.Sym( hit[ 2 ], "PC_" ) ), TailNumber( hit[ 3 ] ), MasterData.I( hit[ 4 ] ) );
			Dictionary<string, object> reply = Reply();
			reply[ "Award_list" ]	= awards;
			reply[ "Award_result" ]	= One( RouletteAward( hit, "result_" ) );
			return reply;
		}

		// A row of the roulette's table as the reply's keys of the prefix give it.
		private static Dictionary<string, object> RouletteAward( string[] _row, string _prefix )
		{
			Dictionary<string, object> a = new Dictionary<string, object>();
			a[ _prefix + "no" ]		= MasterData.I( _row[ 0 ] );
			a[ _prefix + "kind" ]	= MasterData.Sym( _row[ 2 ], "PC_" );
			a[ _prefix + "i_id" ]	= TailNumber( _row[ 3 ] );
			a[ _prefix + "num" ]	= MasterData.I( _row[ 4 ] );
			return a;
		}

		//------------------------------------
		// messages
		//------------------------------------
		// Each notice of the table that is public now goes to each user once, its present given as
		// it is sent (the client shows it as received).
		private Dictionary<string, object> NoticeList( ApiRequest _req, UserState _user )
		{
			List<object> list = new List<object>();
			foreach( string[] row in m_Data.Notices() ){
				int no = MasterData.I( row[ 0 ] );
				if( DateTime.Now < MasterData.Time( row[ 5 ] ) || DateTime.Now > MasterData.Time( row[ 6 ] ) || _user.m_NoticeGot.Contains( no ) ) continue;
				if( Grant( _user, MasterData.I( row[ 1 ] ), MasterData.I( row[ 2 ] ), MasterData.I( row[ 3 ] ) ) == false ) continue;
				_user.m_NoticeGot.Add( no );
				Dictionary<string, object> rec = new Dictionary<string, object>();
				rec[ "message_no" ]			= no;
				rec[ "present_type" ]		= MasterData.I( row[ 1 ] );
				rec[ "present_item_id" ]	= MasterData.I( row[ 2 ] );
				rec[ "present_num" ]		= MasterData.I( row[ 3 ] );
				rec[ "message" ]			= row[ 4 ];
				list.Add( rec );
			}
			Dictionary<string, object> reply = Reply();
			reply[ "Notice_list" ] = list;
			return reply;
		}

		private Dictionary<string, object> MessageList( ApiRequest _req, UserState _user )
		{
			List<object> list = new List<object>();
			foreach( UserState.Message m in _user.m_Messages ){
				Dictionary<string, object> rec = new Dictionary<string, object>();
				rec[ "message_no" ]			= m.m_No;
				rec[ "present_type" ]		= m.m_PresentType;
				rec[ "present_item_id" ]	= m.m_ItemID;
				rec[ "present_num" ]		= m.m_Num;
				rec[ "message" ]			= m.m_Text;
				rec[ "deadline" ]			= TimeText( m.m_Deadline );
				rec[ "new_arrivals" ]		= m.m_New ? 1 : 0;
				m.m_New = false;
				list.Add( rec );
			}
			Dictionary<string, object> reply = Reply();
			reply[ "Message_info" ] = list;
			return reply;
		}

		// Takes the present of one message and removes the message.
		private Dictionary<string, object> Present( ApiRequest _req, UserState _user )
		{
			int no = _req.GetInt( "sel_messageno", Status.MESSAGEBOX_ARG_ERROR, Status.MESSAGEBOX_INVALID );
			if( _user.m_Messages.Count == 0 ) throw new ApiException( Status.MESSAGEBOX_ZERO );
			UserState.Message msg = _user.m_Messages.Find( m => m.m_No == no );
			if( msg == null ) throw new ApiException( Status.MESSAGEBOX_INVALID );
			if( Grant( _user, msg.m_PresentType, msg.m_ItemID, msg.m_Num ) == false ) throw new ApiException( Status.MESSAGEBOX_ITEM_MAX );
			_user.m_Messages.Remove( msg );
			return Reply();
		}

		// The events of server/Event live now, each as its row (the header's keys) with the event area's stage count
		// and the user's progress; a special event (type 99) in its own list.
		private Dictionary<string, object> EventList( ApiRequest _req, UserState _user )
		{
			List<string[]> rows = m_Data.Events();
			List<object> normal = new List<object>(), special = new List<object>();
			for( int i = 1; i < rows.Count; i++ ){
				string[] row = rows[ i ];
				if( EventLive( row ) == false ) continue;
				Dictionary<string, object> rec = new Dictionary<string, object>();
				for( int c = 0; c < rows[ 0 ].Length; c++ ) rec[ rows[ 0 ][ c ] ] = row[ c ];
				int area = MasterData.I( row[ 2 ] );
				UserState.AreaState ev = _user.Area( area );
				int max = MasterData.I( row[ 19 ] );
				rec[ "stage_num" ]				= m_Data.AreaRow( area )[ 20 + Level( MasterData.I( row[ 5 ] ) ) ];
				rec[ "event_clear_status" ]		= ev.m_Clear ? 1 : 0;
				rec[ "event_reward_count" ]		= ev.m_RewardCount;
				rec[ "event_coupon_count" ]		= 0;
				rec[ "event_executable" ]		= ( max == 0 || ev.m_RewardCount < max ) ? 1 : 0;
				rec[ "event_restration" ]		= 0;
				( row[ 0 ] == "99" ? special : normal ).Add( rec );
			}
			Dictionary<string, object> sys = new Dictionary<string, object>();
			sys[ "base_time" ] = TimeText( DateTime.Now );
			Dictionary<string, object> reply = Reply();
			reply[ "Event_info" ]			= normal;
			reply[ "SpecialEvent_info" ]	= special;
			reply[ "System_info" ]			= One( sys );
			return reply;
		}

		/// <summary>
		/// An Event row's time has come and not ended.
		/// </summary>
		private static bool EventLive( string[] _row )
		{
			return DateTime.Now >= MasterData.Time( _row[ 3 ] ) && DateTime.Now <= MasterData.Time( _row[ 4 ] );
		}

		//------------------------------------
		// challenges
		//------------------------------------
		private List<object> ChallengeRecords( UserState _user, bool _daily )
		{
			List<object> list = new List<object>();
			foreach( string[] row in m_Data.Challenges() ){
				if( ( row[ 0 ] == "1" ) != _daily ) continue;
				int id = MasterData.I( row[ 1 ] );
				Dictionary<string, object> rec = new Dictionary<string, object>();
				rec[ "challenge_id" ]	= id;
				rec[ "title" ]			= row[ 2 ];
				rec[ "category" ]		= row[ 3 ];
				rec[ "sub_category" ]	= row[ 4 ];
				rec[ "param" ]			= MasterData.I( row[ 5 ] );
				rec[ "reward_type" ]	= MasterData.I( row[ 6 ] );
				rec[ "reward_id" ]		= MasterData.I( row[ 7 ] );
				rec[ "reward_num" ]		= MasterData.I( row[ 8 ] );
				rec[ "reward_accept" ]	= ( _daily ? _user.m_DailyAccepted : _user.m_ChallengeAccepted ).Contains( id ) ? 1 : 0;
				list.Add( rec );
			}
			return list;
		}

		private Dictionary<string, object> ChallengeList( ApiRequest _req, UserState _user )
		{
			Dictionary<string, object> daily = new Dictionary<string, object>();
			daily[ "reset" ]	= _user.m_DailyReset ? 1 : 0;
			daily[ "list" ]		= ChallengeRecords( _user, true );
			Dictionary<string, object> reply = Reply();
			reply[ "TotalChallenge_info" ]	= ChallengeRecords( _user, false );
			reply[ "DailyChallenge_info" ]	= One( daily );
			return reply;
		}

		// Takes a challenge's reward. The totals the server keeps are checked here; the ones the
		// client counts (daily lines, shares, ...) are taken as reached. No challenge, a total not
		// reached or a reward already taken answers MISSION_CLEAR_INVALID.
		private Dictionary<string, object> ChallengeUpdate( ApiRequest _req, UserState _user )
		{
			int id = _req.GetInt( "sel_challenge_id", Status.MISSION_CLEAR_ERROR, Status.MISSION_CLEAR_INVALID );
			bool daily = _req.GetInt( "sel_daily", 0 ) == 1;
			string[] found = null;
			foreach( string[] row in m_Data.Challenges() ){
				if( ( row[ 0 ] == "1" ) == daily && MasterData.I( row[ 1 ] ) == id ) found = row;
			}
			if( found == null ) throw new ApiException( Status.MISSION_CLEAR_INVALID );
			HashSet<int> accepted = daily ? _user.m_DailyAccepted : _user.m_ChallengeAccepted;
			if( accepted.Contains( id ) ) throw new ApiException( Status.MISSION_CLEAR_INVALID );
			int param = MasterData.I( found[ 5 ] );
			bool reached = true;
			switch( found[ 3 ] ){
			case "ScoreTotal":	reached = _user.m_TotalScore >= param; break;
			case "LineTotal":	reached = _user.m_TotalPeoples >= param; break;
			case "SrepTotal":	reached = _user.m_TotalSteps >= param; break;
			case "LoginTotal":	reached = _user.m_TotalLogin >= param; break;
			case "Nickname":	reached = _user.m_Nickname.Length > 0; break;
			case "Facebook":	reached = _user.m_FbAccount.Length > 0; break;
			}
			if( reached == false ) throw new ApiException( Status.MISSION_CLEAR_INVALID );
			int type = MasterData.I( found[ 6 ] ), item = MasterData.I( found[ 7 ] ), num = MasterData.I( found[ 8 ] );
			if( Grant( _user, AwardToPresent( type ), item, num ) == false ) throw new ApiException( Status.ITEM_LIMIT );
			accepted.Add( id );

			Dictionary<string, object> reward = new Dictionary<string, object>();
			reward[ "reward_type" ]	= type;
			reward[ "reward_id" ]	= item;
			reward[ "reward_num" ]	= num;
			Dictionary<string, object> reply = Reply();
			reply[ "TotalChallenge_info" ]	= ChallengeRecords( _user, false );
			reply[ "DailyChallenge_info" ]	= ChallengeRecords( _user, true );
			reply[ "Reward_info" ]			= One( reward );
			return reply;
		}

		//------------------------------------
		// campaigns
		//------------------------------------
		private Dictionary<string, object> CampaignList( ApiRequest _req, UserState _user )
		{
			List<object> list = new List<object>();
			foreach( string[] row in m_Data.Campaigns() ){
				Dictionary<string, object> rec = new Dictionary<string, object>();
				rec[ "campaign_id" ]		= MasterData.I( row[ 0 ] );
				rec[ "campaign_name" ]		= row[ 1 ];
				rec[ "campaign_privilege" ]	= row[ 2 ];
				rec[ "limit_from" ]			= row[ 3 ];
				rec[ "limit_to" ]			= row[ 4 ];
				rec[ "present_type" ]		= MasterData.I( row[ 5 ] );
				rec[ "present_item_id" ]	= MasterData.I( row[ 6 ] );
				rec[ "present_num" ]		= MasterData.I( row[ 7 ] );
				list.Add( rec );
			}
			Dictionary<string, object> reply = Reply();
			reply[ "Campaign_info" ] = list;
			return reply;
		}

		// A right code puts the campaign's present in the message box, once a user.
		private Dictionary<string, object> CampaignCodeInput( ApiRequest _req, UserState _user )
		{
			int id = _req.GetInt( "sel_campaign_id", Status.CAMPAIGN_ID_ARG_ERROR, Status.CAMPAIGN_ID_INVALID );
			string[] found = m_Data.Campaigns().Find( r => MasterData.I( r[ 0 ] ) == id );
			if( found == null ) throw new ApiException( Status.CAMPAIGN_NOTEXIST );
			DateTime from, to;
			DateTime.TryParse( found[ 3 ], CultureInfo.InvariantCulture, DateTimeStyles.None, out from );
			DateTime.TryParse( found[ 4 ], CultureInfo.InvariantCulture, DateTimeStyles.None, out to );
			if( DateTime.Now < from || DateTime.Now > to ) throw new ApiException( Status.CAMPAIGN_NOTOPEN );
			string code = ( _req.Get( "sel_campaign_code" ) ?? string.Empty ).Trim().ToUpperInvariant();
			if( code.Length == 0 ) throw new ApiException( Status.CAMPAIGNCODE_ARG_ERROR );
			if( _user.m_CampaignCodeUsed.Contains( code ) ) throw new ApiException( Status.CAMPAIGNCODE_ALREADY_USE );
			if( code != found[ 8 ].ToUpperInvariant() ) throw new ApiException( Status.CAMPAIGNCODE_FAILED_CODE );
			if( _user.m_CampaignGot.Contains( id ) ) throw new ApiException( Status.CAMPAIGN_RECIVED );
			_user.m_CampaignGot.Add( id );
			_user.m_CampaignCodeUsed.Add( code );
			_user.AddMessage( MasterData.I( found[ 5 ] ), MasterData.I( found[ 6 ] ), MasterData.I( found[ 7 ] ), found[ 1 ] + ": " + found[ 2 ] );
			return Reply();
		}

		private Dictionary<string, object> OnetimeCode( ApiRequest _req, UserState _user )
		{
			Dictionary<string, object> reply = Reply();
			reply[ "Onetime_code" ]	= m_Store.m_Random.Next( 10000000, 100000000 ).ToString( CultureInfo.InvariantCulture );
			reply[ "Time_limit" ]	= TimeText( DateTime.Now.AddMinutes( 10 ) );
			return reply;
		}
	}
}
