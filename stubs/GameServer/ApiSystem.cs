// Stand-in for the game's server: the APIs for master data, maps, server state and switches.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>
		/// The asset bundles the client lists (AssetBundleManager.ID); their URLs lead back here and
		/// come back empty, as no art exists.
		/// </summary>
		private static readonly string[] ASSET_IDS = {
			"AUDIO_BGM", "AUDIO_SE", "AVATAR_A_000", "ATLAS_TUTORIAL_000", "TEXTURE_TUTORIAL_000",
			"ATLAS_MENU_WORLD01", "TEXTURE_MENU_WORLD01",
		};
		private const int API_VERSION = 1;

		private void SetupSystem()
		{
			Add( "game_server_state.php", GameServerState, false );
			Add( "maintenance_check.php", MaintenanceCheck, false );
			Add( "get_ad_delivery.php", AdDelivery, false );
			Add( "get_csvhash.php", CsvHash, false );
			Add( "get_csvfile.php", CsvFile, false );
			Add( "get_mapdata.php", MapData );
		}

		// notice host api/game_server_state.php: Status only (MAINTENANCE is answered before this).
		private Dictionary<string, object> GameServerState( ApiRequest _req, UserState _user )
		{
			return Reply();
		}

		private Dictionary<string, object> MaintenanceCheck( ApiRequest _req, UserState _user )
		{
			Dictionary<string, object> reply = Reply();
			reply[ "Mainte_info" ] = "0";
			return reply;
		}

		// Ads off, gift codes on, purchases open, no au sandbox.
		private Dictionary<string, object> AdDelivery( ApiRequest _req, UserState _user )
		{
			Dictionary<string, object> rec = new Dictionary<string, object>();
			rec[ "ad_delivery_flag" ]	= "0";
			rec[ "option0_flag" ]		= "0";
			rec[ "option1_flag" ]		= "0";
			rec[ "option2_flag" ]		= "1";
			rec[ "option3_flag" ]		= "0";
			Dictionary<string, object> reply = Reply();
			reply[ "AdDelivery_info" ] = One( rec );
			return reply;
		}

		private Dictionary<string, object> CsvHash( ApiRequest _req, UserState _user )
		{
			Dictionary<object, object> hash = new Dictionary<object, object>();
			foreach( KeyValuePair<string, string> kv in m_Data.m_FileMD5 ) hash[ kv.Key ] = kv.Value;

			List<object> assets = new List<object>();
			foreach( string id in ASSET_IDS ){
				Dictionary<string, object> rec = new Dictionary<string, object>();
				rec[ "ID" ]			= id;
				rec[ "URLName" ]	= "http://app.game.example/assetbundle/android/" + id + ".unity3d";
				rec[ "Version" ]	= 1;
				assets.Add( rec );
			}
			Dictionary<string, object> reply = Reply();
			reply[ "Hash" ]			= hash;
			reply[ "AssetConf" ]	= assets;
			reply[ "ApiVer" ]		= API_VERSION;
			reply[ "MapRev" ]		= MasterData.MAP_REVISION;
			reply[ "MinMapRev" ]	= MasterData.MAP_REVISION;
			return reply;
		}

		private Dictionary<string, object> CsvFile( ApiRequest _req, UserState _user )
		{
			string name = _req.Get( "sel_filename" );
			if( string.IsNullOrEmpty( name ) ) throw new ApiException( Status.TSV_ARG_ERROR );
			string text = m_Data.GetFile( name );
			if( text == null ) throw new ApiException( Status.TSV_INVALID );
			Dictionary<string, object> reply = Reply();
			reply[ "CSV_info" ] = text;
			return reply;
		}

		// One map block, "<map_AAAA_SS>" to "</map_AAAA_SS>", at the one revision there is.
		private Dictionary<string, object> MapData( ApiRequest _req, UserState _user )
		{
			string name = _req.Get( "sel_mapname" );
			if( string.IsNullOrEmpty( name ) ) throw new ApiException( Status.TSV_ARG_ERROR );
			string body;
			if( m_Data.m_MapBody.TryGetValue( name, out body ) == false ) throw new ApiException( Status.TSV_INVALID );
			Dictionary<string, object> reply = Reply();
			reply[ "Data_body" ]	= body;
			reply[ "Data_sub" ]		= new Dictionary<object, object>();
			reply[ "Revision" ]		= MasterData.MAP_REVISION;
			return reply;
		}
	}
}
