// Stand-in for the game's server: the APIs of facebook links, friends, rankings, zone transfers and
// collections. No social network is reached: friends are the other users of this server linked to the
// facebook accounts that the request's access token lists.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public partial class Server
	{
		private const int CLCT_PRESENT_MAX		= 10;
		private const int NORIKAE_JEWEL			= 5;	// what WinPointChange checks and takes off
		private const int NORIKAE_FREE_HOURS	= 24;
		private const int MESSAGE_ONEDARI		= 0;	// NWFriendMessage.MessageType
		private const int MESSAGE_NORIKAE		= 1;

		private void SetupSocial()
		{
			Add( "link_fb.php", LinkFB );
			Add( "link_fb_check.php", LinkFBCheck );
			Add( "link_fb_release.php", LinkFBRelease );
			Add( "get_friendlist.php", FriendList );
			Add( "get_friendmessage.php", FriendMessage );
			Add( "friendmessage_agree.php", FriendMessageAgree );
			Add( "present_lifecoin.php", PresentLifeCoin );
			Add( "present_clctitem.php", PresentClctItem );
			Add( "onedari_clctitem.php", OnedariClctItem );
			Add( "game_ranking.php", GameRanking );
			Add( "get_norikae_info.php", NorikaeInfo );
			Add( "norikae_norma.php", NorikaeNorma );
			Add( "norikae_seishuncoin.php", NorikaeSeishunCoin );
			Add( "norikae_friend.php", NorikaeFriend );
			Add( "norikae_friend_ask.php", NorikaeFriendAsk );
			Add( "norikae_friend_agree.php", NorikaeFriendAgree );
			Add( "get_norikae_ask.php", NorikaeAsk );
			Add( "get_collection.php", Collection );
			Add( "kakunin_collection.php", CollectionKakunin );
		}

		/// <summary>
		/// The facebook account a social request names; none answers FB_ARG_ERROR.
		/// </summary>
		private static string FbAccount( ApiRequest _req, string _field = "sel_fb_account" )
		{
			string account = _req.Get( _field );
			if( string.IsNullOrEmpty( account ) || account == "0" ) throw new ApiException( Status.FB_ARG_ERROR );
			return account;
		}

		private UserState Friend( string _userId )
		{
			UserState friend;
			if( string.IsNullOrEmpty( _userId ) ) throw new ApiException( Status.FRIEND_ARG_ERROR );
			if( m_Store.m_Users.TryGetValue( _userId, out friend ) == false || friend.m_MovedOut ) throw new ApiException( Status.FRIEND_UNREGISTER );
			return friend;
		}

		//------------------------------------
		// facebook link
		//------------------------------------
		// sel_link 1 takes over an account linked to another user.
		private Dictionary<string, object> LinkFB( ApiRequest _req, UserState _user )
		{
			string account = FbAccount( _req, "sel_fbaccount" );
			if( _user.m_FbAccount.Length > 0 && _user.m_FbAccount != account ) throw new ApiException( Status.FB_LINK_ALREADY );
			string other;
			if( m_Store.m_FbLinks.TryGetValue( account, out other ) && other != _user.m_UserId ){
				if( _req.GetInt( "sel_link", 0 ) != 1 ) throw new ApiException( Status.FB_LINK_OTHER );
				UserState before;
				if( m_Store.m_Users.TryGetValue( other, out before ) ) before.m_FbAccount = string.Empty;
			}
			m_Store.m_FbLinks[ account ] = _user.m_UserId;
			_user.m_FbAccount = account;
			return Reply();
		}

		private Dictionary<string, object> LinkFBCheck( ApiRequest _req, UserState _user )
		{
			Dictionary<string, object> rec = new Dictionary<string, object>();
			rec[ "fb_link" ] = _user.m_FbAccount.Length > 0 ? 1 : 0;
			Dictionary<string, object> reply = Reply();
			reply[ "Check_info" ] = One( rec );
			return reply;
		}

		private Dictionary<string, object> LinkFBRelease( ApiRequest _req, UserState _user )
		{
			if( _user.m_FbAccount.Length == 0 ) throw new ApiException( Status.FB_UNREGISTER );
			m_Store.m_FbLinks.Remove( _user.m_FbAccount );
			_user.m_FbAccount = string.Empty;
			return Reply();
		}

		//------------------------------------
		// friends
		//------------------------------------
		/// <summary>
		/// The facebook accounts of the user's friends. The social network is not reached: the
		/// Facebook stand-in's access token is the list of the friends' ids, joined by commas.
		/// </summary>
		private static string[] FbFriendAccounts( ApiRequest _req )
		{
			return ( _req.Get( "sel_access_token" ) ?? string.Empty ).Split( ',', StringSplitOptions.RemoveEmptyEntries );
		}

		/// <summary>
		/// The users of this server linked to the accounts of the user's friends.
		/// </summary>
		private List<UserState> FbFriends( ApiRequest _req )
		{
			List<UserState> list = new List<UserState>();
			foreach( string account in FbFriendAccounts( _req ) ){
				string id;
				UserState friend;
				if( m_Store.m_FbLinks.TryGetValue( account, out id ) && m_Store.m_Users.TryGetValue( id, out friend ) && friend.m_MovedOut == false ) list.Add( friend );
			}
			return list;
		}

		private Dictionary<string, object> FriendList( ApiRequest _req, UserState _user )
		{
			FbAccount( _req );
			List<object> list = new List<object>();
			foreach( UserState friend in FbFriends( _req ) ){
				int zone = AreaZone( friend.m_AreaActive );
				Dictionary<string, object> rec = new Dictionary<string, object>();
				rec[ "user_id" ]	= friend.m_UserId;
				rec[ "name" ]		= friend.m_Nickname;
				rec[ "picture" ]	= string.Empty;
				rec[ "trans_flag" ]	= _user.m_LifeCoinSentTo.Contains( friend.m_UserId ) ? 1 : 0;
				rec[ "new_world" ]	= WorldOfZone( zone );
				rec[ "new_zone" ]	= zone;
				rec[ "new_area" ]	= friend.m_AreaActive;
				list.Add( rec );
			}
			Dictionary<string, object> reply = Reply();
			reply[ "Friend_list" ]		= list;
			reply[ "Friend_allcount" ]	= FbFriendAccounts( _req ).Length;
			return reply;
		}

		/// <summary>
		/// The world number of a zone number by the zones; 0 when it is not there.
		/// </summary>
		private int WorldOfZone( int _zone )
		{
			string[] row = m_Data.Zones().Find( z => MasterData.Sym( z[ 0 ], "Z_" ) == _zone );
			return ( row == null ) ? 0 : MasterData.Sym( row[ 1 ], "W_" );
		}

		private static Dictionary<string, object> FriendMessageRecord( UserState _friend, int _type, int _param0, int _param1 )
		{
			Dictionary<string, object> rec = new Dictionary<string, object>();
			rec[ "message_type" ]	= _type;
			rec[ "message" ]		= ( _type == MESSAGE_ONEDARI ) ? "A friend asks for a collection item." : "A friend asks for help with a transfer.";
			rec[ "user_id" ]		= _friend.m_UserId;
			rec[ "fb_account" ]		= _friend.m_FbAccount;
			rec[ "name" ]			= _friend.m_Nickname;
			rec[ "picture" ]		= string.Empty;
			rec[ "param_0" ]		= _param0;
			rec[ "param_1" ]		= _param1;
			rec[ "deadline" ]		= TimeText( DateTime.Now.Date.AddDays( 1 ) );
			rec[ "new_arrivals" ]	= 1;
			return rec;
		}

		// The asks of the user's friends that the user has not answered: today's collection item
		// (ONEDARI) and the transfer points they ask help with and have not passed (NORIKAE).
		private Dictionary<string, object> FriendMessage( ApiRequest _req, UserState _user )
		{
			FbAccount( _req );
			List<object> list = new List<object>();
			foreach( UserState friend in FbFriends( _req ) ){
				if( friend.m_OnedariItem != 0 && friend.m_OnedariAnswered.Contains( _user.m_UserId ) == false ){
					list.Add( FriendMessageRecord( friend, MESSAGE_ONEDARI, friend.m_OnedariItem, 0 ) );
				}
				foreach( KeyValuePair<int, HashSet<string>> ask in friend.m_NorikaeAgree ){
					string[] point = m_Data.PointChanges().Find( r => MasterData.I( r[ 0 ] ) == ask.Key );
					if( point == null || Transferred( friend, point ) || ask.Value.Contains( _user.m_FbAccount ) || NorikaeDeclined( friend, ask.Key ).Contains( _user.m_FbAccount ) ) continue;
					list.Add( FriendMessageRecord( friend, MESSAGE_NORIKAE, MasterData.Sym( point[ 1 ], "W_" ), ask.Key ) );
				}
			}
			Dictionary<string, object> reply = Reply();
			reply[ "Message_info" ] = list;
			return reply;
		}

		private static HashSet<string> NorikaeDeclined( UserState _friend, int _zone )
		{
			HashSet<string> declined;
			if( _friend.m_NorikaeDeclined.TryGetValue( _zone, out declined ) == false ){
				declined = new HashSet<string>();
				_friend.m_NorikaeDeclined[ _zone ] = declined;
			}
			return declined;
		}

		// Answers a friend's ask (sel_friendfb): sel_agree 1 gives the collection item asked for, or
		// helps the transfer to the zone (sel_param1); 0 declines. Either way the ask is answered.
		private Dictionary<string, object> FriendMessageAgree( ApiRequest _req, UserState _user )
		{
			FbAccount( _req );
			string id;
			if( m_Store.m_FbLinks.TryGetValue( _req.Get( "sel_friendfb" ) ?? string.Empty, out id ) == false ) throw new ApiException( Status.FRIEND_UNREGISTER );
			UserState friend = Friend( id );
			bool agree = _req.GetInt( "sel_agree", 0 ) == 1;
			if( _req.GetInt( "sel_message_type", Status.MESSAGEBOX_ARG_ERROR, Status.MESSAGEBOX_INVALID ) == MESSAGE_ONEDARI ){
				int item = _req.GetInt( "sel_param0", 0 );
				if( friend.m_OnedariItem == 0 || friend.m_OnedariItem != item || friend.m_OnedariAnswered.Contains( _user.m_UserId ) ) throw new ApiException( Status.MESSAGEBOX_INVALID );
				if( agree ) GiveClctItem( _user, friend, item );
				friend.m_OnedariAnswered.Add( _user.m_UserId );
				return Reply();
			}
			int zone = _req.GetInt( "sel_param1", 0 );
			HashSet<string> agreed;
			if( _user.m_FbAccount.Length == 0 ) throw new ApiException( Status.FB_UNREGISTER );
			if( friend.m_NorikaeAgree.TryGetValue( zone, out agreed ) == false ) throw new ApiException( Status.MESSAGEBOX_INVALID );
			if( agree ) agreed.Add( _user.m_FbAccount );
			else NorikaeDeclined( friend, zone ).Add( _user.m_FbAccount );
			return Reply();
		}

		// Each friend (a user id of this server) gets one life coin in the message box, once a day.
		private Dictionary<string, object> PresentLifeCoin( ApiRequest _req, UserState _user )
		{
			FbAccount( _req );
			List<string> ids = _req.GetAll( "sel_friendid[]" );
			if( ids.Count == 0 ) throw new ApiException( Status.FRIEND_ARG_ERROR );
			List<UserState> friends = new List<UserState>();
			foreach( string id in ids ){
				if( _user.m_LifeCoinSentTo.Contains( id ) ) throw new ApiException( Status.TICKET_ALREADY_PRESENT );
				friends.Add( Friend( id ) );
			}
			foreach( UserState friend in friends ){
				friend.AddMessage( PRESENT_TICKET, 0, 1, "A life coin from a friend." );
				_user.m_LifeCoinSentTo.Add( friend.m_UserId );
			}
			return Reply();
		}

		private int ClctItemId( ApiRequest _req )
		{
			int id = _req.GetInt( "sel_clctitemid", Status.COLLECT_ITEM_ARG_ERROR, Status.COLLECT_ITEM_INVALID );
			if( m_Data.CollectionItems().Exists( r => MasterData.Sym( r[ 0 ], "CI_" ) == id ) == false ) throw new ApiException( Status.COLLECT_ITEM_INVALID );
			return id;
		}

		/// <summary>
		/// Hands one of the user's collection items to a friend's message box, up to CLCT_PRESENT_MAX
		/// a day.
		/// </summary>
		private static void GiveClctItem( UserState _user, UserState _friend, int _id )
		{
			int num;
			_user.m_Clct.TryGetValue( _id, out num );
			if( num <= 0 ) throw new ApiException( Status.COLLECT_ITEM_SHORTAGE );
			if( _user.m_ClctPresentSent >= CLCT_PRESENT_MAX ) throw new ApiException( Status.COLLECT_ITEM_ALREADY_10PRESENT );
			_user.m_Clct[ _id ] = num - 1;
			_user.m_ClctPresentSent++;
			_friend.AddMessage( PRESENT_COLLECTION, _id, 1, "A collection item from a friend." );
		}

		private Dictionary<string, object> PresentClctItem( ApiRequest _req, UserState _user )
		{
			FbAccount( _req );
			UserState friend = Friend( _req.Get( "sel_friendid" ) );
			GiveClctItem( _user, friend, ClctItemId( _req ) );
			return Reply();
		}

		// One ask a day, which the user's friends see in their friend messages.
		private Dictionary<string, object> OnedariClctItem( ApiRequest _req, UserState _user )
		{
			FbAccount( _req );
			int id = ClctItemId( _req );
			if( _user.m_OnedariItem != 0 ) throw new ApiException( Status.COLLECT_ITEM_ALREADY_REQUEST );
			_user.m_OnedariItem = id;
			_user.m_OnedariAnswered.Clear();
			return Reply();
		}

		// The user and the friends the request names, by the scores the server recorded for the area
		// (the highest first). Everyone is in Ranking_info, so Personal_info names nobody (user_id 0).
		private Dictionary<string, object> GameRanking( ApiRequest _req, UserState _user )
		{
			int area = _req.GetInt( "sel_areaid", Status.AREA_ARG_ERROR, Status.AREA_INVALID );
			if( m_Data.AreaRow( area ) == null ) throw new ApiException( Status.AREA_INVALID );
			List<UserState> users = FbFriends( _req );
			users.Add( _user );
			List<Dictionary<string, object>> ranking = users.ConvertAll( u => RankRecord( _user, u, area ) );
			ranking.Sort( ( a, b ) => ( (int)b[ "area_score" ] ).CompareTo( (int)a[ "area_score" ] ) );
			for( int i = 0; i < ranking.Count; i++ ) ranking[ i ][ "rank" ] = i + 1;
			Dictionary<string, object> nobody = RankRecord( _user, _user, area );
			nobody[ "user_id" ] = "0";
			Dictionary<string, object> reply = Reply();
			reply[ "Personal_info" ]	= One( nobody );
			reply[ "Ranking_info" ]		= ranking.ConvertAll( r => (object)r );
			return reply;
		}

		private Dictionary<string, object> RankRecord( UserState _user, UserState _ranked, int _area )
		{
			Dictionary<string, object> rec = AreaRecord( _ranked, _area, false );
			rec.Remove( "area_star" );
			rec[ "rank" ]			= 0;
			rec[ "user_id" ]		= _ranked.m_UserId;
			rec[ "name" ]			= _ranked.m_Nickname;
			rec[ "picture" ]		= string.Empty;
			rec[ "trans_flag" ]		= _user.m_LifeCoinSentTo.Contains( _ranked.m_UserId ) ? 1 : 0;
			rec[ "avatar_head" ]	= _ranked.m_AvatarHead;
			rec[ "avatar_top" ]		= _ranked.m_AvatarTop;
			rec[ "avatar_bottom" ]	= _ranked.m_AvatarBottom;
			return rec;
		}

		//------------------------------------
		// zone transfer (乗り換え)
		//------------------------------------
		/// <summary>
		/// The PointChange row of the transfer point sent: its ID is the zone the point leaves
		/// (sel_zoneid, as the world map's point icon keeps it). None answers ZONE_INVALID.
		/// </summary>
		private string[] PointChangeRow( ApiRequest _req, out int _zone )
		{
			int world = _req.GetInt( "sel_worldid", Status.WORLD_ARG_ERROR, Status.WORLD_INVALID );
			_zone = _req.GetInt( "sel_zoneid", Status.ZONE_ARG_ERROR, Status.ZONE_INVALID );
			string[] row = PointChangeOf( world, _zone );
			if( row == null ) throw new ApiException( Status.ZONE_INVALID );
			return row;
		}

		private string[] PointChangeOf( int _world, int _zone )
		{
			string worldId = string.Format( "W_{0:00}", _world );
			return m_Data.PointChanges().Find( r => r[ 1 ] == worldId && MasterData.I( r[ 0 ] ) == _zone );
		}

		/// <summary>
		/// The zone of an area by the stage list (0 when the area has no stage).
		/// </summary>
		private int AreaZone( int _area )
		{
			string[] area = m_Data.AreaRow( _area );
			string[] stage = ( area == null ) ? null : m_Data.StageRow( area[ 1 ] );
			return ( stage == null ) ? 0 : MasterData.Sym( stage[ 9 ], "Z_" );
		}

		/// <summary>
		/// The transfer of the point is done: the zone of its Area01 is open.
		/// </summary>
		private bool Transferred( UserState _user, string[] _row )
		{
			return _user.m_ZoneOpen.Contains( AreaZone( MasterData.Sym( _row[ 3 ], "area_" ) ) );
		}

		private int WorldStars( UserState _user, string _worldId )
		{
			int stars = 0;
			foreach( string[] z in m_Data.Zones() ){
				if( z[ 1 ] == _worldId ) stars += ZoneStars( _user, z[ 0 ] );
			}
			return stars;
		}

		/// <summary>
		/// The transfer must not be done yet and the area before it must be cleared.
		/// </summary>
		private void CheckTransfer( UserState _user, string[] _row )
		{
			if( Transferred( _user, _row ) ) throw new ApiException( Status.ZONE_NOTRELASE );
			if( _user.Area( MasterData.Sym( _row[ 2 ], "area_" ) ).m_Clear == false ) throw new ApiException( Status.ZONE_TRANSFER_NOTRELASE );
		}

		/// <summary>
		/// Opens the zone of the row's Area01 and that area, gives the row's rewards and answers them.
		/// </summary>
		private Dictionary<string, object> OpenZone( UserState _user, string[] _row )
		{
			int area = MasterData.Sym( _row[ 3 ], "area_" );
			_user.m_ZoneOpen.Add( AreaZone( area ) );
			_user.m_AreaActive = Math.Max( _user.m_AreaActive, area );
			List<object> rewards = new List<object>();
			for( int i = 0; i < 3; i++ ){
				int kind = MasterData.Sym( _row[ 6 + i * 3 ], "PC_" );
				if( kind == 0 ) continue;
				int item = TailNumber( _row[ 7 + i * 3 ] ), num = MasterData.I( _row[ 8 + i * 3 ] );
				Grant( _user, AwardToPresent( kind ), item, num );
				Dictionary<string, object> rec = new Dictionary<string, object>();
				rec[ "reward_kind" ]	= kind;
				rec[ "reward_item" ]	= item;
				rec[ "reward_num" ]		= num;
				rewards.Add( rec );
			}
			Dictionary<string, object> reply = Reply();
			reply[ "Reward_info" ] = rewards;
			return reply;
		}

		private Dictionary<string, object> NorikaeInfo( ApiRequest _req, UserState _user )
		{
			int zone;
			string[] row = PointChangeRow( _req, out zone );
			HashSet<string> agree;
			_user.m_NorikaeAgree.TryGetValue( zone, out agree );
			List<string> friends = new List<string>( agree ?? new HashSet<string>() );
			Dictionary<string, object> rec = new Dictionary<string, object>();
			rec[ "star_num" ]			= WorldStars( _user, row[ 1 ] );
			rec[ "zone_norma" ]			= MasterData.I( row[ 4 ] );
			rec[ "zone_friend_norma" ]	= MasterData.I( row[ 5 ] );
			rec[ "agree_friend_num" ]	= friends.Count;
			for( int i = 0; i < 5; i++ ){
				rec[ "friend_id_" + ( i + 1 ) ]		= i < friends.Count ? friends[ i ] : "0";
				rec[ "friend_url_" + ( i + 1 ) ]	= string.Empty;
			}
			UserState.AreaState before = _user.Area( MasterData.Sym( row[ 2 ], "area_" ) );
			rec[ "free_time" ] = before.m_Clear ? TimeText( before.m_ClearTime.AddHours( NORIKAE_FREE_HOURS ) ) : "0";
			Dictionary<string, object> reply = Reply();
			reply[ "Norikae_info" ] = One( rec );
			return reply;
		}

		// By stars (is_timelimit 0), or free once NORIKAE_FREE_HOURS passed after the area before (1).
		private Dictionary<string, object> NorikaeNorma( ApiRequest _req, UserState _user )
		{
			int zone;
			string[] row = PointChangeRow( _req, out zone );
			CheckTransfer( _user, row );
			if( _req.GetInt( "is_timelimit", 0 ) == 1 ){
				DateTime free = _user.Area( MasterData.Sym( row[ 2 ], "area_" ) ).m_ClearTime.AddHours( NORIKAE_FREE_HOURS );
				if( DateTime.Now < free ) throw new ApiException( Status.ZONE_TRANSFER_BEFOREFREETIME );
			}else if( WorldStars( _user, row[ 1 ] ) < MasterData.I( row[ 4 ] ) ){
				throw new ApiException( Status.ZONE_TRANSFER_NOTQUOTA );
			}
			return OpenZone( _user, row );
		}

		private Dictionary<string, object> NorikaeSeishunCoin( ApiRequest _req, UserState _user )
		{
			int zone;
			string[] row = PointChangeRow( _req, out zone );
			CheckTransfer( _user, row );
			if( _user.SpendJewel( NORIKAE_JEWEL ) == false ) throw new ApiException( Status.JEWEL_SHORTAGE );
			return OpenZone( _user, row );
		}

		private Dictionary<string, object> NorikaeFriend( ApiRequest _req, UserState _user )
		{
			int zone;
			string[] row = PointChangeRow( _req, out zone );
			CheckTransfer( _user, row );
			HashSet<string> agree;
			_user.m_NorikaeAgree.TryGetValue( zone, out agree );
			if( agree == null || agree.Count < MasterData.I( row[ 5 ] ) ) throw new ApiException( Status.TRANSFER_SHORTAGE_ADMIT );
			return OpenZone( _user, row );
		}

		private Dictionary<string, object> NorikaeFriendAsk( ApiRequest _req, UserState _user )
		{
			FbAccount( _req );
			int zone;
			string[] row = PointChangeRow( _req, out zone );
			CheckTransfer( _user, row );
			if( _user.m_NorikaeAskedToday.Contains( zone ) ) throw new ApiException( Status.TRANSFER_ALREADY_REQUEST_TODAY );
			_user.m_NorikaeAskedToday.Add( zone );
			if( _user.m_NorikaeAgree.ContainsKey( zone ) == false ) _user.m_NorikaeAgree[ zone ] = new HashSet<string>();
			return Reply();
		}

		// Agrees to the asks of the users linked to the accounts sent (the three arrays go together).
		private Dictionary<string, object> NorikaeFriendAgree( ApiRequest _req, UserState _user )
		{
			List<string> worlds = _req.GetAll( "sel_worldid[]" );
			List<string> zones = _req.GetAll( "sel_zoneid[]" );
			List<string> friends = _req.GetAll( "sel_friendfb[]" );
			if( worlds.Count == 0 || worlds.Count != zones.Count || zones.Count != friends.Count ) throw new ApiException( Status.FRIEND_ARG_ERROR );
			for( int i = 0; i < friends.Count; i++ ){
				string id;
				if( friends[ i ] == "0" || m_Store.m_FbLinks.TryGetValue( friends[ i ], out id ) == false ) continue;
				HashSet<string> agree;
				if( m_Store.m_Users[ id ].m_NorikaeAgree.TryGetValue( MasterData.I( zones[ i ] ), out agree ) == false ) continue;
				if( _user.m_FbAccount.Length == 0 ) throw new ApiException( Status.FB_UNREGISTER );
				if( agree.Add( _user.m_FbAccount ) == false ) throw new ApiException( Status.TRANSFER_ALREADY_ADMIT );
			}
			return Reply();
		}

		// The asks (norikae_friend_ask) of the other linked users whose transfer is still to do and
		// that this user has not agreed to yet.
		private Dictionary<string, object> NorikaeAsk( ApiRequest _req, UserState _user )
		{
			FbAccount( _req );
			List<object> asks = new List<object>();
			foreach( UserState friend in m_Store.m_Users.Values ){
				if( friend == _user || friend.m_MovedOut || friend.m_FbAccount.Length == 0 ) continue;
				foreach( KeyValuePair<int, HashSet<string>> ask in friend.m_NorikaeAgree ){
					string[] row = m_Data.PointChanges().Find( r => MasterData.I( r[ 0 ] ) == ask.Key );
					if( row == null || ask.Value.Contains( _user.m_FbAccount ) || Transferred( friend, row ) ) continue;
					Dictionary<string, object> rec = new Dictionary<string, object>();
					rec[ "user_id" ]	= friend.m_UserId;
					rec[ "fb_account" ]	= friend.m_FbAccount;
					rec[ "name" ]		= friend.m_Nickname;
					rec[ "picture" ]	= string.Empty;
					rec[ "world_id" ]	= MasterData.Sym( row[ 1 ], "W_" );
					rec[ "area_id" ]	= MasterData.Sym( row[ 3 ], "area_" );
					asks.Add( rec );
				}
			}
			Dictionary<string, object> reply = Reply();
			reply[ "Ask_info" ] = asks;
			return reply;
		}

		//------------------------------------
		// collection
		//------------------------------------
		/// <summary>
		/// The series whose items the user all holds and whose reward is not taken yet.
		/// </summary>
		private List<int> CompleteSeries( UserState _user )
		{
			List<int> list = new List<int>();
			List<string[]> items = m_Data.CollectionItems();
			foreach( string[] s in m_Data.CollectionSeries() ){
				int id = MasterData.Sym( s[ 0 ], "CS_" );
				if( s[ 6 ] != "1" || _user.m_ClctSeriesGot.Contains( id ) ) continue;
				if( SeriesComplete( _user, s[ 0 ], items ) ) list.Add( id );
			}
			return list;
		}

		private static bool SeriesComplete( UserState _user, string _seriesId, List<string[]> _items )
		{
			bool any = false;
			foreach( string[] item in _items ){
				if( item[ 3 ] != _seriesId ) continue;
				any = true;
				int num;
				_user.m_Clct.TryGetValue( MasterData.Sym( item[ 0 ], "CI_" ), out num );
				if( num <= 0 ) return false;
			}
			return any;
		}

		private Dictionary<string, object> Collection( ApiRequest _req, UserState _user )
		{
			List<object> series = new List<object>();
			foreach( string[] s in m_Data.CollectionSeries() ){
				int id = MasterData.Sym( s[ 0 ], "CS_" );
				Dictionary<string, object> rec = new Dictionary<string, object>();
				rec[ "clctseriese_id" ]		= id;
				rec[ "compaward_get_flag" ]	= _user.m_ClctSeriesGot.Contains( id ) ? 1 : 0;
				series.Add( rec );
			}
			Dictionary<string, object> reply = Reply();
			reply[ "Item_info" ]	= ClctList( _user, true );
			reply[ "Seriese_info" ]	= series;
			return reply;
		}

		// Takes the reward of each finished series sent.
		private Dictionary<string, object> CollectionKakunin( ApiRequest _req, UserState _user )
		{
			List<string> ids = _req.GetAll( "sel_clctserieseid[]" );
			if( ids.Count == 0 ) throw new ApiException( Status.COLLECT_SERIES_ARG_ERROR );
			List<string[]> items = m_Data.CollectionItems();
			List<string[]> series = new List<string[]>();
			foreach( string text in ids ){
				int id = MasterData.I( text );
				string[] s = m_Data.CollectionSeries().Find( r => MasterData.Sym( r[ 0 ], "CS_" ) == id );
				if( s == null || s[ 6 ] != "1" ) throw new ApiException( Status.COLLECT_SERIES_INVALID );
				if( _user.m_ClctSeriesGot.Contains( id ) ) throw new ApiException( Status.COLLECT_SERIES_COMP_GET );
				if( SeriesComplete( _user, s[ 0 ], items ) == false ) throw new ApiException( Status.COLLECT_SERIES_NOTCOMP );
				series.Add( s );
			}
			List<object> comp = new List<object>();
			foreach( string[] s in series ){
				int id = MasterData.Sym( s[ 0 ], "CS_" );
				_user.m_ClctSeriesGot.Add( id );
				Grant( _user, AwardToPresent( MasterData.Sym( s[ 3 ], "PC_" ) ), TailNumber( s[ 4 ] ), MasterData.I( s[ 5 ] ) );
				Dictionary<string, object> rec = new Dictionary<string, object>();
				rec[ "clctseriese_id" ] = id;
				comp.Add( rec );
			}
			Dictionary<string, object> reply = Reply();
			reply[ "Comp_info" ] = comp;
			return reply;
		}
	}
}
