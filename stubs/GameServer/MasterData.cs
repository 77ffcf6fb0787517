// Stand-in for the game's server: the master data it serves and reads, loaded from data/.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace GameServer
{
	/// <summary>
	/// The files of data/: the client's tables (app/, menu/, game/, each served under its table's
	/// m_filename, i.e. the path without ".tsv") with their MD5, the stage maps cut out of
	/// game/csvdata/MapData, and the rows of the tables the server itself reads (server/ holds the
	/// ones no client table has: products, campaigns, challenges, events).
	/// </summary>
	public class MasterData
	{
		public const string MAPDATA_FILE	= "game/csvdata/MapData";
		public const int	MAP_REVISION	= 1;

		public string							m_Root;
		public Dictionary<string, string>		m_FileText	= new Dictionary<string, string>();
		public Dictionary<string, string>		m_FileMD5	= new Dictionary<string, string>();
		public Dictionary<string, string>		m_MapBody	= new Dictionary<string, string>();

		public MasterData( string _root )
		{
			m_Root = Path.GetFullPath( _root );
			foreach( string folder in new string[]{ "app", "menu", "game" } ){
				string dir = Path.Combine( m_Root, folder );
				if( Directory.Exists( dir ) == false ) continue;
				foreach( string file in Directory.GetFiles( dir, "*.tsv", SearchOption.AllDirectories ) ){
					string name = Path.GetRelativePath( m_Root, file ).Replace( '\\', '/' );
					name = name.Substring( 0, name.Length - ".tsv".Length );
					string text = File.ReadAllText( file, new UTF8Encoding( false ) );
					m_FileText[ name ] = text;
					m_FileMD5[ name ] = MD5Hex( text );
				}
			}
			if( m_FileText.ContainsKey( MAPDATA_FILE ) ) SetupMaps( m_FileText[ MAPDATA_FILE ] );
		}

		/// <summary>
		/// MD5 of the text's UTF-8 bytes in lowercase hex, the form the client's TsvDeviceIO checks.
		/// </summary>
		public static string MD5Hex( string _text )
		{
			byte[] hash = MD5.HashData( Encoding.UTF8.GetBytes( _text ) );
			StringBuilder sb = new StringBuilder();
			foreach( byte b in hash ) sb.Append( b.ToString( "x2" ) );
			return sb.ToString();
		}

		/// <summary>
		/// A file by its table name, with or without ".tsv"; null when data/ has none.
		/// </summary>
		public string GetFile( string _name )
		{
			if( _name == null ) return null;
			if( _name.EndsWith( ".tsv", StringComparison.Ordinal ) ) _name = _name.Substring( 0, _name.Length - 4 );
			string text;
			m_FileText.TryGetValue( _name, out text );
			return text;
		}

		private void SetupMaps( string _text )
		{
			string[] lines = _text.Replace( "\r\n", "\n" ).Split( '\n' );
			string code = null;
			StringBuilder sb = null;
			foreach( string line in lines ){
				string first = line.Split( '\t' )[ 0 ];
				if( code == null ){
					if( first.StartsWith( "<map", StringComparison.Ordinal ) == false ) continue;
					code = first.Replace( "<", "" ).Replace( ">", "" );
					sb = new StringBuilder();
					sb.Append( line ).Append( '\n' );
					continue;
				}
				sb.Append( line ).Append( '\n' );
				if( first == "</" + code + ">" ){
					m_MapBody[ code ] = sb.ToString();
					code = null;
				}
			}
		}

		//------------------------------------
		// rows
		//------------------------------------
		/// <summary>
		/// The data rows of a file (header rows skipped, blank lines left out), split at tabs.
		/// </summary>
		public List<string[]> Rows( string _name, int _header )
		{
			List<string[]> rows = new List<string[]>();
			string text = GetFile( _name );
			if( text == null ){
				string path = Path.Combine( m_Root, _name + ".tsv" );
				if( File.Exists( path ) == false ) return rows;
				text = File.ReadAllText( path, new UTF8Encoding( false ) );
			}
			string[] lines = text.Replace( "\r\n", "\n" ).Split( '\n' );
			for( int i = _header; i < lines.Length; i++ ){
				if( lines[ i ].Trim().Length == 0 ) continue;
				rows.Add( lines[ i ].Split( '\t' ) );
			}
			return rows;
		}

		//------------------------------------
		// lookups
		//------------------------------------
		private string[] FindRow( string _name, int _header, int _col, string _key )
		{
			foreach( string[] row in Rows( _name, _header ) ){
				if( row.Length > _col && row[ _col ] == _key ) return row;
			}
			return null;
		}

		/// <summary>
		/// AreaMaster row: AreaID, StageID x5, 3 x (type, item, num lv1..3), StageNum x3, UseTicket x3.
		/// </summary>
		public string[] AreaRow( int _area )
		{
			return FindRow( "menu/csvdata/AreaMaster", 1, 0, string.Format( "area_{0:0000}", _area ) );
		}

		public List<int> AreaIds()
		{
			List<int> list = new List<int>();
			foreach( string[] row in Rows( "menu/csvdata/AreaMaster", 1 ) ){
				int id = Sym( row[ 0 ], "area_" );
				if( EventRow( id ) == null ) list.Add( id );	// an event's area is no story area
			}
			return list;
		}

		/// <summary>
		/// StageList row of a map code; FriendPrice_S/M/L are cells 19..21.
		/// </summary>
		public string[] StageRow( string _mapCode )
		{
			return FindRow( "app/csvdata/StageList", 2, 0, _mapCode );
		}

		public List<string[]> StageRows()
		{
			return Rows( "app/csvdata/StageList", 2 );
		}

		public bool ItemExists( int _item )
		{
			return FindRow( "app/csvdata/Item", 1, 0, string.Format( "I_{0:00}", _item ) ) != null;
		}

		/// <summary>
		/// ItemLevelParam row: ID, ItemID, Level, Value, CoinPrice, GoldPrice, Message.
		/// </summary>
		public string[] ItemLevelParam( int _item, int _level )
		{
			string id = string.Format( "I_{0:00}", _item );
			foreach( string[] row in Rows( "app/csvdata/ItemLevelParam", 1 ) ){
				if( row[ 1 ] == id && I( row[ 2 ] ) == _level ) return row;
			}
			return null;
		}

		/// <summary>
		/// ItemLevelUp row: ID, ItemID, Level, then the balls needed by colour (ball number = index + 1).
		/// </summary>
		public string[] ItemLevelUp( int _item, int _level )
		{
			string id = string.Format( "I_{0:00}", _item );
			foreach( string[] row in Rows( "app/csvdata/ItemLevelUp", 1 ) ){
				if( row[ 1 ] == id && I( row[ 2 ] ) == _level ) return row;
			}
			return null;
		}

		/// <summary>
		/// Exchange row of a jewel amount: ExchangeID, Jewel, Gold, Discount.
		/// </summary>
		public string[] ExchangeRow( int _jewel )
		{
			return FindRow( "app/csvdata/Exchange", 1, 1, _jewel.ToString( CultureInfo.InvariantCulture ) );
		}

		/// <summary>
		/// SEXP row of a level: Level, NeedCoin, Time.
		/// </summary>
		public string[] SexpRow( int _level )
		{
			return FindRow( "app/csvdata/SEXP", 1, 0, _level.ToString( CultureInfo.InvariantCulture ) );
		}

		/// <summary>
		/// AvatarParts rows: Id, Name, Part, EffectID, ...
		/// </summary>
		public List<string[]> AvatarParts()
		{
			return Rows( "app/csvdata/AvatarParts", 1 );
		}

		/// <summary>
		/// AvatarSet row: Id, Name, Explain, Head, Body, Leg, SetFlag, Order, Price, SellFlag.
		/// </summary>
		public string[] AvatarSet( int _set )
		{
			return FindRow( "app/csvdata/AvatarSet", 1, 0, string.Format( "AVT_S_{0:000}", _set ) );
		}

		public List<string[]> AvatarSets()
		{
			return Rows( "app/csvdata/AvatarSet", 1 );
		}

		/// <summary>
		/// CollectionItem rows: CollectionItemID, GraphicID, Name, CollectionSeriesID, Info.
		/// </summary>
		public List<string[]> CollectionItems()
		{
			return Rows( "app/csvdata/CollectionItem", 1 );
		}

		/// <summary>
		/// CollectionSeriese rows: CollectionSeriesID, Name, CompRewardID, TypeID, ItemID, Num, State.
		/// </summary>
		public List<string[]> CollectionSeries()
		{
			return Rows( "app/csvdata/CollectionSeriese", 1 );
		}

		/// <summary>
		/// PointChange rows: ID, WorldID, Area00, Area01, Quota, FriendQuota, 3 x (type, param, num), State.
		/// </summary>
		public List<string[]> PointChanges()
		{
			return Rows( "app/csvdata/PointChange", 1 );
		}

		/// <summary>
		/// WorldMap rows: ZoneID, WorldID, AtlasID, Type.
		/// </summary>
		public List<string[]> Zones()
		{
			return Rows( "menu/csvdata/WorldMap", 1 );
		}

		/// <summary>
		/// server/Product rows: product_id, product_name, price, quantity, discount, bargain, bargain_end, price_jpy.
		/// </summary>
		public List<string[]> Products()
		{
			return Rows( "server/Product", 1 );
		}

		/// <summary>
		/// server/Campaign rows: campaign_id, campaign_name, campaign_privilege, limit_from, limit_to,
		/// present_type, present_item_id, present_num, code.
		/// </summary>
		public List<string[]> Campaigns()
		{
			return Rows( "server/Campaign", 1 );
		}

		/// <summary>
		/// server/Challenge rows: daily, challenge_id, title, category, sub_category, param,
		/// reward_type, reward_id, reward_num.
		/// </summary>
		public List<string[]> Challenges()
		{
			return Rows( "server/Challenge", 1 );
		}

		/// <summary>
		/// server/Event rows, the header first: its names are the keys of get_event_list's records (event_type 99
		/// is a special event); event_area_id is cell 2, ticket_num 6, coin_num 7, the three rewards (type, id,
		/// num) 10..18, event_reward_max 19, reward_select (the capsules a clear gives) 26.
		/// </summary>
		public List<string[]> Events()
		{
			return Rows( "server/Event", 0 );
		}

		/// <summary>
		/// The Event row of an event area; null for a story area.
		/// </summary>
		public string[] EventRow( int _area )
		{
			return FindRow( "server/Event", 1, 2, _area.ToString( CultureInfo.InvariantCulture ) );
		}

		/// <summary>
		/// server/Notice rows: message_no, present_type, present_item_id, present_num, message, public_start,
		/// public_end.
		/// </summary>
		public List<string[]> Notices()
		{
			return Rows( "server/Notice", 1 );
		}

		public static int I( string _cell )
		{
			int v;
			if( int.TryParse( _cell, NumberStyles.Integer, CultureInfo.InvariantCulture, out v ) ) return v;
			return 0;
		}

		/// <summary>
		/// A time of the tables ("2015-01-01 00:00:00"); DateTime.MinValue for "-".
		/// </summary>
		public static DateTime Time( string _cell )
		{
			DateTime t;
			DateTime.TryParse( _cell, CultureInfo.InvariantCulture, DateTimeStyles.None, out t );
			return t;
		}

		/// <summary>
		/// The number after a prefix, e.g. ("I_07","I_") gives 7; 0 when it does not fit.
		/// </summary>
		public static int Sym( string _cell, string _prefix )
		{
			if( _cell == null || _cell.StartsWith( _prefix, StringComparison.Ordinal ) == false ) return 0;
			return I( _cell.Substring( _prefix.Length ) );
		}
	}
}
