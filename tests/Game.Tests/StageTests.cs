// J40–J45: a stage in scene GameMain, its step machine run from the scene table's GameMain and played by the user's
// touches.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StageTests
	{
		/// <summary>
		/// The save of a new game of area 1 at the stage, as MenuWorldMap.CommGameStart writes it, then scene GameMain,
		/// run until its first route can be drawn.
		/// </summary>
		public static GameMainData Play( int _stage )
		{
			GameSave save = SingletonMonoBehaviour<GameSave>.Instance;
			save.GetData.SetupNewGame( 1, _stage, 0, 1, 0 );
			save.RequestSave();
			Assert.True( EngineLoop.RunUntil( () => save.IsDoneSave, 60 ) );
			SingletonMonoBehaviour<SceneManager>.Instance.NextSceneFadeOut( "GameMain", 0.3f );
			return Loaded( null );
		}

		/// <summary>
		/// Waits for a stage other than the previous one and runs it until its first route can be drawn.
		/// </summary>
		public static GameMainData Loaded( GameMainData _previous )
		{
			GameMainData gd = null;
			Assert.True( EngineLoop.RunUntil( () => ( gd = (GameMainData)Object.FindObjectOfType( typeof( GameMainData ) ) ) != null && gd != _previous, 600 ) );
			GameSteps.RouteReady( gd );
			return gd;
		}

		/// <summary>
		/// The three turns that clear stage 1 of area 1: the tutorial's route to the nakama in front, a round past
		/// the two others, then the way to the opened gate (the NPCs' walk is the same in every run from InitState).
		/// </summary>
		public static void ClearStage1( GameMainData _data )
		{
			GameSteps.Route( _data, 0, -2, 0, -1, 0, 0, 0, 1 );
			GameSteps.RouteReady( _data );
			Assert.False( _data.m_GameWorkGameStatus.IsGateOpened() );
			GameSteps.Route( _data, 0, 1, -1, 1, -1, 0, 0, 0, 1, 0, 1, -1 );
			GameSteps.RouteReady( _data );
			Assert.True( _data.m_GameWorkGameStatus.IsGateOpened() );
			GameSteps.Route( _data, 1, -1, 0, -1, 0, 0, 0, 1, 0, 2, 0, 3 );
		}

		/// <summary>
		/// The area's rewards that the stage's start gave (kind, item, number), and the three icons of its reward window,
		/// shown at the fade-in and closed by a touch.
		/// </summary>
		public static List<string> Rewards( GameMainData _data )
		{
			WinAreaReward win = _data.GetGameUIManager().GetClass<WinAreaReward>();
			Assert.False( win.gameObject.activeSelf );
			Assert.All( win.Grid.gameObject.GetComponentsInChildren<UISprite>( true ), s => Assert.Equal( s.name != "SprShadow", s.gameObject.activeSelf ) );
			return SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataArea>().GetDataAll_Reward().ConvertAll( r => r.Kind + " " + r.ItemID + " " + r.ItemNum );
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

		/// <summary>
		/// A new user with the tables; the stand-in's random numbers start over, so that the NPCs walk as the routes
		/// expect.
		/// </summary>
		public static void Start()
		{
			Random.InitState( 0 );
			GameSteps.Managers();
			GameSteps.NewUser();
			GameSteps.Tables();
		}

		[Fact]
		public void AStageBuildsItsMapFromTheServerAndStartsThere()
		{
			using( TestEnv env = new TestEnv() ) {
				Start();
				GameMainData gd = Play( 1 );

				// map_0001_01 from get_mapdata.php: 7x7, the gate G_16 in the middle of the top border, the player C_1
				// two rows below the centre.
				Assert.Equal( "map_0001_01", GameStageData.Instance.MapCode );
				Assert.Equal( 7, GameStageData.Instance.MapCellWidth );
				List<string> gimmicks = new List<string>();
				gd.m_GameWorkGimmick.ForEach( gw => {
					gimmicks.Add( gw.m_Enum + " " + gw.m_CellX + "," + gw.m_CellY );
					return true;
				} );
				Assert.Contains( "G_016 0,3", gimmicks );
				Assert.Equal( GameMapAtr.CellXYToAtrID( 0, -2 ), gd.GetCharaManager().FindPlayer().GetAtrID() );
				// The tutorial's page of the stage (how to play) showed until its close.
				Assert.Equal( "How to play", gd.GetGameUIManager().GetClass<WinTuto>().transform.Find( "LblName" ).GetComponent<UILabel>().text );
				// Mapque: 10 turns, the gate opens with 2 nakama.
				Assert.Equal( 10, gd.m_GameWorkGameStatus.GetTurnRemain() );
				Assert.Equal( 2, gd.m_GameWorkGameStatus.GetGateQueNum() );
				// Area 1's clear rewards at level 1, still to be won, were shown: 100 gold, a red ball, an item 2.
				Assert.Equal( new List<string> { "1 0 100", "2 2 1", "3 2 1" }, Rewards( gd ) );

				// The server started the stage for one ticket; the game's own home data and its save say so.
				Assert.Equal( 4, SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().GetData().Ticket_Now );
				Assert.Equal( "1", Home().goto_stage_flag );
				Assert.Equal( GameSaveData.GameStateE.GamePlay, SingletonMonoBehaviour<GameSave>.Instance.GetData.GameState );
			}
		}

		[Fact]
		public void ClearingTheFirstStageRecordsItOnTheServerAndLoadsTheNextStage()
		{
			using( TestEnv env = new TestEnv() ) {
				Start();
				// With recording on, a device without the recorder records nothing and posts nothing.
				AppSave.Doc.SetSettingRokuga( true );
				GameMainData gd = Play( 1 );
				Assert.False( gd.Rokuga );

				string log = TitleTests.Logged( () => {
					ClearStage1( gd );
					Assert.True( EngineLoop.RunUntil( () => gd == null, 900 ) );
				} );
				Assert.Contains( "game_result.php", log );
				Assert.DoesNotContain( "Error:", log );
				Assert.DoesNotContain( "was not found", log );
				Assert.False( AppData.Doc.IsLobiPost() );
				GameSaveData save = SingletonMonoBehaviour<GameSave>.Instance.GetData;
				Assert.Equal( GameSaveData.GameStateE.GameStart, save.GameState );
				Assert.Equal( 2, save.StageID );

				// The next stage loads and the server starts it, which it does only after the first was cleared; its area
				// window showed the stage and its mission until its start button closed it.
				WinAreaDetail area = Loaded( gd ).GetGameUIManager().GetClass<WinAreaDetail>();
				Assert.Equal( "map_0001_02", GameStageData.Instance.MapCode );
				Assert.Equal( "Stage 2", area.transform.Find( "LblAreaName" ).GetComponent<UILabel>().text );
				Assert.False( area.gameObject.activeSelf );
				Assert.Equal( "2", Home().goto_stage_flag );
				Assert.False( SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataArea>().IsReward() );
			}
		}

		[Fact]
		public void AStageLeftToItsTurnLimitEndsAndIsRetriedForATicket()
		{
			using( TestEnv env = new TestEnv() ) {
				Start();
				GameMainData gd = Play( 1 );

				// Nine turns gone as GameSubTurnEnd counts them, and the hearts; the last turn is played, and the turn
				// end looks at the turns before the hearts.
				GameWorkGameStatus status = gd.m_GameWorkGameStatus;
				for( int i = 0; i < 9; i++ ) {
					status.DecTurnRemain();
				}
				while( status.IsNoHeart() == false ) {
					status.DecHeartRemain();
				}
				GameSteps.Route( gd, 0, -2, 0, -1, 0, 0, 0, 1 );
				Assert.True( EngineLoop.RunUntil( () => status.GetGameStatus() != GameWorkGameStatus.GameStatus.None, 600 ) );
				Assert.Equal( GameWorkGameStatus.GameStatus.GameOverByTurn, status.GetGameStatus() );

				// In the story area the game over goes straight to the retry: the stage loads again for a second ticket.
				GameMainData retry = Loaded( gd );
				Assert.Equal( "map_0001_01", GameStageData.Instance.MapCode );
				Assert.Equal( 10, retry.m_GameWorkGameStatus.GetTurnRemain() );
				Assert.Equal( 3, SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().GetData().Ticket_Now );
			}
		}
	}
}
