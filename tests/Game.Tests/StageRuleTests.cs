// J40–J44 rules: the turn end's game-over order, the gate, the area clear on the last stage, a map the server lacks.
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
				Assert.Equal( "2", home.act_record[0].area_active_no );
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
	}
}
