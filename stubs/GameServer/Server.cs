// Stand-in for the game's server: a tiny HTTP server on 127.0.0.1 that answers the game's APIs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
	/// <summary>
	/// Listens on a loopback port and answers every API by the last part of the request path (so
	/// the app host's "x.php" and the notice host's "api/x.php" both arrive here), each with a
	/// MessagePack map holding Status and the keys the client's NW class reads. The state of every
	/// user lives in memory for the life of the server.
	/// </summary>
	public partial class Server : IDisposable
	{
		private delegate Dictionary<string, object> ApiHandler( ApiRequest _req, UserState _user );

		private class ApiEntry
		{
			public ApiHandler	m_Handler;
			public bool			m_NeedUser;
		}

		private TcpListener						m_Listener;
		private Thread							m_Thread;
		private volatile bool					m_Running;
		private readonly object					m_Lock = new object();
		private Dictionary<string, ApiEntry>	m_Apis = new Dictionary<string, ApiEntry>();

		private MasterData						m_Data;
		private UserStore						m_Store = new UserStore();
		private bool							m_Maintenance;
		private bool							m_AppVersionTooOld;

		public string	BaseUrl { get; private set; }
		public int		Port { get; private set; }

		//------------------------------------
		// start / stop
		//------------------------------------
		/// <summary>
		/// Starts a server on 127.0.0.1 serving the master data of _dataPath (null: FindDataPath);
		/// port 0 takes a free one.
		/// </summary>
		public static Server Start( string _dataPath, int _port = 0 )
		{
			if( _dataPath == null ) _dataPath = FindDataPath();
			if( _dataPath == null || Directory.Exists( _dataPath ) == false ) throw new DirectoryNotFoundException( "GameServer: no data folder (" + _dataPath + ")" );
			Server server = new Server();
			server.m_Data = new MasterData( _dataPath );
			server.Setup();
			server.m_Listener = new TcpListener( IPAddress.Loopback, _port );
			server.m_Listener.Start();
			server.Port = ( (IPEndPoint)server.m_Listener.LocalEndpoint ).Port;
			server.BaseUrl = "http://127.0.0.1:" + server.Port + "/";
			server.m_Running = true;
			server.m_Thread = new Thread( server.AcceptLoop );
			server.m_Thread.IsBackground = true;
			server.m_Thread.Name = "GameServer";
			server.m_Thread.Start();
			return server;
		}

		public void Stop()
		{
			if( m_Running == false ) return;
			m_Running = false;
			try { m_Listener.Stop(); } catch( SocketException ) {}
			m_Thread.Join( 2000 );
		}

		public void Dispose()
		{
			Stop();
		}

		/// <summary>
		/// The data/ folder: from the environment GAME_DATA_PATH, else the nearest data/ (holding
		/// app/csvdata) above the current folder or above this program's folder; null when none.
		/// </summary>
		public static string FindDataPath()
		{
			string env = Environment.GetEnvironmentVariable( "GAME_DATA_PATH" );
			if( string.IsNullOrEmpty( env ) == false ) return env;
			foreach( string start in new string[]{ Directory.GetCurrentDirectory(), AppContext.BaseDirectory } ){
				DirectoryInfo dir = new DirectoryInfo( start );
				while( dir != null ){
					string data = Path.Combine( dir.FullName, "data" );
					if( Directory.Exists( Path.Combine( data, "app", "csvdata" ) ) ) return data;
					dir = dir.Parent;
				}
			}
			return null;
		}

		//------------------------------------
		// calls for tests
		//------------------------------------
		/// <summary>
		/// Marks a receipt as issued by the billing stand-in; the purchase APIs accept only these,
		/// as sent (base64) or as their decoded text.
		/// </summary>
		public void IssueReceipt( string _receipt )
		{
			lock( m_Lock ) m_Store.m_IssuedReceipts.Add( _receipt );
		}

		/// <summary>
		/// While on, every API (and game_server_state.php) answers MAINTENANCE.
		/// </summary>
		public void SetMaintenance( bool _on )
		{
			lock( m_Lock ) m_Maintenance = _on;
		}

		/// <summary>
		/// While on, every API of the app host answers APP_VERSION_CHECK_NOTNEW with App_url.
		/// </summary>
		public void SetAppVersionTooOld( bool _on )
		{
			lock( m_Lock ) m_AppVersionTooOld = _on;
		}

		//------------------------------------
		// dispatch
		//------------------------------------
		private void Add( string _api, ApiHandler _handler, bool _needUser = true )
		{
			ApiEntry entry = new ApiEntry();
			entry.m_Handler = _handler;
			entry.m_NeedUser = _needUser;
			m_Apis[ _api ] = entry;
		}

		private void Setup()
		{
			SetupSystem();
			SetupUser();
			SetupShop();
			SetupGame();
		}

		/// <summary>
		/// The reply body for a request, or null for a path that is no API (answered 404).
		/// </summary>
		private byte[] Answer( ApiRequest _req )
		{
			if( _req.m_Path.StartsWith( "/assetbundle/", StringComparison.Ordinal ) ){
				// No art exists: an asset bundle comes back empty.
				return new byte[ 0 ];
			}
			if( _req.m_Api.EndsWith( ".php", StringComparison.Ordinal ) == false ) return null;

			Dictionary<string, object> reply;
			lock( m_Lock )
			{
				reply = Dispatch( _req );
			}
			return MsgPackOut.Pack( reply );
		}

		private Dictionary<string, object> Dispatch( ApiRequest _req )
		{
			if( m_Maintenance ) return Reply( Status.MAINTENANCE );
			bool isNotice = _req.m_Api == "game_server_state.php";
			if( m_AppVersionTooOld && isNotice == false ){
				Dictionary<string, object> old = Reply( Status.APP_VERSION_CHECK_NOTNEW );
				old[ "App_url" ] = Uri.EscapeDataString( "http://www.game.example/" );
				return old;
			}
			ApiEntry entry;
			if( m_Apis.TryGetValue( _req.m_Api, out entry ) == false ) return Reply( Status.APP_VERSION_UNSUPPORTED_API );
			try
			{
				UserState user = null;
				if( entry.m_NeedUser ){
					user = m_Store.Find( _req.Get( "sel_userid" ) );
					user.NewDay( DateTime.Now );
				}
				Dictionary<string, object> reply = entry.m_Handler( _req, user );
				if( reply.ContainsKey( "Status" ) == false ) reply[ "Status" ] = (int)Status.SUCCESS;
				return reply;
			}
			catch( ApiException e )
			{
				return Reply( e.m_Status );
			}
		}

		private static Dictionary<string, object> Reply( Status _status = Status.SUCCESS )
		{
			Dictionary<string, object> reply = new Dictionary<string, object>();
			reply[ "Status" ] = (int)_status;
			return reply;
		}

		/// <summary>
		/// A one-record list, the shape most blocks of the replies take.
		/// </summary>
		private static List<object> One( Dictionary<string, object> _record )
		{
			List<object> list = new List<object>();
			list.Add( _record );
			return list;
		}

		private static string TimeText( DateTime _time )
		{
			return _time.ToString( "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture );
		}

		//------------------------------------
		// HTTP
		//------------------------------------
		private void AcceptLoop()
		{
			while( m_Running )
			{
				TcpClient client;
				try
				{
					client = m_Listener.AcceptTcpClient();
				}
				catch( SocketException )
				{
					break;
				}
				catch( ObjectDisposedException )
				{
					break;
				}
				ThreadPool.QueueUserWorkItem( _ => Serve( client ) );
			}
		}

		private void Serve( TcpClient _client )
		{
			using( _client )
			{
				try
				{
					_client.ReceiveTimeout = 30000;
					NetworkStream stream = _client.GetStream();
					string head = ReadHead( stream );
					if( head == null ) return;
					string[] lines = head.Split( "\r\n" );
					string[] first = lines[ 0 ].Split( ' ' );
					if( first.Length < 2 ) return;
					Dictionary<string, string> headers = new Dictionary<string, string>( StringComparer.OrdinalIgnoreCase );
					for( int i = 1; i < lines.Length; i++ ){
						int colon = lines[ i ].IndexOf( ':' );
						if( colon > 0 ) headers[ lines[ i ].Substring( 0, colon ).Trim() ] = lines[ i ].Substring( colon + 1 ).Trim();
					}
					string expect;
					if( headers.TryGetValue( "Expect", out expect ) && expect.StartsWith( "100", StringComparison.Ordinal ) ){
						byte[] cont = Encoding.ASCII.GetBytes( "HTTP/1.1 100 Continue\r\n\r\n" );
						stream.Write( cont, 0, cont.Length );
					}
					byte[] body = ReadBody( stream, headers );
					string target = first[ 1 ];
					// An absolute target (proxy form) keeps only its path.
					if( target.StartsWith( "http://", StringComparison.OrdinalIgnoreCase ) ){
						int slash = target.IndexOf( '/', "http://".Length );
						target = ( slash >= 0 ) ? target.Substring( slash ) : "/";
					}
					ApiRequest req = new ApiRequest( target, body );
					byte[] answer = Answer( req );
					WriteResponse( stream, answer );
				}
				catch( IOException ) {}
				catch( SocketException ) {}
			}
		}

		private static string ReadHead( Stream _s )
		{
			List<byte> buf = new List<byte>();
			while( true )
			{
				int b = _s.ReadByte();
				if( b < 0 ) return null;
				buf.Add( (byte)b );
				int n = buf.Count;
				if( n >= 4 && buf[ n - 4 ] == '\r' && buf[ n - 3 ] == '\n' && buf[ n - 2 ] == '\r' && buf[ n - 1 ] == '\n' ){
					return Encoding.ASCII.GetString( buf.ToArray(), 0, n - 4 );
				}
				if( n > 65536 ) return null;
			}
		}

		private static byte[] ReadBody( Stream _s, Dictionary<string, string> _headers )
		{
			string value;
			if( _headers.TryGetValue( "Transfer-Encoding", out value ) && value.IndexOf( "chunked", StringComparison.OrdinalIgnoreCase ) >= 0 ){
				MemoryStream ms = new MemoryStream();
				while( true )
				{
					string sizeLine = ReadLine( _s );
					int semi = sizeLine.IndexOf( ';' );
					if( semi >= 0 ) sizeLine = sizeLine.Substring( 0, semi );
					int size = Convert.ToInt32( sizeLine.Trim(), 16 );
					if( size == 0 ){
						while( ReadLine( _s ).Length > 0 ) {}
						break;
					}
					byte[] chunk = ReadExact( _s, size );
					ms.Write( chunk, 0, chunk.Length );
					ReadLine( _s );
				}
				return ms.ToArray();
			}
			if( _headers.TryGetValue( "Content-Length", out value ) ){
				int length = int.Parse( value );
				return ReadExact( _s, length );
			}
			return new byte[ 0 ];
		}

		private static string ReadLine( Stream _s )
		{
			StringBuilder sb = new StringBuilder();
			while( true )
			{
				int b = _s.ReadByte();
				if( b < 0 ) throw new IOException( "closed" );
				if( b == '\n' ) break;
				if( b != '\r' ) sb.Append( (char)b );
			}
			return sb.ToString();
		}

		private static byte[] ReadExact( Stream _s, int _length )
		{
			byte[] buf = new byte[ _length ];
			int got = 0;
			while( got < _length )
			{
				int n = _s.Read( buf, got, _length - got );
				if( n <= 0 ) throw new IOException( "closed" );
				got += n;
			}
			return buf;
		}

		private static void WriteResponse( Stream _s, byte[] _body )
		{
			string status = ( _body != null ) ? "200 OK" : "404 Not Found";
			if( _body == null ) _body = new byte[ 0 ];
			string head = "HTTP/1.1 " + status + "\r\n"
						+ "Content-Type: application/x-msgpack\r\n"
						+ "Content-Length: " + _body.Length + "\r\n"
						+ "Connection: close\r\n\r\n";
			byte[] headBytes = Encoding.ASCII.GetBytes( head );
			_s.Write( headBytes, 0, headBytes.Length );
			_s.Write( _body, 0, _body.Length );
			_s.Flush();
		}
	}
}
