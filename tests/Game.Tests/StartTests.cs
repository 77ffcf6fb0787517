// J01: the start from Boot to the title's Title state, through the player's scene table.
using System.IO;
using System.Reflection;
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
				GameTitle title = null;
				string log = TitleTests.Logged( () => {
					Player.SceneTable.Start( "Boot" );
					Assert.True( EngineLoop.RunUntil( () => Application.loadedLevelName == "GameTitle", 60 ) );
					// The title runs its own states to Title and waits there with its start button shown.
					title = TitleTests.AtTitle();
				} );
				Assert.Equal( "Title", typeof( GameTitle ).GetField( "m_State", BindingFlags.NonPublic | BindingFlags.Instance ).GetValue( title ).ToString() );
				// Every object the scripts look up or bind is in the scene table.
				Assert.DoesNotContain( "Error:", log );
				Assert.DoesNotContain( "was not found", log );

				// What Initialize left behind: app data and save set up, the fade manager made, 30 fps.
				Assert.NotNull( AppData.Doc );
				Assert.False( AppData.Doc.IsAuMarket() );
				Assert.NotNull( AppSave.Doc );
				Assert.Equal( 30, Application.targetFrameRate );
				Assert.NotNull( GameObject.Find( "FadeManager(Clone)" ) );
				Assert.NotNull( SceneManager.Instance );

				// A fade in asked for as a fade out reaches its end still runs: the cover goes.
				FadeManager fade = SingletonMonoBehaviour<FadeManager>.Instance;
				GameObject cover = fade.transform.Find( "Fade UI Root/PanelBack/Fadeback" ).gameObject;
				fade.Fadeout( 0f );
				fade.Fadein( 0f );
				Assert.True( EngineLoop.RunUntil( () => !fade.IsFading(), 30 ) );
				Assert.False( cover.activeSelf );

				Application.Quit();
				EngineLoop.Frame();
				Assert.True( File.Exists( Path.Combine( env.DataPath, "playerprefs.json" ) ) );
			}
		}
	}
}
