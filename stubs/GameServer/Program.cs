// Stand-in for the game's server: the command that runs it until stopped.
using System;
using System.Threading;

namespace GameServer
{
	/// <summary>
	/// dotnet run --project stubs/GameServer [-- --data &lt;folder&gt;] [--maintenance] [--too-old]: listens where
	/// GAME_SERVER says (default http://127.0.0.1:8700/) and serves the data/ folder (--data, else GAME_DATA_PATH,
	/// else the nearest data/ above the current folder or the program); --maintenance and --too-old answer every
	/// request as in maintenance or as to an app too old.
	/// </summary>
	public static class Program
	{
		public static int Main( string[] _args )
		{
			string data = null;
			for( int i = 0; i < _args.Length - 1; i++ ){
				if( _args[ i ] == "--data" ) data = _args[ i + 1 ];
			}
			if( data == null ) data = Server.FindDataPath();
			if( data == null ){
				Console.Error.WriteLine( "GameServer: no data/ folder found; give --data <folder>." );
				return 1;
			}
			string url = Environment.GetEnvironmentVariable( "GAME_SERVER" );
			if( string.IsNullOrEmpty( url ) ) url = "http://127.0.0.1:8700/";
			Uri uri = new Uri( url );

			using( Server server = Server.Start( data, uri.Port ) )
			{
				server.SetMaintenance( Array.IndexOf( _args, "--maintenance" ) >= 0 );
				server.SetAppVersionTooOld( Array.IndexOf( _args, "--too-old" ) >= 0 );
				Console.WriteLine( "GameServer: " + server.BaseUrl + " serving " + data );
				ManualResetEvent stop = new ManualResetEvent( false );
				Console.CancelKeyPress += ( s, e ) => { e.Cancel = true; stop.Set(); };
				AppDomain.CurrentDomain.ProcessExit += ( s, e ) => stop.Set();
				stop.WaitOne();
			}
			return 0;
		}
	}
}
