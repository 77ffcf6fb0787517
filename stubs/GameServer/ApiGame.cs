// Stand-in for the game's server: the APIs of a stage's play, from game_start to game_result.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace GameServer
{
	public partial class Server
	{
		// NWGameStart.ItemType
		private const int PUT_GOLD			= 1;
		private const int PUT_BALL			= 2;
		private const int PUT_COLLECTION	= 3;
		private const int PUT_ITEM			= 4;

		private const int CONTINUE_JEWEL	= 5;
		private const int CAPSULE_NUM		= 9;	// the capsules WinCapsule lays out

		private void SetupGame()
		{
			Add( "get_stage_hash.php", StageHash );
			Add( "game_start.php", GameStart );
			Add( "game_result.php", GameResult );
			Add( "game_retry.php", GameRetry );
			Add( "game_continue.php", GameContinue );
			Add( "game_reset.php", GameReset );
			Add( "item_use_game.php", ItemUseGame );
			Add( "game_reward_choice.php", GameRewardChoice );
		}

		//------------------------------------
		// common
		//------------------------------------
		/// <summary>
		/// request_hash as the client's uint; 0 when none is sent.
		/// </summary>
		private static uint RequestHash( ApiRequest _req )
		{
			uint hash;
			if( uint.TryParse( _req.Get( "request_hash" ), NumberStyles.Integer, CultureInfo.InvariantCulture, out hash ) ) return hash;
			return 0;
		}

		/// <summary>
		/// A game must have been started; a stage sent must be the started one.
		/// </summary>
		private static void CheckStageField( ApiRequest _req, UserState _user )
		{
			if( _user.m_GotoArea == 0 ) throw new ApiException( Status.AREA_FLAG_INVALID );
			string stage = _req.Get( "sel_stageid" );
			if( string.IsNullOrEmpty( stage ) == false && MasterData.I( stage ) != _user.m_GotoStage ) throw new ApiException( Status.STAGE_INVALID );
		}

		/// <summary>
		/// The area's level (1..3) of a sel_level value; 0 counts as 1.
		/// </summary>
		private static int Level( int _level )
		{
			return Math.Min( 3, Math.Max( 1, _level ) );
		}

		/// <summary>
		/// A reply kept under its request_hash, answered again (HASH_ID_PROCESSED) when the same hash
		/// comes back.
		/// </summary>
		private static Dictionary<string, object> Done( UserState _user, string _api, uint _hash )
		{
			Dictionary<string, object> reply;
			if( _hash == 0 || _user.m_DoneReply.TryGetValue( _api + _hash, out reply ) == false ) return null;
			Dictionary<string, object> again = new Dictionary<string, object>( reply );
			again[ "Status" ] = (int)Status.HASH_ID_PROCESSED;
			return again;
		}

		private static void KeepDone( UserState _user, string _api, uint _hash, Dictionary<string, object> _reply )
		{
			if( _hash != 0 ) _user.m_DoneReply[ _api + _hash ] = _reply;
		}

		//------------------------------------
		// stage
		//------------------------------------
		// The hashes of the stage's last continue, item use and item buy (0 when none), so a
		// resumed client can tell which of its requests went through.
		private Dictionary<string, object> StageHash( ApiRequest _req, UserState _user )
		{
			int stage = _req.GetInt( "sel_stageid", Status.STAGE_ARG_ERROR, Status.STAGE_INVALID );
			if( stage < 1 || stage > 5 ) throw new ApiException( Status.STAGE_INVALID );
			bool same = ( _user.m_GotoArea != 0 && _user.m_GotoStage == stage );
			Dictionary<string, object> rec = new Dictionary<string, object>();
			// Sent as the signed int of the same bits, which the client's int parse then casts back.
			rec[ "continue" ]	= same ? unchecked( (int)_user.m_HashContinue ) : 0;
			rec[ "item_use" ]	= same ? unchecked( (int)_user.m_HashItemUse ) : 0;
			rec[ "item_buy" ]	= same ? unchecked( (int)_user.m_HashItemBuy ) : 0;
			Dictionary<string, object> reply = Reply();
			reply[ "Hash_info" ] = One( rec );
			return reply;
		}

		// Stage 1 starts a run of the area and costs the level's UseTicket (and the friend's gold);
		// each later stage needs the one before cleared in this run.
		private Dictionary<string, object> GameStart( ApiRequest _req, UserState _user )
		{
			uint hash = RequestHash( _req );
			Dictionary<string, object> done = Done( _user, "start", hash );
			if( done != null ) return done;

			int area = _req.GetInt( "sel_areaid", Status.AREA_ARG_ERROR, Status.AREA_INVALID );
			string[] row = m_Data.AreaRow( area );
			if( row == null ) throw new ApiException( Status.AREA_INVALID );
			// An event area is open while its event is live, whatever the story's order.
			string[] ev = m_Data.EventRow( area );
			if( ev == null ? area > _user.m_AreaActive : EventLive( ev ) == false ) throw new ApiException( Status.AREA_NOTRELASE );
			int stage = _req.GetInt( "sel_stageid", Status.STAGE_ARG_ERROR, Status.STAGE_INVALID );
			int level = Level( _req.GetInt( "sel_level", 0 ) );
			int stageNum = MasterData.I( row[ 20 + level ] );
			if( stage < 1 || stage > stageNum ) throw new ApiException( Status.STAGE_INVALID );
			// The started stage may be sent again: the client reloads it for a retry or a continue.
			bool again = ( _user.m_GotoArea == area && _user.m_GotoStage == stage && _user.m_GotoStageClear == false );
			if( stage > 1 && again == false && ( _user.m_GotoArea != area || _user.m_GotoStage != stage - 1 || _user.m_GotoStageClear == false ) ){
				throw new ApiException( Status.STAGE_NOTRELASE );
			}

			Dictionary<uint, UserState.PutItem> puts = new Dictionary<uint, UserState.PutItem>();
			foreach( string json in _req.GetAll( "put_items[]" ) ){
				uint id;
				UserState.PutItem put = new UserState.PutItem();
				if( uint.TryParse( JsonField( json, "hash_id" ), out id ) == false ) throw new ApiException( Status.HASH_ID_INVALID );
				put.m_ItemType		= MasterData.I( JsonField( json, "item_type" ) );
				put.m_ItemParam		= MasterData.I( JsonField( json, "item_param" ) );
				put.m_CapsuleType	= MasterData.I( JsonField( json, "capsule_type" ) );
				puts[ id ] = put;
			}

			if( stage == 1 ){
				int ticket = MasterData.I( ev == null ? row[ 23 + level ] : ev[ 6 ] );
				int jewel = ( ev == null ) ? 0 : MasterData.I( ev[ 7 ] );
				int friend = _req.GetInt( "sel_friend", 0 );
				int gold = 0;
				if( friend >= 2 && friend <= 4 ){
					string[] stageRow = m_Data.StageRow( row[ 1 ] );
					gold = ( stageRow == null ) ? 0 : MasterData.I( stageRow[ 19 + friend - 2 ] );
				}
				if( _user.m_Ticket < ticket ) throw new ApiException( Status.TICKET_SHORTAGE );
				if( _user.m_Gold < gold ) throw new ApiException( Status.GOLD_USEOVER );
				if( _user.SpendJewel( jewel ) == false ) throw new ApiException( Status.JEWEL_SHORTAGE );
				if( _user.m_Ticket >= UserState.TICKET_MAX ) _user.m_TicketBase = DateTime.Now;
				_user.m_Ticket -= ticket;
				_user.m_Gold -= gold;
				_user.m_RunScore = new int[ 5 ];
				_user.m_RunStar = new bool[ 5 ];
			}
			_user.m_GotoArea = area;
			_user.m_GotoStage = stage;
			_user.m_GotoStageClear = false;
			_user.m_PlayLevel = level;
			_user.m_PutItems = puts;
			_user.m_HashContinue = 0;
			_user.m_HashItemUse = 0;
			_user.m_HashItemBuy = 0;

			Dictionary<string, object> u = RecoveryRecord( _user, DateTime.Now );
			u[ "user_ticket" ]		= _user.m_Ticket;
			u[ "user_ticket_max" ]	= UserState.TICKET_MAX;
			u[ "user_gold" ]		= _user.m_Gold;
			u[ "user_coin" ]		= _user.Jewel;
			Dictionary<string, object> a = new Dictionary<string, object>();
			a[ "area_id" ]		= area;
			a[ "level" ]		= level;
			a[ "stage_num" ]	= stageNum;
			Dictionary<string, object> reply = Reply();
			reply[ "User_info" ]	= One( u );
			reply[ "Area_info" ]	= One( a );
			reply[ "Reward_info" ]	= StartRewards( _user, area, stage, row, level );
			KeepDone( _user, "start", hash, reply );
			return reply;
		}

		/// <summary>
		/// A value of the flat JSON objects put_items[] carries ({"hash_id":"12",...}); null when absent.
		/// </summary>
		private static string JsonField( string _json, string _name )
		{
			Match m = Regex.Match( _json ?? string.Empty, "\"" + _name + "\"\\s*:\\s*\"?([^\",}]*)\"?" );
			return m.Success ? m.Groups[ 1 ].Value : null;
		}

		// Records the stage's score and clear, gives what the player picked up, and on the area's
		// last stage (or a stage not cleared) ends the run.
		private Dictionary<string, object> GameResult( ApiRequest _req, UserState _user )
		{
			uint hash = RequestHash( _req );
			Dictionary<string, object> done = Done( _user, "result", hash );
			if( done != null ) return done;

			int mission	= _req.GetInt( "mission_clear", Status.MISSION_CLEAR_ERROR, Status.MISSION_CLEAR_INVALID );
			int score	= _req.GetInt( "get_score", Status.SCORE_ARG_ERROR, Status.SCORE_INVALID );
			int area	= _req.GetInt( "goto_area_id", Status.AREA_ARG_ERROR, Status.AREA_INVALID );
			int stage	= _req.GetInt( "goto_stage_id", Status.STAGE_ARG_ERROR, Status.STAGE_INVALID );
			int clear	= _req.GetInt( "clear_flag", Status.CLEAR_FLAG_ARG_ERROR, Status.CLEAR_FLAG_INVALID );
			int peoples	= _req.GetInt( "get_peoples", Status.PEOPLES_ARG_ERROR, Status.PEOPLES_INVALID );
			int steps	= _req.GetInt( "get_steps", Status.STEPS_ARG_ERROR, Status.STEPS_INVALID );
			if( mission != 0 && mission != 1 ) throw new ApiException( Status.MISSION_CLEAR_INVALID );
			if( clear != 0 && clear != 1 ) throw new ApiException( Status.CLEAR_FLAG_INVALID );
			if( score < 0 ) throw new ApiException( Status.SCORE_INVALID );
			if( peoples < 0 ) throw new ApiException( Status.PEOPLES_INVALID );
			if( steps < 0 ) throw new ApiException( Status.STEPS_INVALID );
			if( _user.m_GotoArea == 0 || area != _user.m_GotoArea ) throw new ApiException( Status.AREA_FLAG_INVALID );
			if( stage != _user.m_GotoStage ) throw new ApiException( Status.STAGE_INVALID );

			List<UserState.PutItem> picked = new List<UserState.PutItem>();
			foreach( string text in _req.GetAll( "picked_itemid[]" ) ){
				uint id;
				UserState.PutItem put;
				if( uint.TryParse( text, out id ) == false || _user.m_PutItems.TryGetValue( id, out put ) == false ) throw new ApiException( Status.HASH_ID_INVALID );
				picked.Add( put );
			}
			int gold = 0;
			List<object> clct = new List<object>();
			List<object> capsule = new List<object>();
			foreach( UserState.PutItem put in picked ){
				if( put.m_CapsuleType != 0 ){
					// The capsule's content is drawn later through game_reward_choice.
					_user.m_CapsuleNum++;
					Dictionary<string, object> c = new Dictionary<string, object>();
					c[ "item_type" ]	= 0;
					c[ "item_param" ]	= 0;
					capsule.Add( c );
					continue;
				}
				switch( put.m_ItemType ){
				case PUT_GOLD:			gold += put.m_ItemParam; break;
				case PUT_BALL:			Grant( _user, PRESENT_BALL, put.m_ItemParam, 1 ); break;
				case PUT_ITEM:			Grant( _user, PRESENT_ITEM, put.m_ItemParam, 1 ); break;
				case PUT_COLLECTION:
					{
						_user.AddClct( put.m_ItemParam, 1 );
						Dictionary<string, object> c = new Dictionary<string, object>();
						c[ "clctitem_id" ]	= put.m_ItemParam;
						c[ "clctitem_num" ]	= _user.m_Clct[ put.m_ItemParam ];
						clct.Add( c );
					}
					break;
				}
			}
			_user.AddGold( gold );
			_user.m_PutItems.Clear();
			_user.m_TotalScore += score;
			_user.m_TotalPeoples += peoples;
			_user.m_TotalSteps += steps;

			if( clear == 1 ){
				_user.m_RunScore[ stage - 1 ] = score;
				_user.m_RunStar[ stage - 1 ] = ( mission == 1 );
				_user.m_GotoStageClear = true;
			}
			string[] row = m_Data.AreaRow( area );
			int stageNum = MasterData.I( row[ 20 + _user.m_PlayLevel ] );
			if( clear == 1 && stage >= stageNum ){
				ClearArea( _user, area, row );
				ClearEvent( _user, area );
			}
			if( clear == 0 || stage >= stageNum ){
				_user.m_BeforeArea = area;
				_user.m_BeforeStage = stage;
				_user.m_BeforeLevel = _user.m_PlayLevel;
				_user.m_GotoArea = 0;
				_user.m_GotoStage = 0;
				_user.m_GotoStageClear = false;
			}

			List<object> stageScore = new List<object>(), stageStar = new List<object>(), zero = new List<object>();
			for( int i = 0; i < 5; i++ ){
				stageScore.Add( _user.m_RunScore[ i ] );
				stageStar.Add( _user.m_RunStar[ i ] ? 1 : 0 );
				zero.Add( 0 );
			}
			Dictionary<string, object> result = new Dictionary<string, object>();
			result[ "stage_score" ]	= stageScore;
			result[ "stage_star" ]	= stageStar;
			result[ "clctitem" ]	= clct;
			result[ "capsule" ]		= capsule;
			result[ "gold" ]		= gold;
			result[ "bonus_score" ]	= zero;
			result[ "bonus_gold" ]	= new List<object>( zero );
			result[ "bonus_tama" ]	= new List<object>();

			Dictionary<string, object> u = new Dictionary<string, object>();
			u[ "user_gold" ]		= _user.m_Gold;
			u[ "total_score" ]		= _user.m_TotalScore;
			u[ "total_peoples" ]	= _user.m_TotalPeoples;
			u[ "total_steps" ]		= _user.m_TotalSteps;
			Dictionary<string, object> a = new Dictionary<string, object>();
			a[ "area_id" ]		= area;
			a[ "area_star" ]	= stageStar;
			int sum = 0;
			foreach( int s in _user.m_RunScore ) sum += s;
			a[ "area_score" ]	= sum;

			Dictionary<string, object> reply = Reply();
			reply[ "Result_info" ]		= One( result );
			reply[ "User_info" ]		= One( u );
			reply[ "Clctitem_info" ]	= ClctList( _user, false );
			reply[ "Area_info" ]		= One( a );
			reply[ "Tama_info" ]		= TamaList( _user );
			KeepDone( _user, "result", hash, reply );
			return reply;
		}

		/// <summary>
		/// The bonuses of an AreaMaster row (none for no row) at a level: item_type (the PC_ kind, which is
		/// NWEventList.RewardType too), item_id, item_num.
		/// </summary>
		private static List<Dictionary<string, object>> AreaBonuses( string[] _row, int _level )
		{
			List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
			for( int b = 0; _row != null && b < 3; b++ ){
				int kind = MasterData.Sym( _row[ 6 + b * 5 ], "PC_" );
				if( kind == 0 ) continue;
				Dictionary<string, object> rec = new Dictionary<string, object>();
				rec[ "item_type" ]	= kind;
				rec[ "item_id" ]	= TailNumber( _row[ 7 + b * 5 ] );
				rec[ "item_num" ]	= MasterData.I( _row[ 7 + b * 5 + Level( _level ) ] );
				list.Add( rec );
			}
			return list;
		}

		/// <summary>
		/// The area's clear rewards at the level, shown at the start of its first stage while they are still to be won.
		/// </summary>
		private static List<object> StartRewards( UserState _user, int _area, int _stage, string[] _row, int _level )
		{
			List<object> list = new List<object>();
			if( _stage != 1 || _user.Area( _area ).m_Clear ) return list;
			foreach( Dictionary<string, object> bonus in AreaBonuses( _row, _level ) ){
				Dictionary<string, object> rec = new Dictionary<string, object>();
				rec[ "reward_kind" ]	= bonus[ "item_type" ];
				rec[ "reward_item" ]	= bonus[ "item_id" ];
				rec[ "reward_num" ]		= bonus[ "item_num" ];
				list.Add( rec );
			}
			return list;
		}

		private void GrantBonus( UserState _user, Dictionary<string, object> _bonus )
		{
			Grant( _user, AwardToPresent( (int)_bonus[ "item_type" ] ), (int)_bonus[ "item_id" ], (int)_bonus[ "item_num" ] );
		}

		/// <summary>
		/// Keeps the run's best scores and stars, gives the area's bonuses on its first clear and
		/// opens the next area when its zone is open (or when there is no next area).
		/// </summary>
		private void ClearArea( UserState _user, int _area, string[] _row )
		{
			UserState.AreaState a = _user.Area( _area );
			int stages = 0;
			for( int i = 0; i < 5; i++ ){
				a.m_StageScore[ i ] = Math.Max( a.m_StageScore[ i ], _user.m_RunScore[ i ] );
				a.m_StageStar[ i ] |= _user.m_RunStar[ i ];
				if( _user.m_RunScore[ i ] > 0 || _user.m_RunStar[ i ] ) stages = i + 1;
			}
			a.m_StageNum = Math.Max( a.m_StageNum, Math.Max( stages, _user.m_GotoStage ) );
			a.m_ClearTime = DateTime.Now;
			if( a.m_Clear == false ){
				foreach( Dictionary<string, object> bonus in AreaBonuses( _row, _user.m_PlayLevel ) ) GrantBonus( _user, bonus );
				a.m_RewardAccept = true;
			}
			a.m_Clear = true;
			if( _area == _user.m_AreaActive && ( m_Data.AreaRow( _area + 1 ) == null || _user.m_ZoneOpen.Contains( AreaZone( _area + 1 ) ) ) ){
				_user.m_AreaActive = _area + 1;
			}
		}

		/// <summary>
		/// An event area's clear (ClearArea has kept it): up to the event's reward_max, its reward is given, at once
		/// or as the capsules (reward_select) the user then opens through game_reward_choice.
		/// </summary>
		private void ClearEvent( UserState _user, int _area )
		{
			string[] row = m_Data.EventRow( _area );
			if( row == null ) return;
			UserState.AreaState ev = _user.Area( _area );
			int max = MasterData.I( row[ 19 ] );
			if( max > 0 && ev.m_RewardCount >= max ) return;
			ev.m_RewardCount++;
			int capsules = MasterData.I( row[ 26 ] );
			_user.m_CapsuleNum += capsules;
			if( capsules == 0 ) foreach( Dictionary<string, object> reward in EventRewards( row ) ) GrantBonus( _user, reward );
		}

		/// <summary>
		/// The rewards of an Event row (type 0 for none), in the form of AreaBonuses.
		/// </summary>
		private static List<Dictionary<string, object>> EventRewards( string[] _row )
		{
			List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
			for( int r = 0; r < 3; r++ ){
				int kind = MasterData.I( _row[ 10 + r * 3 ] );
				if( kind == 0 ) continue;
				Dictionary<string, object> rec = new Dictionary<string, object>();
				rec[ "item_type" ]	= kind;
				rec[ "item_id" ]	= MasterData.I( _row[ 11 + r * 3 ] );
				rec[ "item_num" ]	= MasterData.I( _row[ 12 + r * 3 ] );
				list.Add( rec );
			}
			return list;
		}

		// Plays the started stage again: one ticket (use_recovery 0) or one life coin (1).
		private Dictionary<string, object> GameRetry( ApiRequest _req, UserState _user )
		{
			uint hash = RequestHash( _req );
			Dictionary<string, object> done = Done( _user, "retry", hash );
			if( done != null ) return done;
			_req.GetInt( "sel_stageid", Status.STAGE_ARG_ERROR, Status.STAGE_INVALID );
			CheckStageField( _req, _user );
			int use = _req.GetInt( "use_recovery", 0 );
			if( use == 0 ){
				if( _user.m_Ticket < 1 ) throw new ApiException( Status.TICKET_SHORTAGE );
				if( _user.m_Ticket >= UserState.TICKET_MAX ) _user.m_TicketBase = DateTime.Now;
				_user.m_Ticket--;
			}else if( use == 1 ){
				if( _user.m_LifeCoin < 1 ) throw new ApiException( Status.TICKET_SHORTAGE );
				_user.m_LifeCoin--;
			}else{
				throw new ApiException( Status.TICKET_INVALID );
			}
			_user.m_GotoStageClear = false;

			Dictionary<string, object> u = RecoveryRecord( _user, DateTime.Now );
			u[ "user_ticket" ]		= _user.m_Ticket;
			u[ "user_ticket_max" ]	= UserState.TICKET_MAX;
			u[ "life_coin" ]		= _user.m_LifeCoin;
			u[ "seishun_coin" ]		= _user.Jewel;
			u[ "ad_recovery_flag" ]	= _user.m_AdRecovery;
			Dictionary<string, object> reply = Reply();
			reply[ "User_info" ] = One( u );
			KeepDone( _user, "retry", hash, reply );
			return reply;
		}

		// Goes on after a game over: after an ad (use_ad 1, AD_RETRY_MAX a day) or for jewels.
		private Dictionary<string, object> GameContinue( ApiRequest _req, UserState _user )
		{
			CheckStageField( _req, _user );
			uint hash = RequestHash( _req );
			if( hash != 0 && hash == _user.m_HashContinue ) return Reply( Status.HASH_ID_PROCESSED );
			if( _req.GetInt( "use_ad", 0 ) == 1 ){
				if( _user.m_AdRetry >= UserState.AD_RETRY_MAX ) throw new ApiException( Status.AD_RETRY_ALREADY_USED );
				_user.m_AdRetry++;
			}else if( _user.SpendJewel( CONTINUE_JEWEL ) == false ){
				throw new ApiException( Status.JEWEL_SHORTAGE );
			}
			if( hash != 0 ) _user.m_HashContinue = hash;
			return Reply();
		}

		// Throws away the started game of the area (nothing started: nothing to do).
		private Dictionary<string, object> GameReset( ApiRequest _req, UserState _user )
		{
			int area = _req.GetInt( "sel_areaid", Status.AREA_ARG_ERROR, Status.AREA_INVALID );
			if( _user.m_GotoArea == 0 ) return Reply();
			if( area != _user.m_GotoArea ) throw new ApiException( Status.AREA_FLAG_INVALID );
			_user.m_GotoArea = 0;
			_user.m_GotoStage = 0;
			_user.m_GotoStageClear = false;
			_user.m_PutItems.Clear();
			return Reply();
		}

		// Uses one held item in the started stage; the hash of the stage's last use sent again is
		// answered HASH_ID_PROCESSED without using another.
		private Dictionary<string, object> ItemUseGame( ApiRequest _req, UserState _user )
		{
			int id = ItemId( _req );
			CheckStageField( _req, _user );
			uint hash = RequestHash( _req );
			UserState.ItemState item = _user.Item( id );
			Status status = Status.SUCCESS;
			if( hash != 0 && hash == _user.m_HashItemUse ){
				status = Status.HASH_ID_PROCESSED;
			}else{
				if( item.m_Num <= 0 ) throw new ApiException( Status.ITEM_NUM_ZERO );
				item.m_Num--;
				if( hash != 0 ) _user.m_HashItemUse = hash;
			}
			Dictionary<string, object> rec = new Dictionary<string, object>();
			rec[ "item_id" ]	= id;
			rec[ "item_num" ]	= item.m_Num;
			Dictionary<string, object> reply = Reply( status );
			reply[ "Item_info" ] = One( rec );
			return reply;
		}

		// Opens the capsules picked up in stages or given by an event, the ones the player chose out of CAPSULE_NUM:
		// each holds a bonus of the area played last (AreaMaster, at its level; an event's rewards), in turn; the
		// others show what they held.
		private Dictionary<string, object> GameRewardChoice( ApiRequest _req, UserState _user )
		{
			uint hash = RequestHash( _req );
			Dictionary<string, object> done = Done( _user, "lot", hash );
			if( done != null ) return done;
			string[] ev = m_Data.EventRow( _user.m_BeforeArea );
			List<Dictionary<string, object>> prizes = ( ev != null ) ? EventRewards( ev ) : AreaBonuses( m_Data.AreaRow( _user.m_BeforeArea ), _user.m_BeforeLevel );
			if( _user.m_CapsuleNum <= 0 || prizes.Count == 0 ) throw new ApiException( Status.EVENT_REWARD_NO_SELECT );
			List<object> hit = new List<object>(), off = new List<object>();
			for( int i = 0; i < CAPSULE_NUM; i++ ){
				Dictionary<string, object> prize = prizes[ i % prizes.Count ];
				if( i < _user.m_CapsuleNum ){
					GrantBonus( _user, prize );
					hit.Add( prize );
				}else{
					off.Add( prize );
				}
			}
			_user.m_CapsuleNum = 0;

			Dictionary<string, object> u = new Dictionary<string, object>();
			u[ "seishun_coin" ]	= _user.Jewel;
			u[ "life_coin" ]	= _user.m_LifeCoin;
			u[ "gold" ]			= _user.m_Gold;
			Dictionary<string, object> reply = Reply();
			reply[ "User_info" ]	= One( u );
			reply[ "Item_info" ]	= ItemList( _user );
			reply[ "Tama_info" ]	= TamaList( _user );
			reply[ "Hit_lot" ]		= hit;
			reply[ "Off_lot" ]		= off;
			reply[ "Reward_info" ]	= new List<object>( hit );
			KeepDone( _user, "lot", hash, reply );
			return reply;
		}
	}
}
