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
		/// Stand-ins for the GameUIManager's window prefabs, one a GameUIManager.ELEMENT: blank objects, the stage
		/// result window with the labels and grid its script reads, the wall with its tween.
		/// </summary>
		private static void ResultWindows( GameMainData _data )
		{
			List<GameObject> prefabs = _data.GetGameUIManager().m_PrefabList;
			for( GameUIManager.ELEMENT e = 0; e < GameUIManager.ELEMENT.NUM; e++ ) {
				prefabs.Add( Prefab<Transform>( e.ToString() ).gameObject );
			}
			prefabs[(int)GameUIManager.ELEMENT.GAME_WALL].AddComponent<TweenAlpha>();
			prefabs[(int)GameUIManager.ELEMENT.GAME_WALL].AddComponent<GameWall>();
			GameObject stage = prefabs[(int)GameUIManager.ELEMENT.RESULT_STAGE];
			stage.AddComponent<TweenScale>();
			Player.SceneTable.Child( stage, "LblGoldTotal" ).AddComponent<UILabel>();
			GameObject total = Player.SceneTable.Child( stage, "LblScoreAreaTotal" );
			total.AddComponent<UILabel>();
			total.AddComponent<Animator>();
			WinStageResult win = stage.AddComponent<WinStageResult>();
			win.Grid = Player.SceneTable.Child( stage, "Grid" ).AddComponent<UIGrid>();
			PltResultIcon plate = Prefab<PltResultIcon>( "PltResultIcon" );
			plate.m_AtlasList = new List<UIAtlas> { new GameObject( "BallAtlas" ).AddComponent<UIAtlas>(), new GameObject( "CollectionAtlas" ).AddComponent<UIAtlas>() };
			win.PlatePrefab = plate.gameObject;
			win.PlatePrefab.AddComponent<UISprite>();
			win.PlatePrefab.AddComponent<Animator>();
			Player.SceneTable.Child( win.PlatePrefab, "LblNum" ).AddComponent<UILabel>();
			// The area result window's script is added by GameSubAreaResult.
			GameObject area = prefabs[(int)GameUIManager.ELEMENT.RESULT_AREA];
			area.AddComponent<TweenScale>();
			Player.SceneTable.Child( area, "base_share" ).AddComponent<UIGrid>();
			GameObject rankTop = Player.SceneTable.Child( area, "RankTop" );
			rankTop.AddComponent<Animator>();
			Player.SceneTable.Child( rankTop, "Stamp" ).AddComponent<UISprite>();
			total = Player.SceneTable.Child( area, "LblTotalScore" );
			total.AddComponent<UILabel>();
			total.AddComponent<Animator>();
		}

		/// <summary>
		/// The player on the exit gate (GameSubCharaMove sets the clear): the stage closes and the machine runs to the step.
		/// </summary>
		private static void Clear( GameMain _gm, GameMain.STEP _until )
		{
			ResultWindows( _gm.m_GameMainData );
			_gm.m_GameMainData.m_GameWorkGameStatus.SetGameStatus( GameWorkGameStatus.GameStatus.GameClear );
			StageTests.Jump( _gm, GameMain.STEP.CLOSE_GAME );
			Assert.True( EngineLoop.RunUntil( () => StageTests.Step( _gm ) == _until, 600 ) );
		}

		/// <summary>
		/// The result window that the stage's step shows, once it has opened.
		/// </summary>
		private static T Shown<T>( GameMain _gm ) where T : MenuBase
		{
			T win = null;
			Assert.True( EngineLoop.RunUntil( () => ( win = _gm.m_GameMainData.GetGameUIManager().GetClass<T>() ) != null && win.IsEnable(), 300 ) );
			return win;
		}

		/// <summary>
		/// A window's label by name.
		/// </summary>
		private static UILabel Label( MenuBase _win, string _name )
		{
			return System.Array.Find( _win.gameObject.GetComponentsInChildren<UILabel>( true ), l => l.name == _name );
		}

		/// <summary>
		/// Taps a result window until the machine leaves the step that shows it.
		/// </summary>
		private static void TapThrough( GameMain _gm, GameMain.STEP _step, System.Action _tap )
		{
			Assert.True( EngineLoop.RunUntil( () => {
				_tap();
				return StageTests.Step( _gm ) != _step;
			}, 600 ) );
		}

		/// <summary>
		/// The player's walk onto a map item: GameWorkMapItem.GainMapItem, as CharaControl calls it.
		/// </summary>
		private static void Gain( GameMainData _data, GameDef.MapItemType _type )
		{
			GameWorkMapItem items = _data.m_GameWorkMapItem;
			for( int i = 0; i < items.GetGWMapItemNum(); i++ ) {
				if( items.GetGWMapItem( i ).m_MapItemType == _type ) {
					Assert.True( items.GainMapItem( i ) );
					return;
				}
			}
			Assert.Fail( "no " + _type + " on the map" );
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
		/// A prefab as the editor would build it: the script on a blank object.
		/// </summary>
		private static T Prefab<T>( string _name ) where T : Component
		{
			GameObject go = new GameObject( _name );
			go.SetActive( false );
			T component = go.GetComponent<T>() ?? go.AddComponent<T>();
			EngineLoop.RegisterResource( "Test/" + _name, go );
			return component;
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
				GameObject window = Prefab<WinPointChange>( "WinPointChange" ).gameObject;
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
				NWUserDataHome.Respons before = StageTests.Home();
				string jewel = before.seishun_coin, ticket = before.ticket;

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
		// J44: results
		//------------------------------------
		[Fact]
		public void ClearingAStageOfTheSecondAreaShowsWhatWasGatheredAndRecordsIt()
		{
			using( TestEnv env = new TestEnv() ) {
				InZone2();
				GameMain gm = Start( 1 );
				GameMainData gd = gm.m_GameMainData;
				GameSteps.HomeData();
				int gold = HomeTests.Data<MenuDataUser>().Gold();
				int balls = HomeTests.Data<MenuDataSeishunBall>().Num( 2 );

				// The map's red ball (SB_2) and 50 gold (MO_50) picked up, then the player on the exit gate.
				Gain( gd, GameDef.MapItemType.SEISHUN );
				Gain( gd, GameDef.MapItemType.GOLD );
				Clear( gm, GameMain.STEP.STAGE_RESULT );

				// The stage result window: the gold, and a plate for the ball.
				WinStageResult win = Shown<WinStageResult>( gm );
				Assert.Equal( "50G", Label( win, "LblGoldTotal" ).text );
				PltResultIcon[] plates = win.Grid.gameObject.GetComponentsInChildren<PltResultIcon>( true );
				Assert.Single( plates );

				// The server has recorded them.
				GameSteps.HomeData();
				Assert.Equal( gold + 50, HomeTests.Data<MenuDataUser>().Gold() );
				Assert.Equal( balls + 1, HomeTests.Data<MenuDataSeishunBall>().Num( 2 ) );

				// Taps through the result; the next stage loads.
				TapThrough( gm, GameMain.STEP.STAGE_RESULT, win.OnTapNext );
				StageTests.Built( gm );
				Assert.Equal( "map_0002_02", GameStageData.Instance.MapCode );
			}
		}

		[Fact]
		public void ClearingTheLastStageOfTheSecondAreaShowsTheAreaResultAndGivesItsReward()
		{
			using( TestEnv env = new TestEnv() ) {
				InZone2();
				GameMain gm = Start( 1 );
				for( int stage = 1; stage < 3; stage++ ) {
					Clear( gm, GameMain.STEP.STAGE_RESULT );
					TapThrough( gm, GameMain.STEP.STAGE_RESULT, Shown<WinStageResult>( gm ).OnTapNext );
					gm = StageTests.Built( gm );
				}
				Assert.Equal( "map_0002_03", GameStageData.Instance.MapCode );
				GameSteps.HomeData();
				int gold = HomeTests.Data<MenuDataUser>().Gold();
				int balls = HomeTests.Data<MenuDataSeishunBall>().Num( 3 );

				// The last stage: the area clear dance needs the character models, so the machine is handed the
				// stage result that the dance ends in; then the area result.
				Clear( gm, GameMain.STEP.ACT_CLEAR );
				StageTests.Jump( gm, GameMain.STEP.STAGE_RESULT );
				TapThrough( gm, GameMain.STEP.STAGE_RESULT, Shown<WinStageResult>( gm ).OnTapNext );
				Assert.True( EngineLoop.RunUntil( () => StageTests.Step( gm ) == GameMain.STEP.AREA_RESULT, 300 ) );
				WinAreaResult result = Shown<WinAreaResult>( gm );
				UILabel label = Label( result, "LblTotalScore" );
				TapThrough( gm, GameMain.STEP.AREA_RESULT, result.OnTapNext );

				// The area's total as the server scored the run, and home.
				int total = 0;
				foreach( int score in gm.m_GameMainData.m_GameWorkAreaResult.StageScore ) {
					total += score;
				}
				Assert.True( total > 0 );
				Assert.Equal( total + "点", label.text );
				Assert.True( EngineLoop.RunUntil( () => Application.loadedLevelName == "GameHome", 600 ) );

				// The area's reward at level 1: 200 gold, a blue ball, an item 3.
				NWUserDataHome.Respons home = StageTests.Home();
				Assert.Equal( "1", home.area_record.Find( a => a.area_id == "2" ).reward_accept );
				Assert.Equal( gold + 200, int.Parse( home.gold ) );
				Assert.Equal( ( balls + 1 ).ToString(), home.tama_record.Find( t => t.tama_id == "3" ).tama_num );
				Assert.Equal( "1", home.item_record.Find( r => r.item_id == "3" ).item_num );
			}
		}

		//------------------------------------
		// J44: the stage hash of a resumed stage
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
