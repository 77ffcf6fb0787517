// J17, J18, J42, J44 past the tutorial area: area 2 in zone 2, reached by the zone transfer, through the scripts
// the world map, its windows and the stage's step machine call.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class AreaTests
	{
		/// <summary>
		/// A user at home who has cleared the five stages of area 1, each with its star.
		/// </summary>
		private static void Area1Cleared()
		{
			HomeTests.Home();
			StageTests.Cleared( 5 );
			GameSteps.HomeData();
		}

		/// <summary>
		/// A user who has cleared area 1 and made the transfer to zone 2 by its stars.
		/// </summary>
		private static void InZone2()
		{
			Area1Cleared();
			Assert.Equal( NetWorkError.ErrorStatus.SUCCESS, GameSteps.Connect<NWNorikaeNorma>( n => n.Connect( 1, 1 ) ).GetErrorStatus() );
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWNorikaeNorma>();
			GameSteps.HomeData();
		}

		/// <summary>
		/// A stage of area 2 started from the world map, as its area window's start button does.
		/// </summary>
		private static GameMain Start( int _stage, List<GameMain.STEP> _steps = null )
		{
			GHData.Doc.AreaSet( "area_0002" );
			GHData.Doc.AreaLevelSet( 0 );
			GHData.Doc.StageSet( string.Format( "map_0002_{0:00}", _stage ) );
			WorldMap().GameStart();
			return StageTests.Built( null, _steps );
		}

		/// <summary>
		/// After a heart game over the continue window opens; its jewel retry, then GameSubGameEnd returns RETRY_PREPARE.
		/// </summary>
		private static void ContinueForJewels( GameMain _gm )
		{
			new GameObject( "WinContinue" ).AddComponent<WinContinue>().OnTapRetry();
			Assert.Equal( GameWorkUI.SelectWayType.RetryGame, _gm.m_GameMainData.m_GameWorkUI.SelectWay );
			StageTests.Jump( _gm, GameMain.STEP.RETRY_PREPARE );
		}

		/// <summary>
		/// Turns played as GameSubTurnEnd counts them.
		/// </summary>
		private static void PlayTurns( GameMain _gm, int _turns )
		{
			for( int i = 0; i < _turns; i++ ) {
				_gm.m_GameMainData.m_GameWorkGameStatus.DecTurnRemain();
			}
		}

		/// <summary>
		/// The stage's scene loaded again from its save, as the start resumes an interrupted game; run to BUILD_MAP.
		/// </summary>
		private static GameMain Resume( GameMain _previous, List<GameMain.STEP> _steps )
		{
			SingletonMonoBehaviour<SceneManager>.Instance.NextSceneFadeOut( "GameMain", 0.3f );
			return StageTests.Built( _previous, _steps );
		}

		/// <summary>
		/// The home's world map with its scroll view and window panel as plain objects; its plates and icons are art.
		/// </summary>
		private static MenuWorldMap WorldMap( System.Action<MenuWorldMap> _set = null )
		{
			return HomeTests.Screen<MenuWorldMap>( m => {
				m.Scroll = Player.SceneTable.Child( m.gameObject, "Scroll" ).AddComponent<UIScrollView>();
				m.m_PnlWindow = Player.SceneTable.Child( m.gameObject, "PnlWindow" );
				if( _set != null ) {
					_set( m );
				}
			} );
		}

		/// <summary>
		/// A window prefab as the editor would build it: the script on a blank object.
		/// </summary>
		private static GameObject Prefab<T>() where T : Component
		{
			GameObject go = new GameObject( typeof( T ).Name );
			go.SetActive( false );
			go.AddComponent<T>();
			EngineLoop.RegisterResource( "Test/" + typeof( T ).Name, go );
			return go;
		}

		//------------------------------------
		// J17: starting an area
		//------------------------------------
		[Fact]
		public void StartingTheSecondAreaGoesToTheStageWithoutThePrologue()
		{
			using( TestEnv env = new TestEnv() ) {
				InZone2();
				Start( 1 );

				Assert.Equal( "GameMain", Application.loadedLevelName );
				Assert.Equal( "map_0002_01", GameStageData.Instance.MapCode );
				Assert.Equal( "2", StageTests.Home().goto_area_flag );
			}
		}

		//------------------------------------
		// J18: zone transfer
		//------------------------------------
		[Fact]
		public void AUserWhoClearedTheFirstAreaTransfersByStarsAndTheHomeShowsTheSecondZone()
		{
			using( TestEnv env = new TestEnv() ) {
				Area1Cleared();
				MenuDataZone zones = HomeTests.Data<MenuDataZone>();
				Assert.True( zones.IsOpen( 1, 1 ) );
				Assert.False( zones.IsClear( 1, 1 ) );

				int gold = HomeTests.Data<MenuDataUser>().Gold();
				int jewel = HomeTests.Data<MenuDataUser>().SeishunCoin();

				// The transfer point's icon keeps its PointChange id as the zone, and the world map opens its window.
				GHData.Doc.ZoneSet( 1 );
				GameObject window = Prefab<WinPointChange>();
				MenuWorldMap map = WorldMap( m => m.m_WinPointChange = window );
				map.OpenPointChange();
				WinPointChange win = null;
				Assert.True( EngineLoop.RunUntil( () => ( win = map.m_PnlWindow.GetComponentInChildren<WinPointChange>() ) != null && win.IsEnable(), 300 ) );

				// Five stars of area 1 meet the quota of three.
				win.OnTapStar();
				Assert.True( EngineLoop.RunUntil( () => zones.IsClear( 1, 1 ), 300 ) );

				GameSteps.HomeData();
				Assert.True( zones.IsClear( 1, 1 ) );
				Assert.Equal( 2, HomeTests.Data<MenuDataWorld>().NewZone( 1 ) );
				Assert.Equal( 2, HomeTests.Data<MenuDataWorld>().NewArea( 1 ) );
				// The point's rewards: 300 gold and 2 jewels.
				Assert.Equal( gold + 300, HomeTests.Data<MenuDataUser>().Gold() );
				Assert.Equal( jewel + 2, HomeTests.Data<MenuDataUser>().SeishunCoin() );
			}
		}

		//------------------------------------
		// J42: game over
		//------------------------------------
		[Fact]
		public void AGameOverInTheSecondAreaContinuesForJewelsAndTheStageGoesOn()
		{
			using( TestEnv env = new TestEnv() ) {
				InZone2();
				GameMain gm = Start( 1 );
				PlayTurns( gm, 3 );
				string jewel = StageTests.Home().seishun_coin, ticket = StageTests.Home().ticket;

				ContinueForJewels( gm );
				Assert.True( EngineLoop.RunUntil( () => StageTests.Step( gm ) == GameMain.STEP.DESTROY, 300 ) );
				Assert.Equal( GameSaveData.GameStateE.GameRetry, SingletonMonoBehaviour<GameSave>.Instance.GetData.GameState );

				// The stage loads again as a retry, with all its turns; five jewels paid and no ticket.
				GameMain retry = StageTests.Built( gm );
				Assert.Equal( "map_0002_01", GameStageData.Instance.MapCode );
				Assert.Equal( 10, retry.m_GameMainData.m_GameWorkGameStatus.GetTurnRemain() );
				NWUserDataHome.Respons home = StageTests.Home();
				Assert.Equal( int.Parse( jewel ) - 5, int.Parse( home.seishun_coin ) );
				Assert.Equal( ticket, home.ticket );
				Assert.Equal( "1", home.goto_stage_flag );
			}
		}

		//------------------------------------
		// J42: the stage hash of a resumed stage
		//------------------------------------
		[Fact]
		public void AResumedStageWhoseSavedRetryTheServerHoldsGoesOnAsARetry()
		{
			using( TestEnv env = new TestEnv() ) {
				InZone2();
				GameMain gm = Start( 1 );
				PlayTurns( gm, 3 );
				// The continue goes through on the server; the app stops before the retry is saved.
				ContinueForJewels( gm );
				Assert.True( EngineLoop.RunUntil( () => StageTests.Step( gm ) == GameMain.STEP.RETRY_GAME, 300 ) );
				gm.enabled = false;
				Assert.Equal( GameSaveData.GameStateE.GamePlay, SingletonMonoBehaviour<GameSave>.Instance.GetData.GameState );

				// The stage hash step finds the saved retry on the server: the stage starts again with all ten turns.
				List<GameMain.STEP> steps = new List<GameMain.STEP>();
				GameMain retry = Resume( gm, steps );
				Assert.Contains( GameMain.STEP.LOAD_STAGEHASH, steps );
				Assert.Equal( 10, retry.m_GameMainData.m_GameWorkGameStatus.GetTurnRemain() );
			}
		}

		[Fact]
		public void AResumedStageWhoseSavedRetryTheServerRefusedGoesOnAsSaved()
		{
			using( TestEnv env = new TestEnv() ) {
				InZone2();
				GameMain gm = Start( 1 );
				PlayTurns( gm, 3 );
				// Ten of the twelve jewels become gold elsewhere; the stage's own data still counts twelve.
				Assert.Equal( NetWorkError.ErrorStatus.SUCCESS, GameSteps.Connect<NWExchange>( n => n.Connect( 10 ) ).GetErrorStatus() );
				ContinueForJewels( gm );
				GameSteps.Popup( 300 ).OnTapRetryClose_Close();
				Assert.True( EngineLoop.RunUntil( () => Application.loadedLevelName == "GameTitle", 300 ) );
				Assert.Equal( GameSaveData.GameStateE.GamePlay, SingletonMonoBehaviour<GameSave>.Instance.GetData.GameState );

				// The server holds no such continue: the stage goes on from its save, three turns played.
				List<GameMain.STEP> steps = new List<GameMain.STEP>();
				GameMain resumed = Resume( gm, steps );
				Assert.Contains( GameMain.STEP.LOAD_STAGEHASH, steps );
				Assert.Equal( 7, resumed.m_GameMainData.m_GameWorkGameStatus.GetTurnRemain() );
			}
		}
	}
}
