// J40–J44 rules: the area clear on the last stage, a map the server lacks.
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StageRuleTests
	{
		[Fact]
		public void ClearingTheLastStageClearsTheAreaOnTheServer()
		{
			using( TestEnv env = new TestEnv() ) {
				StageTests.Start();
				StageTests.Cleared( 4 );
				GameMainData gd = StageTests.Play( 5 );
				Assert.True( gd.m_GameWorkGameStatus.IsLastStage() );

				// map_0001_05: the two nakama on the way to the middle open the gate; then the way to it.
				GameSteps.Route( gd, 0, -2, -1, -2, -1, -1, 0, -1, 0, 0, 0, 1 );
				GameSteps.Route( gd, 0, 1, 0, 2, 0, 3 );
				Assert.True( EngineLoop.RunUntil( () => Application.loadedLevelName == "GameHome", 900 ) );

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
				GameSteps.Tap( pop.m_SysPop.m_retryclose_close );
				Assert.True( EngineLoop.RunUntil( () => Application.loadedLevelName == "GameTitle", 300 ) );
			}
		}
	}
}
