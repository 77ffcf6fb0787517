// J13–J19, J21, J22, J30: the home scene's load and the home screens' jobs, tapped on the scene table's placeholders.
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class HomeTests
	{
		//------------------------------------
		// J13, J14, J15: the GameHome scene
		//------------------------------------
		[Fact]
		public void EnteringHomeFillsTheMenuDataFromTheServer()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				GameSteps.NewUser();
				GameSteps.Tables();
				DailyChallengeSave.Instance.GetData.Nakama_lineSet( 0, 1 );
				LoadHome();

				MenuDataUser user = Data<MenuDataUser>();
				Assert.Equal( 1000, user.Gold() );
				Assert.Equal( 10, user.SeishunCoin() );
				Assert.Equal( 5, user.Ticket_Now() );
				Assert.Equal( 5, user.Ticket_Max() );
				Assert.Equal( 1, user.AvatarHead() );
				Assert.Equal( 1, Data<MenuDataItem>().FindData( 11 ).Lv );
				Assert.Equal( 3, Data<MenuDataSeishunBall>().Num( 2 ) );
				Assert.Equal( 1, Data<MenuDataWorld>().NewArea( 1 ) );
				Assert.NotEmpty( Data<MenuDataTelop>().GetDataAll() );
				// The first home of the day clears the daily challenge counts.
				Assert.Equal( 0, DailyChallengeSave.Instance.GetData.Nakama_lineGet( 0 ) );
			}
		}

		[Fact]
		public void TheFirstHomeOfTheDayGivesTheRouletteTheLoginBonusAndTheNoticesOnce()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.FirstVisit();

				// The wheel held the roulette table's eight prizes and stopped at the first (100 gold).
				MenuDataLoginBonus bonus = Data<MenuDataLoginBonus>();
				Assert.Equal( 8, bonus.GetAwardData().Count );
				Assert.Equal( 1, bonus.AwardResult().ID );
				Assert.True( bonus.IsLoginBonus() );

				// The notice page showed each of the server's two notices (the present's and the admin's).
				Assert.Equal( 2, Data<MenuDataNotice>().GetDataAll().Count );
				Assert.True( Data<MenuDataNotice>().GetDataAll().TrueForAll( n => n.state ) );

				// The server has taken note: the next home data says the bonus is done, with both prizes' gold given and
				// the notice's present (three of item 5); the notices are not sent again.
				GameSteps.HomeData();
				Assert.True( Data<MenuDataUser>().IsDaily() );
				Assert.Equal( 1200, Data<MenuDataUser>().Gold() );
				Assert.Equal( 3, Data<MenuDataItem>().Num( 5 ) );
				Assert.Empty( GameSteps.Connect<NWNoticeList>( n => n.Connect() ).GetRespons.NoticeListRecord );
			}
		}

		/// <summary>
		/// The lines that answer the first visit of the day in the start: the roulette's stop, its prize, the login
		/// bonus, the two notices and the first area's window.
		/// </summary>
		public const string FIRST_VISIT = "BtnStop\nwait 150\ntouch 0 0\nclose\nclose\nclose\nclose";

		[Fact]
		public void TheStartOpensTheHomeForASavedUserAndEachMenuButtonOpensItsScreen()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Play( "Boot", "BtnGameStart\nbtnNewGame\nclose", 600 );
				GameSteps.Restart();
				// Each footer and header button, then a button of the list or window it opened.
				string log = GameSteps.Play( "GameHome", FIRST_VISIT + "\nButton_Shop\nListItemTop/PltGoldConvert\nwait 30"
					+ "\nButton_Message\nListMessageBox/BtnMessage\nButton_Setting\nwait 30\nButton_Event\nListEvent/close"
					+ "\nButton_TicketAdd\nWinTicket/close\nButton_JuelAdd\nWinSale/close\nWinAgeCheck/close\nButton_GoldConvert\nwait 30"
					+ "\nButton_Avatar\nListAvatar/BtnDressUp\nButton_Home\nButton_Rank\nListChallenge/BtnChange\nButton_Home\n" + GameSteps.AREA_1
					+ "\nBtnStageStart", 3000 );

				// Every line found its button shown, and the home ran with no error and no missing part.
				Assert.DoesNotContain( "input:", log );
				Assert.Contains( "get_event_list.php", log );
				Assert.Contains( "get_message.php", log );
				Assert.Contains( "get_challenge_list.php", log );
				string home = log.Substring( 0, log.IndexOf( "LoadLevel: Prologue" ) );
				Assert.DoesNotContain( "Error:", home );
				Assert.DoesNotContain( "was not found", home );
			}
		}

		//------------------------------------
		// J17: starting an area
		//------------------------------------
		[Fact]
		public void StartingTheFirstAreaSavesANewGameAndGoesToThePrologue()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.FirstVisit();
				GameSteps.Tap( GameSteps.AREA_1 );
				GameSteps.Tap( "BtnStageStart" );
				Assert.True( EngineLoop.RunUntil( () => Application.loadedLevelName == "Prologue", 300 ) );

				// What the save file holds: read it back.
				GameSave.Instance.GetData.Clear();
				GameSave.Instance.RequestLoad();
				Assert.True( EngineLoop.RunUntil( () => GameSave.Instance.IsDoneLoad, 100 ) );
				Assert.Equal( GameSaveData.GameStateE.GameStart, GameSave.Instance.GetData.GameState );
				Assert.Equal( 1, GameSave.Instance.GetData.AreaID );
				Assert.Equal( 1, GameSave.Instance.GetData.StageID );
				Assert.True( AppSave.Doc.GetSettingMove() );
			}
		}

		/// <summary>
		/// A run of the first area started and thrown away on the server: one ticket used.
		/// </summary>
		internal static void ThrowAwayRun()
		{
			Assert.Equal( NetWorkError.ErrorStatus.SUCCESS, GameSteps.Connect<NWGameStart>( n => n.Connect( 1, 1, new NWGameStart.PutItemRecord[ 0 ] ) ).GetErrorStatus() );
			Assert.Equal( NetWorkError.ErrorStatus.SUCCESS, GameSteps.Connect<NWGameReset>( n => n.Connect( 1 ) ).GetErrorStatus() );
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWGameStart>();
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWGameReset>();
		}

		[Fact]
		public void StartingAnAreaWithNoTicketLeftOpensTheTicketWindow()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				GameSteps.NewUser();
				GameSteps.Tables();
				// Five runs of the first area started and given up use the five tickets.
				for( int i = 0; i < 5; i++ ) {
					ThrowAwayRun();
				}
				GameSteps.HomeScreen();
				Assert.Equal( 0, Data<MenuDataUser>().Ticket_Now() );
				GameSteps.Tap( GameSteps.AREA_1 );
				GameSteps.Tap( "BtnStageStart" );
				Assert.True( EngineLoop.RunUntil( () => SingletonMonoBehaviour<MenuManager>.Instance.IsMenuClassActive<WinTicket>(), 100 ) );
				EngineLoop.Run( 30 );
				// The ticket window offers its recoveries (the gold one at the server's price); no game started.
				WinTicket ticket = (WinTicket)UnityEngine.Object.FindObjectOfType( typeof( WinTicket ) );
				Assert.Equal( Data<MenuDataUser>().GetData().GoldRecoveryPrice.ToString(), ticket.transform.Find( "base/PgHomeTop/TextgoldNum" ).GetComponent<UILabel>().text );
				Assert.Equal( "GameHome", Application.loadedLevelName );
				Assert.NotEqual( GameSaveData.GameStateE.GameStart, GameSave.Instance.GetData.GameState );

				// The gold recovery asks first, stating the price it charges.
				GameSteps.Tap( ticket, "BtnGoldTime" );
				UILabel check = ticket.transform.Find( "LblCheckTime" ).GetComponent<UILabel>();
				Assert.True( EngineLoop.RunUntil( () => check.text.Contains( "G[-]" ), 100 ) );
				Assert.StartsWith( "[333333][ff0000]" + Data<MenuDataUser>().GetData().GoldRecoveryPrice + "G[-]", check.text );
			}
		}

		//------------------------------------
		// J19: ranking
		//------------------------------------
		[Fact]
		public void LinkingFacebookFromTheRankingIsRefusedWithoutSignIn()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.FirstVisit();
				FacebookManager.Instance.Init();
				// The ranking opens beside the area window; for area 1 it shows the tutorial note, not its link page.
				GameSteps.Tap( GameSteps.AREA_1 );
				WinFBRanking ranking = null;
				Assert.True( EngineLoop.RunUntil( () => ( ranking = (WinFBRanking)UnityEngine.Object.FindObjectOfType( typeof( WinFBRanking ) ) ) != null && ranking.IsEnable(), 100 ) );

				ranking.OnTapFbLink();
				AssertPopup( TextUtility.ID.FB_CANCELED );
				Assert.False( AppData.Doc.IsFbLink() );
			}
		}

		//------------------------------------
		// J21: collection
		//------------------------------------
		[Fact]
		public void OpeningTheCollectionListsItsSeriesAndItems()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.FirstVisit();
				GameSteps.Tap( "Button_Shop" );
				GameSteps.Tap( "ListItemTop/PltCollectionCheck" );

				Assert.True( EngineLoop.RunUntil( () => Data<MenuDataClctList>().GetDataAll().Count > 0, 300 ) );
				Assert.Equal( 0, Data<MenuDataClctList>().CompFlag( 1 ) );
				Assert.Equal( 3, Data<MenuDataClctItem>().GetDataAll().Count );
				Assert.Equal( 0, Data<MenuDataClctItem>().Num( 1 ) );
			}
		}

		//------------------------------------
		// J22: message box
		//------------------------------------
		[Fact]
		public void TakingAPresentFromTheMessageBoxGivesItAndRemovesTheMessage()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.FirstVisit();
				// A present arrives: the gift code of the campaign in the server's data.
				Assert.Equal( NetWorkError.ErrorStatus.SUCCESS, GameSteps.Connect<NWCampaignCodeInput>( n => n.Connect( "1", "WELCOME" ) ).GetErrorStatus() );
				GameSteps.HomeData();
				Assert.Equal( 1, Data<MenuDataUser>().GetData().IsNewMessage );

				GameSteps.Tap( "Button_Message" );
				Assert.True( EngineLoop.RunUntil( () => Data<MenuDataMessage>().GetDataAll().Count == 1, 300 ) );
				Assert.Equal( NWMessageList.PresentType.GOLD, Data<MenuDataMessage>().GetDataAll()[0].Type );

				// The message's plate takes it: 500 gold more than the first visit's 1200.
				GameSteps.Tap( "PltMessageBox0/BtnGet" );
				Assert.True( EngineLoop.RunUntil( () => Data<MenuDataUser>().Gold() == 1700, 300 ) );
				Assert.Equal( 0, Data<MenuDataUser>().GetData().IsNewMessage );

				GameSteps.HomeData();
				Assert.Equal( 1700, Data<MenuDataUser>().Gold() );
				Assert.Equal( 0, Data<MenuDataUser>().GetData().IsNewMessage );
			}
		}

		//------------------------------------
		// J30: challenges
		//------------------------------------
		[Fact]
		public void ADailyChallengeCountedInTheSaveCanBeClaimed()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.FirstVisit();
				// A stage counted a line of friends in the daily save (as GameSubBase does).
				DailyChallengeSave.Instance.GetData.Nakama_lineSet( 0, 1 );
				GameSteps.Tap( "Button_Rank" );
				Assert.True( EngineLoop.RunUntil( () => Data<MenuDataChallenge>().IsDailyChallengeComp(), 300 ) );

				GameSteps.Tap( "PltChallenge0" );
				Assert.True( EngineLoop.RunUntil( () => GHData.Doc.IsCommonReward, 300 ) );
				Assert.Equal( MenuDataChallenge.State.COMPREWARD, Data<MenuDataChallenge>().FindData( 101 ).State );
				Assert.False( Data<MenuDataChallenge>().IsDailyChallengeComp() );

				GameSteps.HomeData();
				Assert.Equal( 1300, Data<MenuDataUser>().Gold() );
			}
		}

		//------------------------------------
		// steps
		//------------------------------------
		/// <summary>
		/// Enters the GameHome scene as the title does, until its steps have opened the header/footer menu.
		/// </summary>
		internal static void LoadHome()
		{
			GHData.Clear();
			SceneManager.Instance.NextScene( "GameHome" );
			Assert.True( EngineLoop.RunUntil( () => GameObject.Find( "MenuGlobal" ) != null && GameObject.Find( "MenuGlobal" ).activeSelf, 600 ) );
		}

		internal static void Home()
		{
			GameSteps.Managers();
			GameSteps.HomeUser();
		}

		internal static T Data<T>() where T : MenuDataBase
		{
			return SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<T>();
		}

		internal static void AssertPopup( TextUtility.ID _id )
		{
			Assert.Equal( TextUtility.GetText( _id ), GameSteps.Popup( 300 ).m_mes.text );
		}
	}
}
