// J01: the start from Boot, through the player's scene table.
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StartTests
	{
		[Fact]
		public void BootRunsInitializeAndLoadsTheTitle()
		{
			using( TestEnv env = new TestEnv() ) {
				Player.SceneTable.Start( "Boot" );
				Assert.True( EngineLoop.RunUntil( () => Application.loadedLevelName == "GameTitle", 60 ) );

				// What Initialize left behind: app data and save set up, the fade manager made, 30 fps.
				Assert.NotNull( AppData.Doc );
				Assert.False( AppData.Doc.IsAuMarket() );
				Assert.NotNull( AppSave.Doc );
				Assert.Equal( 30, Application.targetFrameRate );
				Assert.NotNull( GameObject.Find( "FadeManager(Clone)" ) );
				Assert.NotNull( SceneManager.Instance );

				Application.Quit();
				EngineLoop.Frame();
				Assert.True( File.Exists( Path.Combine( env.DataPath, "playerprefs.json" ) ) );
			}
		}
	}
}
