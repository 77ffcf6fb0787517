// J47 (the share counts sent with the home data), J48 (the debug parameter and debug game screens).
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Text;
using System.Web;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class AdsDebugTests
	{
		/// <summary>
		/// The form fields a request posted.
		/// </summary>
		private static NameValueCollection Posted( NetWorkBase _nw )
		{
			FieldInfo field = typeof( NetWorkBase ).GetField( "m_Form", BindingFlags.NonPublic | BindingFlags.Instance );
			WWWForm form = (WWWForm)field.GetValue( _nw );
			return HttpUtility.ParseQueryString( Encoding.UTF8.GetString( form.data ) );
		}

		private static NWUserDataHome UserDataHome()
		{
			NWUserDataHome nw = GameSteps.Connect<NWUserDataHome>( n => n.Connect() );
			Assert.Equal( NetWorkError.ErrorStatus.SUCCESS, nw.GetErrorStatus() );
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWUserDataHome>();
			return nw;
		}

		/// <summary>
		/// A debug scene from the scene table (its screen with the button style prefab), once it has started.
		/// </summary>
		private static T DebugScreen<T>( string _scene ) where T : DebugMenuBase
		{
			EngineLoop.LoadScene( _scene );
			EngineLoop.Run( 2 );
			return (T)Object.FindObjectOfType( typeof( T ) );
		}

		//------------------------------------
		// J47
		//------------------------------------
		[Fact]
		public void ASharedPresentIsCountedInTheNextHomeRequest()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				GameSteps.NewUser();
				GHData.Clear();
				AppData.Doc.ClearKpi();
				WinMessageGet win = new GameObject( "WinMessageGet" ).AddComponent<WinMessageGet>();
				win.OnTapTwitter();
				EngineLoop.Run( 3 );

				NameValueCollection posted = Posted( UserDataHome() );
				Assert.Equal( "1", posted["sel_share_tw"] );
				Assert.Equal( "0", posted["sel_share_fb"] );
				AppData.Doc.ClearKpi();
				GHData.Clear();
			}
		}

		//------------------------------------
		// J48
		//------------------------------------
		[Fact]
		public void TheDebugParameterScreenSetsTheGoldAndCoinsOnTheServer()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				GameSteps.NewUser();
				Assert.Equal( "1000", UserDataHome().GetRespons.gold );

				DebugParameter screen = DebugScreen<DebugParameter>( "DebugParameter" );
				// What the set buttons start (mn_003_comm, mn_002_comm), with the counts at their minimum.
				screen.StartCoroutine( "Goldchange" );
				EngineLoop.Run( 30 );
				screen.StartCoroutine( "Coinchange" );
				EngineLoop.Run( 30 );

				NWUserDataHome home = UserDataHome();
				Assert.Equal( "0", home.GetRespons.gold );
				Assert.Equal( "0", home.GetRespons.seishun_coin );
			}
		}

		[Fact]
		public void TheDebugGameScreenReadsTheMapTablesLocallyAndStartsTheChosenMap()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				GameSteps.NewUser();
				// The debug menu's "local" switch (AppData outlives the test, so it is put back).
				AppData.Doc.DebugModeLocalData = true;
				DebugMenuGame screen = DebugScreen<DebugMenuGame>( "DebugMenuGame" );
				bool loaded = EngineLoop.RunUntil( () => TsvManager.Instance.GetTsv<TsvGameMapData, TsvGameMapDataRecord>() != null, 300 );
				AppData.Doc.DebugModeLocalData = false;
				Assert.True( loaded );
				Assert.NotEmpty( TsvManager.Instance.GetTsv<TsvTblMapque, TsvRecMapque>().m_data );
				Assert.Equal( "map_0001_01", TsvManager.Instance.GetTsv<TsvGameMapData, TsvGameMapDataRecord>().MapEntryList[0].MapCode );
				// From data/ as resources: nothing was downloaded into the cache.
				Assert.False( Directory.Exists( Path.Combine( env.DataPath, "game" ) ) );

				Assert.True( screen.onSceneChange( "GameMain" ) );
				Assert.True( EngineLoop.RunUntil( () => Application.loadedLevelName == "GameMain", 300 ) );
				GameSaveData save = GameSave.Instance.GetData;
				Assert.Equal( GameSaveData.GameStateE.GameStart, save.GameState );
				Assert.Equal( 1, save.AreaID );
				Assert.Equal( 1, save.StageID );
			}
		}
	}
}
