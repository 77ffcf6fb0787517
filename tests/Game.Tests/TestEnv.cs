// Shared set-up of the tests: a fresh data folder, the game server stand-in in-process on a free loopback port,
// the engine stand-in reset, the master data as the engine's resources.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

namespace Game.Tests
{
	public sealed class TestEnv : IDisposable
	{
		public readonly string DataPath;
		public readonly GameServer.Server Server;

		public TestEnv( bool _server = true )
		{
			DataPath = Path.Combine( Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString( "N" ) );
			Directory.CreateDirectory( DataPath );
			Environment.SetEnvironmentVariable( "UNITY_DATA_PATH", DataPath );
			string data = GameServer.Server.FindDataPath();
			EngineLoop.ResourcesPath = data;
			if( _server ) {
				Server = GameServer.Server.Start( data );
				Environment.SetEnvironmentVariable( "GAME_SERVER", Server.BaseUrl );
			}
			GameSteps.Restart();
		}

		public void Dispose()
		{
			EngineLoop.Reset();
			if( Server != null ) {
				Server.Dispose();
			}
			try {
				Directory.Delete( DataPath, true );
			} catch( IOException ) {
			}
		}
	}
}
