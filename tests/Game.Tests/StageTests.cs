// J40–J45: a stage in scene GameMain, its step machine run from the scene table's GameMain, with plain stand-ins for
// the editor-built manager prefabs.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StageTests
	{
		private static readonly MethodInfo s_ChangeStep = typeof( GameMain ).GetMethod( "ChangeStep", BindingFlags.Instance | BindingFlags.NonPublic );
		private static readonly FieldInfo s_Step = typeof( GameMain ).GetField( "m_GameMainStep", BindingFlags.Instance | BindingFlags.NonPublic );

		/// <summary>
		/// Stand-ins for GameMainData.m_PrefabList ([5] is not read: the scene's EffectManager is taken). The map's
		/// object manager and sky dome, which BUILD_MAP would make, are on the first so that DESTROY can release them.
		/// </summary>
		public static void PlacePrefabs( GameMainData _data )
		{
			GameObject map = Prefab<MapFixedControl>();
			MapFixedControl fixedControl = map.GetComponent<MapFixedControl>();
			fixedControl.m_MapObjectManager = Player.SceneTable.Child( map, "MapObjectManager" ).AddComponent<MapObjectManager>();
			fixedControl.m_MapSkyDome = Player.SceneTable.Child( map, "MapSkyDome" ).AddComponent<MapSkyDome>();
			_data.m_PrefabList.AddRange( new GameObject[] {
				map, Prefab<MapGimmickManager>(), Prefab<CharaManager>(), Prefab<MapItemManager>(), Prefab<TapManager>(), null,
				Prefab<TelopManager>(), Prefab<GameUIManager>(), Prefab<GameActionManager>() } );
		}

		private static GameObject Prefab<T>() where T : Component
		{
			GameObject go = new GameObject( typeof( T ).Name );
			go.SetActive( false );
			go.AddComponent<T>();
			EngineLoop.RegisterResource( "GameMain/" + typeof( T ).Name, go );
			return go;
		}

		/// <summary>
		/// The save of a new game of area 1 at the stage, as MenuWorldMap.CommGameStart writes it, then scene GameMain.
		/// </summary>
		public static GameMain Play( int _stage, List<GameMain.STEP> _steps = null )
		{
			GameSave save = SingletonMonoBehaviour<GameSave>.Instance;
			save.GetData.SetupNewGame( 1, _stage, 0, 1, 0 );
			save.RequestSave();
			Assert.True( EngineLoop.RunUntil( () => save.IsDoneSave, 60 ) );
			SingletonMonoBehaviour<SceneManager>.Instance.NextSceneFadeOut( "GameMain", 0.3f );
			return Built( null, _steps );
		}

		/// <summary>
		/// Waits for a GameMain other than the previous one, gives it the prefab stand-ins and runs its steps until
		/// BUILD_MAP, the first step that needs the editor-built art; the machine is then held there.
		/// </summary>
		public static GameMain Built( GameMain _previous, List<GameMain.STEP> _steps = null )
		{
			GameMain gm = null;
			Assert.True( EngineLoop.RunUntil( () => ( gm = Current() ) != null && gm != _previous, 300 ) );
			PlacePrefabs( gm.m_GameMainData );
			if( _steps != null ) {
				_steps.Add( Step( gm ) );
			}
			Assert.True( EngineLoop.RunUntil( () => {
				if( _steps != null && _steps[_steps.Count - 1] != Step( gm ) ) {
					_steps.Add( Step( gm ) );
				}
				return Step( gm ) == GameMain.STEP.BUILD_MAP;
			}, 600 ) );
			gm.enabled = false;
			return gm;
		}

		private static GameMain Current()
		{
			GameObject go = GameObject.Find( "GameMain" );
			return go == null ? null : go.GetComponent<GameMain>();
		}

		public static GameMain.STEP Step( GameMain _gm )
		{
			return (GameMain.STEP)s_Step.GetValue( _gm );
		}

		/// <summary>
		/// Hands the machine the step that a step needing the editor-built art would return, and lets it run again.
		/// </summary>
		public static void Jump( GameMain _gm, GameMain.STEP _step )
		{
			_gm.enabled = true;
			s_ChangeStep.Invoke( _gm, new object[] { _step } );
		}

		/// <summary>
		/// get_userdata_home.php as the home screen asks it, for what the server now holds.
		/// </summary>
		public static NWUserDataHome.Respons Home()
		{
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWUserDataHome>();
			NWUserDataHome nw = GameSteps.Connect<NWUserDataHome>( n => n.Connect( string.Empty, string.Empty ) );
			Assert.Equal( NetWorkError.ErrorStatus.SUCCESS, nw.GetErrorStatus() );
			return nw.GetRespons;
		}

		/// <summary>
		/// The first stages of a run of area 1 played and cleared, as their own game_start and game_result leave them.
		/// </summary>
		public static void Cleared( int _stages )
		{
			for( int stage = 1; stage <= _stages; stage++ ) {
				NWGameStart start = GameSteps.Connect<NWGameStart>( n => n.Connect( 1, stage, new NWGameStart.PutItemRecord[0], 0, 1 ) );
				Assert.Equal( NetWorkError.ErrorStatus.SUCCESS, start.GetErrorStatus() );
				SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWGameStart>();
				NWGameResult result = GameSteps.Connect<NWGameResult>( n => n.Connect( 1, 100, 1, stage, 1, 0, 0, new uint[0], 0, 0, new int[9] ) );
				Assert.Equal( NetWorkError.ErrorStatus.SUCCESS, result.GetErrorStatus() );
				SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWGameResult>();
			}
		}

		private static void Start()
		{
			GameSteps.Managers();
			GameSteps.NewUser();
			GameSteps.Tables();
		}

		[Fact]
		public void AStageBuildsItsMapFromTheServerAndStartsThere()
		{
			using( TestEnv env = new TestEnv() ) {
				Start();
				List<GameMain.STEP> steps = new List<GameMain.STEP>();
				GameMain gm = Play( 1, steps );
				Assert.Equal( new GameMain.STEP[] { GameMain.STEP.INITFIRST, GameMain.STEP.LOAD_SAVE, GameMain.STEP.LOAD_CONST,
					GameMain.STEP.LOAD_STAGEHASH, GameMain.STEP.LOAD, GameMain.STEP.BUILD_STAGE, GameMain.STEP.BUILD_NETWORK,
					GameMain.STEP.BUILD_MAP }, steps );

				// map_0001_01 from get_mapdata.php: 7x7, the gate G_16 in the middle of the top border, the player C_1
				// two rows below the centre.
				GameMainData gd = gm.m_GameMainData;
				Assert.Equal( "map_0001_01", GameStageData.Instance.MapCode );
				Assert.Equal( 7, GameStageData.Instance.MapCellWidth );
				List<string> gimmicks = new List<string>();
				gd.m_GameWorkGimmick.ForEach( gw => {
					gimmicks.Add( gw.m_Enum + " " + gw.m_CellX + "," + gw.m_CellY );
					return true;
				} );
				Assert.Contains( "G_016 0,3", gimmicks );
				GameWorkChara.GWChara player = null;
				for( int i = 0; i < gd.m_GameWorkChara.GetGWCharaNum(); i++ ) {
					if( gd.m_GameWorkChara.GetGWChara( i ).m_Enum == GameDef.MapObjChara.C_001 ) {
						player = gd.m_GameWorkChara.GetGWChara( i );
					}
				}
				Assert.Equal( GameMapAtr.CellXYToAtrID( 0, -2 ), player.m_AtrID );
				// Mapque: 10 turns, the gate opens with 2 nakama.
				Assert.Equal( 10, gd.m_GameWorkGameStatus.GetTurnRemain() );
				Assert.Equal( 2, gd.m_GameWorkGameStatus.GetGateQueNum() );

				// The server started the stage for one ticket; the game's own home data and its save say so.
				Assert.Equal( 4, SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().GetData().Ticket_Now );
				Assert.Equal( "1", Home().goto_stage_flag );
				Assert.Equal( GameSaveData.GameStateE.GamePlay, SingletonMonoBehaviour<GameSave>.Instance.GetData.GameState );
			}
		}

		[Fact]
		public void UsingAnItemInTheStageSpendsItOnTheServer()
		{
			using( TestEnv env = new TestEnv() ) {
				Start();
				NWItemBuy buy = GameSteps.Connect<NWItemBuy>( n => n.Connect( 8, NWItemBuy.PaymentMethod.GOLD ) );
				Assert.Equal( NetWorkError.ErrorStatus.SUCCESS, buy.GetErrorStatus() );
				GameMain gm = Play( 1 );
				GameMainData gd = gm.m_GameMainData;

				// The item list's use button, then the route step's window branch (GameSubTapRoute WINDOW) uses it.
				GHData.Doc.ItemSet( "I_08" );
				new GameObject( "WinItemUse" ).AddComponent<WinItemUse>().OnTapUse();
				Assert.Equal( GameWorkUI.SelectWayType.UseItem, gd.m_GameWorkUI.SelectWay );
				typeof( GameSubBase ).GetMethod( "UseItem", BindingFlags.Instance | BindingFlags.NonPublic ).Invoke( gm.m_GameSubBase, new object[] { gd } );
				FieldInfo sync = typeof( GameSubBase ).GetField( "m_UseItemSync", BindingFlags.Instance | BindingFlags.NonPublic );
				Assert.True( EngineLoop.RunUntil( () => (bool)sync.GetValue( gm.m_GameSubBase ), 300 ) );

				Assert.Equal( GameDef.ItemType.I_008, gd.m_GameWorkItem.GetUseItemID() );
				Assert.Equal( (int)gd.m_GameWorkItem.GetUseItemHash(), SingletonMonoBehaviour<GameSave>.Instance.GetData.UseItemHash );
				Assert.Equal( "0", Home().item_record.Find( r => r.item_id == "8" ).item_num );
			}
		}

		[Fact]
		public void BuyingAnItemInTheStageSpendsGoldOnTheServerAndUsesIt()
		{
			using( TestEnv env = new TestEnv() ) {
				Start();
				GameMain gm = Play( 1 );

				GHData.Doc.ItemSet( "I_08" );
				new GameObject( "WinItemBuy" ).AddComponent<WinItemBuy>().OnTapBuy_Gold();
				Assert.True( EngineLoop.RunUntil( () => gm.m_GameMainData.m_GameWorkUI.SelectWay == GameWorkUI.SelectWayType.UseItem, 300 ) );

				// Item 8 at level 1 costs 500 gold of the new user's 1000; the item is used at once.
				Assert.Equal( GameDef.ItemType.I_008, gm.m_GameMainData.m_GameWorkItem.GetUseItemID() );
				Assert.True( gm.m_GameMainData.m_GameWorkItem.IsUseItemBuy() );
				Assert.Equal( "500", Home().gold );
			}
		}

		[Fact]
		public void ATicketRetrySpendsATicketAndReloadsTheStageAsARetry()
		{
			using( TestEnv env = new TestEnv() ) {
				Start();
				Cleared( 1 );
				GameMain gm = Play( 2 );

				// The continue window's ticket retry; GameSubGameEnd then returns RETRY_TICKET.
				new GameObject( "WinContinue" ).AddComponent<WinContinue>().OnTapMissionRetry();
				Assert.Equal( GameWorkUI.SelectWayType.RetryGame, gm.m_GameMainData.m_GameWorkUI.SelectWay );
				Jump( gm, GameMain.STEP.RETRY_TICKET );
				Assert.True( EngineLoop.RunUntil( () => Step( gm ) == GameMain.STEP.DESTROY, 300 ) );
				Assert.Equal( GameSaveData.GameStateE.GameRetry, SingletonMonoBehaviour<GameSave>.Instance.GetData.GameState );

				// DESTROY loads the stage again and the server starts it again; one ticket for the run, one for the retry.
				GameMain retry = Built( gm );
				Assert.Equal( "map_0001_02", GameStageData.Instance.MapCode );
				Assert.Equal( 3, SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().GetData().Ticket_Now );
				Assert.Equal( "2", Home().goto_stage_flag );
			}
		}

		[Fact]
		public void ClearingAStageRecordsItOnTheServerAndLoadsTheNextStage()
		{
			using( TestEnv env = new TestEnv() ) {
				Start();
				GameMain gm = Play( 1 );

				// What GameSubCharaMove sets when the player stands on the exit gate.
				gm.m_GameMainData.m_GameWorkGameStatus.SetGameStatus( GameWorkGameStatus.GameStatus.GameClear );
				Jump( gm, GameMain.STEP.CLOSE_GAME );
				Assert.True( EngineLoop.RunUntil( () => Step( gm ) == GameMain.STEP.DESTROY, 300 ) );
				GameSaveData save = SingletonMonoBehaviour<GameSave>.Instance.GetData;
				Assert.Equal( GameSaveData.GameStateE.GameStart, save.GameState );
				Assert.Equal( 2, save.StageID );

				// The next stage loads and the server starts it, which it does only after the first was cleared.
				GameMain next = Built( gm );
				Assert.Equal( "map_0001_02", GameStageData.Instance.MapCode );
				Assert.Equal( "2", Home().goto_stage_flag );
			}
		}

		[Fact]
		public void ALittleBreakFromThePauseMenuGoesToTheTitleAndKeepsTheStage()
		{
			using( TestEnv env = new TestEnv() ) {
				Start();
				GameMain gm = Play( 1 );

				new GameObject( "WinGameOption" ).AddComponent<WinGameOption>().OnTapResume();
				EngineLoop.Frame();
				GameSteps.Tap( SingletonMonoBehaviour<SysPopManager>.Instance.m_SysPop.m_yes );
				EngineLoop.Run( 3 );
				Assert.Equal( GameWorkUI.SelectWayType.LittleBreak, gm.m_GameMainData.m_GameWorkUI.SelectWay );
				// GameSubTapRoute returns DESTROY for a little break.
				Jump( gm, GameMain.STEP.DESTROY );
				Assert.True( EngineLoop.RunUntil( () => Application.loadedLevelName == "GameTitle", 300 ) );

				GameSaveData save = SingletonMonoBehaviour<GameSave>.Instance.GetData;
				Assert.Equal( GameSaveData.GameStateE.GamePlay, save.GameState );
				Assert.Equal( 1, save.StageID );
			}
		}

		[Fact]
		public void WithRecordingOnAStageOnADeviceWithoutTheRecorderIsNotRecorded()
		{
			using( TestEnv env = new TestEnv() ) {
				Start();
				AppSave.Doc.SetSettingRokuga( true );
				GameMain gm = Play( 1 );
				GameMainData gd = gm.m_GameMainData;
				Assert.False( gd.Rokuga );

				// After a clear there is nothing to post: LOBIREC_SEND goes on at once.
				gd.m_GameWorkGameStatus.SetGameStatus( GameWorkGameStatus.GameStatus.GameClear );
				Jump( gm, GameMain.STEP.LOBIREC_SEND );
				Assert.True( EngineLoop.RunUntil( () => Step( gm ) != GameMain.STEP.LOBIREC_SEND, 10 ) );
				Assert.Equal( GameMain.STEP.INTERRUPTION, Step( gm ) );
				Assert.False( AppData.Doc.IsLobiPost() );
			}
		}
	}
}
