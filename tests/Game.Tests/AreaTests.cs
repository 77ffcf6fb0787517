// J17, J18, J28, J38, J41–J44 past the tutorial area: area 2 in zone 2, reached by the zone transfer, through the scripts
// the world map, its windows and the stage's step machine call.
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
		/// Stage 1 of area 2 started from the home's world map (its plate on zone 2, then its window's start button),
		/// until its route can be drawn; the stand-in's random numbers start over, so that the NPCs walk as the routes
		/// expect.
		/// </summary>
		private static GameMainData Start()
		{
			GameSteps.HomeScreen();
			GameSteps.Tap( "ZonePlateBase(Clone)1/AreaIconBase(Clone)1" );
			Random.InitState( 0 );
			GameSteps.Tap( "BtnStageStart" );
			return StageTests.Loaded( null );
		}

		/// <summary>
		/// The turns that clear each stage of area 2: two nakama on the way open the gate, then the way to it (the first
		/// stage's passes the red ball).
		/// </summary>
		private static readonly int[][][] s_Routes = {
			new int[][] { new int[] { 0, -2, -1, -2, -1, -1, -2, -1, -2, 0, -2, 1 }, new int[] { -2, 1, -1, 1, -1, 2, 0, 2, 0, 3 } },
			new int[][] { new int[] { 0, -2, 0, -1, 0, 0, 0, 1, 1, 1 }, new int[] { 1, 1, 1, 2, 0, 2, 0, 3 } },
			new int[][] { new int[] { 0, -2, -1, -2, -2, -2, -2, -1, -2, 0, -2, 1 }, new int[] { -2, 1, -2, 2, -1, 2, 0, 2, 0, 3 } } };

		/// <summary>
		/// The user's routes through the stage (1 to 3) to its clear, and its stage result once shown.
		/// </summary>
		internal static WinStageResult Clear( GameMainData _data, int _stage )
		{
			foreach( int[] route in s_Routes[_stage - 1] ) {
				GameSteps.Route( _data, route );
			}
			return Shown<WinStageResult>( _data );
		}

		/// <summary>
		/// Stage 1 cleared and its result touched through: stage 2, loaded.
		/// </summary>
		private static GameMainData Stage2( GameMainData _data )
		{
			TapThrough( Clear( _data, 1 ) );
			return StageTests.Loaded( _data );
		}

		/// <summary>
		/// A heart game over by the user's move with no hearts left; the continue window opens and its jewel retry is
		/// tapped.
		/// </summary>
		private static void ContinueForJewels( GameMainData _data )
		{
			while( _data.m_GameWorkGameStatus.IsNoHeart() == false ) {
				_data.m_GameWorkGameStatus.DecHeartRemain();
			}
			GameSteps.Route( _data, 0, -2, 1, -2 );
			WinContinue win = Shown<WinContinue>( _data );
			GameSteps.Tap( win, "BtnRetry" );
		}

		/// <summary>
		/// Turns played as GameSubTurnEnd counts them.
		/// </summary>
		private static void PlayTurns( GameMainData _data, int _turns )
		{
			for( int i = 0; i < _turns; i++ ) {
				_data.m_GameWorkGameStatus.DecTurnRemain();
			}
		}

		/// <summary>
		/// The stage's scene loaded again from its save, as the start resumes an interrupted game, until its HUD is
		/// built; whether it asked the server for its stage hash (GameSubLoadStageHash) is read from the log.
		/// </summary>
		private static GameMainData Resume( GameMainData _previous, out bool _hashAsked )
		{
			GameMainData gd = null;
			string log = TitleTests.Logged( () => {
				SingletonMonoBehaviour<SceneManager>.Instance.NextSceneFadeOut( "GameMain", 0.3f );
				Assert.True( EngineLoop.RunUntil( () => ( gd = (GameMainData)Object.FindObjectOfType( typeof( GameMainData ) ) ) != null && gd != _previous
					&& gd.GetGameUIManager() != null, 600 ) );
			} );
			_hashAsked = log.Contains( "get_stage_hash.php" );
			return gd;
		}

		/// <summary>
		/// The app stops as soon as the continue has gone through on the server (game_continue.php asked), before the
		/// retry is saved.
		/// </summary>
		private static void StopAfterContinue( GameMainData _data )
		{
			System.IO.StringWriter log = new System.IO.StringWriter();
			System.IO.TextWriter console = System.Console.Out;
			System.Console.SetOut( log );
			try {
				Assert.True( EngineLoop.RunUntil( () => log.ToString().Contains( "game_continue.php" ), 600 ) );
			} finally {
				System.Console.SetOut( console );
			}
			_data.GetComponent<GameMain>().enabled = false;
		}

		/// <summary>
		/// The result window that the stage's step shows, once it has opened.
		/// </summary>
		internal static T Shown<T>( GameMainData _data ) where T : MenuBase
		{
			T win = null;
			Assert.True( EngineLoop.RunUntil( () => ( win = _data.GetGameUIManager().GetClass<T>() ) != null && win.IsEnable(), 1500 ) );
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
		/// Touches the screen until the result window has gone (its count-up starts, is skipped, then it closes).
		/// </summary>
		internal static void TapThrough( MenuBase _win )
		{
			Assert.True( EngineLoop.RunUntil( () => {
				GameSteps.Touch();
				EngineLoop.Frame();
				return _win == null || !_win.gameObject.activeInHierarchy;
			}, 600 ) );
		}

		//------------------------------------
		// J17: starting an area
		//------------------------------------
		[Fact]
		public void StartingTheSecondAreaGoesToTheStageWithoutThePrologue()
		{
			using( TestEnv env = new TestEnv() ) {
				InZone2();
				GameMainData gd = Start();

				Assert.Equal( "GameMain", Application.loadedLevelName );
				Assert.Equal( "map_0002_01", GameStageData.Instance.MapCode );
				Assert.Equal( "2", StageTests.Home().goto_area_flag );
				// Its clear rewards at level 1 were shown: 200 gold, a blue ball, an item 3.
				Assert.Equal( new System.Collections.Generic.List<string> { "1 0 200", "2 3 1", "3 3 1" }, StageTests.Rewards( gd ) );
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
				GameSteps.HomeScreen();
				GameSteps.HomeData();
				MenuDataZone zones = HomeTests.Data<MenuDataZone>();
				Assert.True( zones.IsOpen( 1, 1 ) );
				Assert.False( zones.IsClear( 1, 1 ) );
				int gold = HomeTests.Data<MenuDataUser>().Gold();
				int jewel = HomeTests.Data<MenuDataUser>().SeishunCoin();

				// The transfer point's icon at the end of zone 1 opens its window; five stars of area 1 meet the quota of
				// three.
				GameSteps.Tap( "ZonePlateBase(Clone)0/PointIconBase(Clone)0" );
				GameSteps.Tap( "WinPointChange/BtnStar" );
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
				GameMainData gd = Stage2( Start() );
				PlayTurns( gd, 3 );
				NWUserDataHome.Respons before = StageTests.Home();
				string jewel = before.seishun_coin, ticket = before.ticket;

				ContinueForJewels( gd );

				// The stage loads again as a retry, with all its turns; five jewels paid and no ticket.
				GameMainData retry = StageTests.Loaded( gd );
				Assert.Equal( "map_0002_02", GameStageData.Instance.MapCode );
				Assert.Equal( 10, retry.m_GameWorkGameStatus.GetTurnRemain() );
				NWUserDataHome.Respons home = StageTests.Home();
				Assert.Equal( int.Parse( jewel ) - 5, int.Parse( home.seishun_coin ) );
				Assert.Equal( ticket, home.ticket );
			}
		}

		//------------------------------------
		// J42, J43: the pause's give-up check, its give-up and the mission page's ticket retry
		//------------------------------------
		/// <summary>
		/// The HUD's setting button, then the pause window's give-up: at stage 1 with no friend, the continue window on
		/// its give-up check.
		/// </summary>
		private static WinContinue GiveUpCheck( GameMainData _data )
		{
			GameSteps.Tap( _data.GetGameUIManager().GetClass<GameHeadder>(), "Button_Setting" );
			GameSteps.Tap( Shown<WinGameOption>( _data ), "BtnGiveUp" );
			return Shown<WinContinue>( _data );
		}

		[Fact]
		public void ThePausesGiveUpCheckOpensTheMissionPageWhoseTicketRetryReloadsTheStage()
		{
			using( TestEnv env = new TestEnv() ) {
				InZone2();
				// Runs of area 1 started and thrown away leave one ticket, which the start of area 2 takes.
				while( StageTests.Home().ticket != "1" ) {
					HomeTests.ThrowAwayRun();
				}
				GameMainData gd = Start();
				// The check's retry select opens the mission page, which asks the server for the tickets.
				WinContinue win = GiveUpCheck( gd );
				GameSteps.Tap( win, "BtnRetrySelect" );
				Assert.True( EngineLoop.RunUntil( () => Label( win, "LblTicketNum" ).text == "0/5", 60 ) );

				// With no ticket the retry asks first; its yes opens the stage's ticket window, whose gold recovery fills
				// the tickets and goes back to the page.
				GameSteps.Tap( win, "BtnTicketRetry" );
				GameSteps.Tap( GameSteps.Popup( 60 ).m_yes );
				GameSteps.Tap( Shown<WinTicket>( gd ), "BtnYesGoldTime" );
				Assert.True( EngineLoop.RunUntil( () => win.IsEnable() && Label( win, "LblTicketNum" ).text == "5/5", 300 ) );
				int jewel = HomeTests.Data<MenuDataUser>().SeishunCoin();

				GameSteps.Tap( win, "BtnTicketRetry" );

				// The stage loads again as a retry: the continue it sends takes five jewels, its start again a ticket.
				StageTests.Loaded( gd );
				Assert.Equal( "map_0002_01", GameStageData.Instance.MapCode );
				NWUserDataHome.Respons home = StageTests.Home();
				Assert.Equal( jewel - 5, int.Parse( home.seishun_coin ) );
				Assert.Equal( "4", home.ticket );
			}
		}

		[Fact]
		public void ThePausesGiveUpCheckGivesUpTheStageAndTheHomeLoads()
		{
			using( TestEnv env = new TestEnv() ) {
				InZone2();
				GameMainData gd = Start();
				GameSteps.Tap( GiveUpCheck( gd ), "BtnGiveUp" );

				// The stage ends as given up; the recording check that follows says no, and the home loads.
				GameSteps.Tap( Shown<WinContinue>( gd ), "BtnNo" );
				Assert.True( EngineLoop.RunUntil( () => Application.loadedLevelName == "GameHome", 900 ) );
				Assert.Equal( GameSaveData.GameStateE.NoGame, SingletonMonoBehaviour<GameSave>.Instance.GetData.GameState );
				Assert.Equal( "0", StageTests.Home().goto_area_flag );
			}
		}

		//------------------------------------
		// J43: pause (past the story area, whose tutorial takes no little break)
		//------------------------------------
		[Fact]
		public void ALittleBreakFromThePauseButtonGoesToTheTitleAndKeepsTheStage()
		{
			using( TestEnv env = new TestEnv() ) {
				InZone2();
				GameMainData gd = Start();

				// The HUD's setting button opens the pause window; its tutorial button the tutorial list, whose second plate
				// shows its page; the page's close goes back to the list, the list's to the pause window.
				GameSteps.Tap( gd.GetGameUIManager().GetClass<GameHeadder>(), "Button_Setting" );
				GameSteps.Tap( Shown<WinGameOption>( gd ), "BtnTutorial" );
				GameSteps.Tap( "WinTutoList/Scroll/Grid/PltTuto1" );
				WinTuto page = Shown<WinTuto>( gd );
				Assert.Equal( "Friends", Label( page, "LblName" ).text );
				GameSteps.Tap( page, "close" );
				GameSteps.Tap( Shown<WinTutoList>( gd ), "close" );
				// Its little break asks first.
				GameSteps.Tap( Shown<WinGameOption>( gd ), "BtnResume" );
				GameSteps.Tap( SingletonMonoBehaviour<SysPopManager>.Instance.m_SysPop.m_yes );
				Assert.True( EngineLoop.RunUntil( () => Application.loadedLevelName == "GameTitle", 300 ) );

				GameSaveData save = SingletonMonoBehaviour<GameSave>.Instance.GetData;
				Assert.Equal( GameSaveData.GameStateE.GamePlay, save.GameState );
				Assert.Equal( 2, save.AreaID );
				Assert.Equal( 1, save.StageID );
			}
		}

		//------------------------------------
		// J41: an item in play
		//------------------------------------
		/// <summary>
		/// The footer's item button, then the list's plate of the item.
		/// </summary>
		private static void TapItem( GameMainData _data, string _item )
		{
			GameSteps.Tap( _data.GetGameUIManager().GetClass<GameFooter>(), "Button_Item" );
			WinItemList list = Shown<WinItemList>( _data );
			string name = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblItem, TsvRecItem>().Find( _item ).Name;
			UILabel plate = null;
			Assert.True( EngineLoop.RunUntil( () => ( plate = System.Array.Find( list.Grid.gameObject.GetComponentsInChildren<UILabel>(),
				l => l.name == "LblName" && l.text == name ) ) != null, 60 ) );
			GameSteps.Tap( plate.transform.parent.gameObject );
		}

		[Fact]
		public void AnItemUsedFromTheHudIsSpentOnTheServer()
		{
			using( TestEnv env = new TestEnv() ) {
				// An item 16 bought at home.
				InZone2();
				Assert.Equal( NetWorkError.ErrorStatus.SUCCESS, GameSteps.Connect<NWItemBuy>( n => n.Connect( 16, NWItemBuy.PaymentMethod.GOLD ) ).GetErrorStatus() );
				GameSteps.HomeData();
				GameMainData gd = Start();

				// Its plate in the footer's item list, then the use window's button.
				TapItem( gd, "I_16" );
				GameSteps.Tap( Shown<WinItemUse>( gd ), "BtnUse" );

				Assert.True( EngineLoop.RunUntil( () => gd.m_GameWorkItem.GetUseItemID() == GameDef.ItemType.I_016, 300 ) );
				GameSteps.RouteReady( gd );
				Assert.Equal( (int)gd.m_GameWorkItem.GetUseItemHash(), SingletonMonoBehaviour<GameSave>.Instance.GetData.UseItemHash );
				Assert.Equal( "0", StageTests.Home().item_record.Find( r => r.item_id == "16" ).item_num );
			}
		}

		[Fact]
		public void AnItemBoughtFromTheHudForGoldIsUsedAtOnce()
		{
			using( TestEnv env = new TestEnv() ) {
				InZone2();
				GameMainData gd = Start();
				int gold = int.Parse( StageTests.Home().gold );

				// An item not held: its plate opens the buy window, whose stage page buys it for gold.
				TapItem( gd, "I_17" );
				GameSteps.Tap( Shown<WinItemBuy>( gd ), "BtnGold" );

				Assert.True( EngineLoop.RunUntil( () => gd.m_GameWorkItem.GetUseItemID() == GameDef.ItemType.I_017, 300 ) );
				Assert.True( gd.m_GameWorkItem.IsUseItemBuy() );
				GameSteps.RouteReady( gd );
				int price = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblItemLevelParam, TsvRecItemLevelParam>().FindItemIDAndLevel( "I_17", 1 ).GoldPrice;
				Assert.Equal( gold - price, int.Parse( StageTests.Home().gold ) );
			}
		}

		//------------------------------------
		// J28 in a stage: the jewel shop behind the HUD's item list
		//------------------------------------
		[Fact]
		public void JewelsBoughtFromTheHudsItemListAfterTheSaleWindowEndCancelledWithNothingPaid()
		{
			using( TestEnv env = new TestEnv() ) {
				InZone2();
				GameMainData gd = Start();
				string jewels = StageTests.Home().seishun_coin;

				// The item list's jewel button: the server's sale opens the footer's sale window, and the age check waits
				// until it is closed; the shop behind the age check sells on the stand-in store.
				GameSteps.Tap( gd.GetGameUIManager().GetClass<GameFooter>(), "Button_Item" );
				GameSteps.Tap( Shown<WinItemList>( gd ), "BtnJewelAdd" );
				WinSale sale = Shown<WinSale>( gd );
				Assert.Null( GameObject.Find( "AGE_CHECK" ) );
				GameSteps.Tap( sale, "close" );
				ShopTests.TapAgeAndBuy();

				Assert.Equal( TextUtility.GetText( TextUtility.ID.PURCHASE_CANCELED ), GameSteps.Popup( 300 ).m_mes.text );
				Assert.Equal( jewels, StageTests.Home().seishun_coin );
				// The shop's legal page opens in the stage too, once the shop sells again.
				GameSteps.Tap( ShopTests.Pop.m_close );
				Assert.True( EngineLoop.RunUntil( () => !GHData.Doc.IsJewelBuy() && ShopTests.Shop.IsShopEnable(), 600 ) );
				Assert.Contains( "settlement.html", OptionTests.LegalPage( () => GameSteps.Tap( "WinSeishunCoin/BtnShikin" ) ) );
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
				GameMainData gd = Start();
				GameSteps.HomeData();
				int gold = HomeTests.Data<MenuDataUser>().Gold();
				int balls = HomeTests.Data<MenuDataSeishunBall>().Num( 2 );

				// The second turn walks over the map's red ball (SB_2) on the way to the gate.
				WinStageResult win = Clear( gd, 1 );
				PltResultIcon[] plates = win.Grid.gameObject.GetComponentsInChildren<PltResultIcon>( true );
				Assert.Single( plates );

				// The server has recorded the ball and the gold the result shows.
				GameSteps.HomeData();
				Assert.Equal( ( HomeTests.Data<MenuDataUser>().Gold() - gold ) + "G", Label( win, "LblGoldTotal" ).text );
				Assert.Equal( balls + 1, HomeTests.Data<MenuDataSeishunBall>().Num( 2 ) );

				// Touches through the result; the next stage loads.
				TapThrough( win );
				StageTests.Loaded( gd );
				Assert.Equal( "map_0002_02", GameStageData.Instance.MapCode );
			}
		}

		[Fact]
		public void ClearingTheLastStageOfTheSecondAreaShowsTheAreaResultAndGivesItsReward()
		{
			using( TestEnv env = new TestEnv() ) {
				InZone2();
				GameMainData gd = Stage2( Start() );
				TapThrough( Clear( gd, 2 ) );
				gd = StageTests.Loaded( gd );
				Assert.Equal( "map_0002_03", GameStageData.Instance.MapCode );
				GameSteps.HomeData();
				int gold = HomeTests.Data<MenuDataUser>().Gold();
				int balls = HomeTests.Data<MenuDataSeishunBall>().Num( 3 );

				// The last stage: the area clear dance, the stage result, then the area result.
				TapThrough( Clear( gd, 3 ) );
				WinAreaResult result = Shown<WinAreaResult>( gd );
				UILabel label = Label( result, "LblTotalScore" );
				TapThrough( result );

				// The area's total as the server scored the run, and home.
				int total = 0;
				foreach( int score in gd.m_GameWorkAreaResult.StageScore ) {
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
				GameMainData gd = Stage2( Start() );
				PlayTurns( gd, 3 );
				// The continue goes through on the server; the app stops before the retry is saved.
				ContinueForJewels( gd );
				StopAfterContinue( gd );
				Assert.Equal( GameSaveData.GameStateE.GameOverByHeart, SingletonMonoBehaviour<GameSave>.Instance.GetData.GameState );

				// The stage hash step finds the saved retry on the server: the stage starts again with all ten turns.
				bool asked;
				GameMainData retry = Resume( gd, out asked );
				Assert.True( asked );
				GameSteps.RouteReady( retry );
				Assert.Equal( 10, retry.m_GameWorkGameStatus.GetTurnRemain() );
			}
		}

		[Fact]
		public void AResumedStageWhoseSavedRetryTheServerRefusedGoesOnAsSaved()
		{
			using( TestEnv env = new TestEnv() ) {
				InZone2();
				GameMainData gd = Stage2( Start() );
				PlayTurns( gd, 3 );
				// All but two jewels become gold elsewhere; the stage's own data still counts them.
				int jewels = int.Parse( StageTests.Home().seishun_coin );
				Assert.Equal( NetWorkError.ErrorStatus.SUCCESS, GameSteps.Connect<NWExchange>( n => n.Connect( jewels - 2 ) ).GetErrorStatus() );
				ContinueForJewels( gd );
				GameSteps.Tap( GameSteps.Popup( 300 ).m_retryclose_close );
				Assert.True( EngineLoop.RunUntil( () => Application.loadedLevelName == "GameTitle", 300 ) );
				Assert.Equal( GameSaveData.GameStateE.GameOverByHeart, SingletonMonoBehaviour<GameSave>.Instance.GetData.GameState );

				// The server holds no such continue: the stage goes on from its save, at its game over (three turns and the
				// heart game over's turn played) with the continue window.
				bool asked;
				GameMainData resumed = Resume( gd, out asked );
				Assert.True( asked );
				Shown<WinContinue>( resumed );
				Assert.Equal( 6, resumed.m_GameWorkGameStatus.GetTurnRemain() );
			}
		}
	}
}
