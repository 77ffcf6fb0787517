// J40–J44 rules: the turn end's game-over order, the gate, the exit gate's clear, the area clear on the last stage, a map the
// server lacks.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StageRuleTests
	{
		private static GameMain Play( int _stage )
		{
			GameSteps.Managers();
			GameSteps.NewUser();
			GameSteps.Tables();
			return StageTests.Play( _stage );
		}

		/// <summary>
		/// One turn end from the given state: the step the machine goes to and the state it ends the game with.
		/// </summary>
		private static GameWorkGameStatus.GameStatus TurnEnd( GameMain _gm, GameDef.GameRuleType _rule, int _turns, bool _noHeart, GameMain.STEP _next )
		{
			GameWorkGameStatus status = _gm.m_GameMainData.m_GameWorkGameStatus;
			status.SetGameStatus( GameWorkGameStatus.GameStatus.None );
			status.AddTurnRemain( _turns - status.GetTurnRemain() );
			status.ApplyKaifuku( 3 );
			while( _noHeart && status.IsNoHeart() == false ) {
				status.DecHeartRemain();
			}
			GameStageData.Instance.GameRule = _rule;
			StageTests.Jump( _gm, GameMain.STEP.TURN_END );
			EngineLoop.Frame();
			Assert.Equal( _next, StageTests.Step( _gm ) );
			return status.GetGameStatus();
		}

		/// <summary>
		/// One CHARA_MOVE step with no route drawn: the step the machine goes to next.
		/// </summary>
		private static GameMain.STEP CharaMove( GameMain _gm )
		{
			StageTests.Jump( _gm, GameMain.STEP.CHARA_MOVE );
			Assert.True( EngineLoop.RunUntil( () => StageTests.Step( _gm ) != GameMain.STEP.CHARA_MOVE, 60 ) );
			return StageTests.Step( _gm );
		}

		[Fact]
		public void ATurnEndEndsTheGameByTimeThenTurnsThenHearts()
		{
			using( TestEnv env = new TestEnv() ) {
				GameMain gm = Play( 1 );
				GameWorkGameStatus status = gm.m_GameMainData.m_GameWorkGameStatus;

				Assert.Equal( GameWorkGameStatus.GameStatus.None, TurnEnd( gm, GameDef.GameRuleType.Normal, 5, false, GameMain.STEP.TURN_END_ITEM_AFFECT ) );
				Assert.Equal( 4, status.GetTurnRemain() );
				Assert.Equal( GameWorkGameStatus.GameStatus.GameOverByTurn, TurnEnd( gm, GameDef.GameRuleType.Normal, 1, true, GameMain.STEP.GAME_END ) );
				Assert.Equal( GameWorkGameStatus.GameStatus.GameOverByHeart, TurnEnd( gm, GameDef.GameRuleType.Normal, 5, true, GameMain.STEP.GAME_END ) );
				// A time-limit stage ends on time (none is left here) before the hearts are looked at.
				Assert.Equal( GameWorkGameStatus.GameStatus.GameOverByTime, TurnEnd( gm, GameDef.GameRuleType.TimeLimit, 5, true, GameMain.STEP.GAME_END ) );
			}
		}

		[Fact]
		public void TheGateOpensOnceEnoughNakamaHaveJoined()
		{
			using( TestEnv env = new TestEnv() ) {
				GameMain gm = Play( 1 );
				GameWorkGameStatus status = gm.m_GameMainData.m_GameWorkGameStatus;

				status.IncNakamaNumTotal();
				StageTests.Jump( gm, GameMain.STEP.GATE_OPEN );
				EngineLoop.Frame();
				Assert.Equal( GameMain.STEP.GIMMICK_PROGRESS, StageTests.Step( gm ) );
				Assert.False( status.IsGateOpened() );

				// The opening plays through the game camera, which BUILD_CAMERA makes.
				status.IncNakamaNumTotal();
				StageTests.Jump( gm, GameMain.STEP.BUILD_CAMERA );
				EngineLoop.Frame();
				StageTests.Jump( gm, GameMain.STEP.GATE_OPEN );
				Assert.True( EngineLoop.RunUntil( () => StageTests.Step( gm ) == GameMain.STEP.GATE_BONUS, 600 ) );
				Assert.True( status.IsGateOpened() );
			}
		}

		[Fact]
		public void ClearingTheLastStageClearsTheAreaOnTheServer()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				GameSteps.NewUser();
				GameSteps.Tables();
				StageTests.Cleared( 4 );
				GameMain gm = StageTests.Play( 5 );
				GameMainData gd = gm.m_GameMainData;
				Assert.True( gd.m_GameWorkGameStatus.IsLastStage() );

				gd.m_GameWorkGameStatus.SetGameStatus( GameWorkGameStatus.GameStatus.GameClear );
				StageTests.Jump( gm, GameMain.STEP.CLOSE_GAME );
				Assert.True( EngineLoop.RunUntil( () => Application.loadedLevelName == "GameHome", 600 ) );

				// The area result the game shows is the server's: four stages at 100 and the last one.
				Assert.Equal( 400 + gd.m_GameWorkGameStatus.GetScoreStage(), gd.m_GameWorkAreaResult.AreaScore );
				Assert.Equal( GameSaveData.GameStateE.NoGame, SingletonMonoBehaviour<GameSave>.Instance.GetData.GameState );
				NWUserDataHome.Respons home = StageTests.Home();
				// The transfer point out of zone 1 opens; area 2 lies in zone 2, which waits for the transfer.
				Assert.Equal( "1", home.norikae_record[0].open_flag );
				Assert.Equal( "1", home.act_record[0].area_active_no );
				Assert.Equal( "0", home.goto_area_flag );
			}
		}

		[Fact]
		public void AStageWhoseMapTheServerLacksReturnsToTheTitle()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				GameSteps.NewUser();
				GameSteps.Tables();
				GameSave save = SingletonMonoBehaviour<GameSave>.Instance;
				save.GetData.SetupNewGame( 1, 6, 0, 1, 0 );
				save.RequestSave();
				Assert.True( EngineLoop.RunUntil( () => save.IsDoneSave, 60 ) );
				SingletonMonoBehaviour<SceneManager>.Instance.NextSceneFadeOut( "GameMain", 0.3f );

				SysPopManager pop = SingletonMonoBehaviour<SysPopManager>.Instance;
				Assert.True( EngineLoop.RunUntil( () => pop.IsShow(), 300 ) );
				pop.m_SysPop.OnTapRetryClose_Close();
				Assert.True( EngineLoop.RunUntil( () => Application.loadedLevelName == "GameTitle", 300 ) );
			}
		}

		[Fact]
		public void ReachingTheExitGateClearsTheStage()
		{
			using( TestEnv env = new TestEnv() ) {
				GameMain gm = Play( 1 );
				GameMainData gd = gm.m_GameMainData;

				// BUILD_GIMMICK links the gate G_16 at (0,3) and the tunnel it adds to their cells (plain models with
				// the animator they set); BUILD_CAMERA makes the camera that the move step focuses.
				MapGimmickBase gate = GameSteps.Inactive<MapGimmick16Gate>();
				MapGimmickBase tunnel = GameSteps.Inactive<MapGimmick17ExitGate>();
				gate.m_Prefab = tunnel.m_Prefab = new GameObject( "Model" ).AddComponent<Animator>().gameObject;
				List<GameObject> prefabs = gd.GetMapGimmickManager().m_PrefabList;
				prefabs.AddRange( new GameObject[18] );
				prefabs[(int)GameDef.MapObjGimmick.G_016] = gate.gameObject;
				prefabs[(int)GameDef.MapObjGimmick.G_017] = tunnel.gameObject;
				StageTests.Jump( gm, GameMain.STEP.BUILD_GIMMICK );
				EngineLoop.Frame();
				StageTests.Jump( gm, GameMain.STEP.BUILD_CAMERA );
				EngineLoop.Frame();

				// The tap parts that the move step clears, and the player set from its GWChara as CharaManager.Setting
				// does; both wake, then their frame update, which draws the markers and the body model, stays off. The
				// player is off the manager's list, whose speed change also drives the body.
				TapParts parts = GameSteps.Inactive<TapParts>();
				parts._TapMarker = GameSteps.Inactive<TapMarker>().gameObject;
				parts._TapMarkerAir = GameSteps.Inactive<TapMarkerAir>().gameObject;
				CharaParts player = GameSteps.Inactive<CharaParts>();
				foreach( Component c in new Component[] { parts, player } ) {
					c.gameObject.SetActive( true );
					c.gameObject.SetActive( false );
				}
				gd.GetTapManager().m_TapParts = parts;
				GameWorkChara.GWChara gw = null;
				gd.m_GameWorkChara.ForEach( c => { if( c.m_Enum == GameDef.MapObjChara.C_001 ) { gw = c; } return true; } );
				gw.m_CharaParts = player;
				player.Setting( gw );
				typeof( CharaManager ).GetField( "m_CharaPartsPlayer", BindingFlags.Instance | BindingFlags.NonPublic ).SetValue( gd.GetCharaManager(), player );

				// At its start cell the turn goes on to the dog; on the gate the stage is cleared.
				GameWorkGameStatus status = gd.m_GameWorkGameStatus;
				Assert.Equal( GameMain.STEP.DOG_MOVE, CharaMove( gm ) );
				Assert.Equal( GameWorkGameStatus.GameStatus.None, status.GetGameStatus() );
				gw.m_AtrID = GameMapAtr.CellXYToAtrID( 0, 3 );
				player.Setting( gw );
				Assert.Equal( GameMain.STEP.GAME_END, CharaMove( gm ) );
				Assert.Equal( GameWorkGameStatus.GameStatus.GameClear, status.GetGameStatus() );
			}
		}
	}
}
