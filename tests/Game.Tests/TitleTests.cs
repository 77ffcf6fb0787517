// J02–J12: the au licence check, the title's start, a new user and a transfer, an interrupted game, the sign-ins,
// quitting, the maintenance and version-up screens, the web views and the prologue.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class TitleTests
	{
		//------------------------------------
		// steps
		//------------------------------------
		/// <summary>
		/// The scene table's title, run through its states until it waits at the title (AtTitle).
		/// </summary>
		internal static GameTitle Title()
		{
			Player.SceneTable.Place( "GameTitle" );
			return AtTitle();
		}

		/// <summary>
		/// Runs frames until the title has gone through Init, InitObj and Fadein and shows its start button, which it
		/// does only in its Title state once the backup save is in step.
		/// </summary>
		internal static GameTitle AtTitle()
		{
			GameTitle title = (GameTitle)UnityEngine.Object.FindObjectOfType( typeof( GameTitle ) );
			Assert.True( EngineLoop.RunUntil( () => Shown( title, "BtnGameStart" ), 300 ), "no start button" );
			return title;
		}

		/// <summary>
		/// Whether the title's copy of the button prefab (ButtonBase.Clone) is there and shown.
		/// </summary>
		private static bool Shown( GameTitle _title, string _button )
		{
			Transform button = _title.transform.Find( _button + "(Clone)" );
			return button != null && button.gameObject.activeSelf;
		}

		/// <summary>
		/// Taps one of the title's buttons (BtnGameStart, BtnLinkFB, BtnLinkGP).
		/// </summary>
		internal static void Tap( GameTitle _title, string _button )
		{
			GameSteps.Tap( _title.transform.Find( _button + "(Clone)" ).gameObject );
		}

		/// <summary>
		/// Runs frames until the start opens the notice window (at most _frames), then taps its close button.
		/// </summary>
		private static void CloseNotice( int _frames )
		{
			Assert.True( EngineLoop.RunUntil( () => MenuManager.Instance.IsMenuClassActive<WinWebView_S>(), _frames ), "no notice" );
			WinWebView_S notice = (WinWebView_S)UnityEngine.Object.FindObjectOfType( typeof( WinWebView_S ) );
			GameSteps.Tap( notice.transform.Find( "close" ).gameObject );
		}

		/// <summary>
		/// The user id that the backup file holds, loaded over a value that is not in it.
		/// </summary>
		internal static string BackupUserId()
		{
			AppBackupSave abs = AppBackupSave.Instance;
			abs.SetUserID( "not-in-the-file" );
			abs.RequestLoad();
			Assert.True( EngineLoop.RunUntil( () => abs.IsDoneLoad, 100 ) );
			return abs.GetUserID();
		}

		/// <summary>
		/// The new-game window that the title's start button opens when the device has no user.
		/// </summary>
		internal static WinNewGame NewGameWindow()
		{
			Tap( Title(), "BtnGameStart" );
			Assert.True( EngineLoop.RunUntil( () => MenuManager.Instance.IsMenuClassActive<WinNewGame>(), 300 ), "no new-game window" );
			EngineLoop.Frame();
			return (WinNewGame)UnityEngine.Object.FindObjectOfType( typeof( WinNewGame ) );
		}

		/// <summary>
		/// A game left in stage 1 of area 1: started on the server and saved on the device at the map revision given.
		/// </summary>
		private static void InterruptedGame( int stageRevision )
		{
			NWGameStart nw = GameSteps.Connect<NWGameStart>( n => n.Connect( 1, 1, new NWGameStart.PutItemRecord[0], 7u ) );	// any request hash
			Assert.Equal( NetWorkError.ErrorStatus.SUCCESS, nw.GetErrorStatus() );
			GameSave.Instance.GetData.SetupNewGame( 1, 1 );
			GameSave.Instance.GetData.StageRevision = stageRevision;
			GameSave.Instance.RequestSave();
			Assert.True( EngineLoop.RunUntil( () => GameSave.Instance.IsDoneSave, 100 ) );
		}

		/// <summary>
		/// Taps the maintenance screen's detail button (the scene table's copy of its prefab).
		/// </summary>
		private static void TapDetail()
		{
			GameSteps.Tap( GameSteps.Shown( "BtnDetail(Clone)" ) );
		}

		/// <summary>
		/// The title of the scene table, its start button tapped and the notice closed.
		/// </summary>
		private static void StartGame()
		{
			Tap( Title(), "BtnGameStart" );
			CloseNotice( 1500 );
		}

		private static string ServerGotoArea()
		{
			NetWorkHelper.Instance.DelNWClass<NWUserDataHome>();
			string flag = GameSteps.Connect<NWUserDataHome>( n => n.Connect() ).GetRespons.goto_area_flag;
			NetWorkHelper.Instance.DelNWClass<NWUserDataHome>();
			return flag;
		}

		/// <summary>
		/// The au build's bundle id, read from AppData.Setup's string constants so that it is not written here.
		/// </summary>
		internal static string AuBundleId()
		{
			MethodInfo setup = typeof( AppData ).GetMethod( "Setup" );
			byte[] il = setup.GetMethodBody().GetILAsByteArray();
			for( int i = 0; i + 4 < il.Length; i++ ) {
				// ldstr with a user-string token
				if( il[i] == 0x72 && il[i + 4] == 0x70 ) {
					string text = setup.Module.ResolveString( BitConverter.ToInt32( il, i + 1 ) );
					if( text.EndsWith( ".au" ) ) {
						return text;
					}
				}
			}
			return null;
		}

		private static void ResetAppData()
		{
			typeof( AppData ).GetField( "gDoc", BindingFlags.NonPublic | BindingFlags.Static ).SetValue( null, null );
		}

		internal static string Logged( Action action )
		{
			TextWriter console = Console.Out;
			StringWriter log = new StringWriter();
			Console.SetOut( log );
			try {
				action();
			} finally {
				Console.SetOut( console );
			}
			return log.ToString();
		}

		//------------------------------------
		// J02
		//------------------------------------
		[Fact]
		public void TheAuBuildWhoseLicenceIsRefusedShowsTheRefusalAndQuits()
		{
			using( TestEnv env = new TestEnv() ) {
				Environment.SetEnvironmentVariable( "PACKAGE_BUNDLE_ID", AuBundleId() );
				ResetAppData();
				try {
					Player.SceneTable.Start( "Boot" );
					Assert.True( EngineLoop.RunUntil( () => Application.loadedLevelName == "AuMarketAuth", 60 ) );
					Assert.True( AppData.Doc.IsAuMarket() );

					// The licence answer (an authentication error) is shown, and closing it quits the app.
					Assert.True( EngineLoop.RunUntil( () => SysPopManager.Instance != null, 10 ) );
					SysPop pop = GameSteps.Popup( 1500 );
					Assert.Equal( TextUtility.GetText( TextUtility.ID.ALML_AUTH_ERROR ), pop.m_mes.text );
					Assert.False( AuMarketBindFenbeNo.Instance.IsAlmlAuth() );
					GameSteps.Tap( pop.m_close );
					EngineLoop.Run( 60 );
					Assert.True( EngineLoop.IsQuit );
					Assert.Equal( "AuMarketAuth", Application.loadedLevelName );
				} finally {
					Environment.SetEnvironmentVariable( "PACKAGE_BUNDLE_ID", null );
					ResetAppData();
				}
			}
		}

		//------------------------------------
		// J03
		//------------------------------------
		[Fact]
		public void StartingWithAreaOneNotClearedLoadsTheTablesSetsUpStageOneAndPlaysThePrologue()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				GameSteps.NewUser();
				StartGame();
				Assert.True( EngineLoop.RunUntil( () => Application.loadedLevelName == "Prologue", 1500 ) );

				// The server's switches (gift codes on, ads off), the tables, the home data and the saves.
				Assert.True( AppData.Doc.IsGiftCode() );
				Assert.False( AppData.Doc.IsAdDelivery() );
				Assert.Equal( 0, TsvManager.Instance.GetCntNotLoad() );
				Assert.False( TsvManager.Instance.IsError() );
				NWUserDataHome home = NetWorkHelper.Instance.GetNWClass<NWUserDataHome>();
				Assert.Equal( "1", home.GetRespons.act_record[0].area_active_no );
				Assert.True( DailyChallengeSave.Instance.IsFileExist );
				GameSave.Instance.RequestLoad();
				Assert.True( EngineLoop.RunUntil( () => GameSave.Instance.IsDoneLoad, 100 ) );
				Assert.Equal( GameSaveData.GameStateE.GameStart, GameSave.Instance.GetData.GameState );
				Assert.Equal( 1, GameSave.Instance.GetData.AreaID );
				Assert.Equal( 1, GameSave.Instance.GetData.StageID );
			}
		}

		[Fact]
		public void AStartWhoseBundleListLacksABundleLoadsTheOthersAndGoesOn()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				GameSteps.NewUser();
				string log = Logged( () => {
					Tap( Title(), "BtnGameStart" );
					// The bundle list lacks the tutorial texture once the avatar's bundle is in: the start skips it
					// with no error and plays the Prologue.
					Assert.True( EngineLoop.RunUntil( () => AvatarManager.Instance.IsLoadAssetBundle(), 1500 ) );
					AssetBundleManager.Instance.GetDicList().Remove( AssetBundleManager.ID.TEXTURE_TUTORIAL_000 );
					CloseNotice( 1500 );
					Assert.True( EngineLoop.RunUntil( () => Application.loadedLevelName == "Prologue", 1500 ) );
				} );
				Assert.DoesNotContain( "Error:", log );
				Assert.True( AssetBundleManager.Instance.IsData( AssetBundleManager.ID.ATLAS_TUTORIAL_000 ) );
			}
		}

		//------------------------------------
		// J04
		//------------------------------------
		[Fact]
		public void TheFirstStartButtonRegistersANewUserAndKeepsItsIdInTheSaveAndTheBackup()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				WinNewGame win = NewGameWindow();

				GameSteps.Tap( win.transform.Find( "btnNewGame" ).gameObject );
				Assert.True( EngineLoop.RunUntil( () => !win.gameObject.activeSelf, 300 ) );

				string userid = AppSave.Doc.GetUserId();
				Assert.True( AppSave.Doc.IsUserIdValid() );
				Assert.Equal( userid, PlayerPrefs.GetString( "User" ) );
				Assert.Equal( userid, BackupUserId() );
				Assert.Equal( NetWorkError.ErrorStatus.SUCCESS, GameSteps.Connect<NWUserDataHome>( n => n.Connect() ).GetErrorStatus() );
			}
		}

		[Fact]
		public void AMoveCodeOfAnotherDeviceCarriesItsUserOverUnderANewId()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				string oldId = GameSteps.NewUser();
				GameSteps.Connect<NWProfileChange>( n => n.Connect( "Mover" ) );
				string code = GameSteps.Connect<NWUserMoveCreate>( n => n.Connect() ).GetRespons.MoveCode;
				AppSave.Doc.SetUserId( string.Empty );
				AppSave.Doc.Save();
				WinNewGame win = NewGameWindow();

				win.minput.value = code;
				GameSteps.Tap( win.transform.Find( "btnHikkoshi" ).gameObject );
				Assert.True( EngineLoop.RunUntil( () => !win.gameObject.activeSelf, 300 ) );

				string newId = AppSave.Doc.GetUserId();
				Assert.True( AppSave.Doc.IsUserIdValid() );
				Assert.NotEqual( oldId, newId );
				Assert.Equal( newId, BackupUserId() );
				NWUserDataHome home = GameSteps.Connect<NWUserDataHome>( n => n.Connect() );
				Assert.Equal( "Mover", home.GetRespons.nickname );
				// The old id is no longer usable.
				NetWorkHelper.Instance.DelNWClass<NWUserDataHome>();
				AppSave.Doc.SetUserId( oldId );
				Assert.Equal( NetWorkError.ErrorStatus.USER_NOTUSE, GameSteps.Connect<NWUserDataHome>( n => n.Connect() ).GetErrorStatus() );
			}
		}

		//------------------------------------
		// J05
		//------------------------------------
		[Fact]
		public void DiscardingAnInterruptedGameResetsItOnTheServerAndClearsTheSave()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				GameSteps.NewUser();
				InterruptedGame( GameServer.MasterData.MAP_REVISION );
				StartGame();
				GameSteps.Tap( GameSteps.Popup( 600 ).m_no );		// not resumed
				GameSteps.Tap( GameSteps.Popup( 600 ).m_yes );		// thrown away
				Assert.True( EngineLoop.RunUntil( () => Application.loadedLevelName == "Prologue", 600 ) );

				Assert.Equal( "0", ServerGotoArea() );
				// Cleared, then set up anew for the first area's prologue.
				Assert.Equal( GameSaveData.GameStateE.GameStart, GameSave.Instance.GetData.GameState );
				Assert.Equal( 0, GameSave.Instance.GetData.StageRevision );
			}
		}

		[Fact]
		public void ResumingAnInterruptedGameGoesBackToItsStage()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				GameSteps.NewUser();
				InterruptedGame( GameServer.MasterData.MAP_REVISION );
				StartGame();
				GameSteps.Tap( GameSteps.Popup( 600 ).m_yes );
				Assert.True( EngineLoop.RunUntil( () => Application.loadedLevelName == "GameMain", 600 ) );

				Assert.Equal( "1", ServerGotoArea() );
				Assert.Equal( GameServer.MasterData.MAP_REVISION, GameSave.Instance.GetData.StageRevision );
			}
		}

		[Fact]
		public void AnInterruptedGameOfAnOlderMapRevisionIsThrownAwayWithoutAsking()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				GameSteps.NewUser();
				InterruptedGame( GameServer.MasterData.MAP_REVISION - 1 );
				StartGame();
				SysPop pop = GameSteps.Popup( 600 );
				Assert.False( pop.m_yes.activeSelf );
				GameSteps.Tap( pop.m_close );
				Assert.True( EngineLoop.RunUntil( () => Application.loadedLevelName == "Prologue", 600 ) );

				Assert.Equal( "0", ServerGotoArea() );
			}
		}

		//------------------------------------
		// J06, J07
		//------------------------------------
		[Fact]
		public void AFacebookLoginThatIsCancelledSaysSoAndLinksNothing()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				GameSteps.NewUser();
				GameTitle title = Title();

				Tap( title, "BtnLinkFB" );
				SysPop pop = GameSteps.Popup( 1500 );
				Assert.Equal( TextUtility.GetText( TextUtility.ID.FB_CANCELED ), pop.m_mes.text );
				GameSteps.Tap( pop.m_close );
				EngineLoop.Run( 10 );

				Assert.False( MenuManager.Instance.IsMenuClass<WinLinkFB>() );
				Assert.Equal( "0", GameSteps.Connect<NWLinkFBCheck>( n => n.Connect() ).GetRespons.FBLinkFlag );
			}
		}

		[Fact]
		public void TheGooglePlayButtonSavesTheSignInOnlyOfAnAccountThatSignsInAndASecondTapSignsOut()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				GameSteps.NewUser();
				GameTitle title = Title();

				Tap( title, "BtnLinkGP" );
				EngineLoop.Run( 10 );
				Assert.False( GPGSManager.Instance.IsSignIn() );
				Assert.Equal( 0, PlayerPrefs.GetInt( "GooglePlusLogin", 0 ) );

				GooglePlayGames.PlayGamesPlatform.TestSignIn( "Player" );
				Tap( title, "BtnLinkGP" );
				EngineLoop.Run( 10 );
				Assert.True( GPGSManager.Instance.IsSignIn() );
				Assert.Equal( 1, PlayerPrefs.GetInt( "GooglePlusLogin", 0 ) );

				Tap( title, "BtnLinkGP" );
				Assert.False( GPGSManager.Instance.IsSignIn() );
				Assert.Equal( 0, PlayerPrefs.GetInt( "GooglePlusLogin", 0 ) );
			}
		}

		//------------------------------------
		// J08
		//------------------------------------
		[Fact]
		public void TheBackKeyOnTheTitleAsksAndQuitsOnYes()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				GameTitle title = Title();

				EngineLoop.PressKey( KeyCode.Escape );
				SysPop pop = GameSteps.Popup( 1500 );
				Assert.Equal( TextUtility.GetText( TextUtility.ID.APP_QUIT_CONF_MESSAGE ), pop.m_mes.text );
				GameSteps.Tap( pop.m_yes );
				EngineLoop.Run( 5 );

				Assert.True( EngineLoop.IsQuit );
			}
		}

		//------------------------------------
		// J09, J10
		//------------------------------------
		[Fact]
		public void MaintenanceSendsTheStartToTheMaintenanceScreenWhichGoesBackToTheTitleOnceItEnds()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				GameSteps.NewUser();
				GameTitle title = Title();
				env.Server.SetMaintenance( true );

				Tap( title, "BtnGameStart" );
				Assert.True( EngineLoop.RunUntil( () => Application.loadedLevelName == "Maintenance", 300 ) );

				// Still in maintenance: the detail button shows the notice, and closing it stays.
				TapDetail();
				CloseNotice( 300 );
				EngineLoop.Run( 60 );
				Assert.Equal( "Maintenance", Application.loadedLevelName );
				Assert.Equal( WebViewScene.URL_KIND.NOTICE, GHData.Doc.UrlKindSelect() );

				env.Server.SetMaintenance( false );
				TapDetail();
				CloseNotice( 300 );
				Assert.True( EngineLoop.RunUntil( () => Application.loadedLevelName == "GameTitle", 300 ) );
			}
		}

		[Fact]
		public void AnAppTooOldIsSentToTheVersionUpScreenWhoseButtonOpensTheServersAddress()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				GameSteps.NewUser();
				GameTitle title = Title();
				env.Server.SetAppVersionTooOld( true );

				Tap( title, "BtnGameStart" );
				Assert.True( EngineLoop.RunUntil( () => Application.loadedLevelName == "VersionUp", 600 ) );

				string log = Logged( () => GameSteps.Tap( GameSteps.Shown( "BtnVersionUp(Clone)" ) ) );
				Assert.Equal( "http://www.game.example/", AppData.Doc.GetUrlAppVerUp() );
				Assert.Contains( "OpenURL: http://www.game.example/", log );
			}
		}

		//------------------------------------
		// J11
		//------------------------------------
		[Fact]
		public void TheMaintenanceNoticeLoadsItsPageIntoTheSceneWebViewAndHidesItOnClose()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				env.Server.SetMaintenance( true );
				EngineLoop.LoadScene( "Maintenance" );

				string log = Logged( () => {
					TapDetail();
					EngineLoop.Run( 30 );
				} );
				string url = NetWorkURL.GetURLNoticeInfo() + "INFO.html";
				Assert.Equal( url, ( (WebViewScene)UnityEngine.Object.FindObjectOfType( typeof( WebViewScene ) ) ).webUrl );
				Assert.Contains( "WebViewObject LoadURL " + url, log );
				Assert.Contains( "WebViewObject SetVisibility True", log );

				log = Logged( () => {
					CloseNotice( 30 );
					EngineLoop.Run( 30 );
				} );
				Assert.Contains( "WebViewObject SetVisibility False", log );
				Assert.Equal( 0, MenuManager.Instance.GetActiveCnt() );
			}
		}

		//------------------------------------
		// J12
		//------------------------------------
		[Fact]
		public void ThePrologueTurnsItsSixPagesByTouchesAndThenStartsTheGame()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				EngineLoop.LoadScene( "Prologue" );
				EngineLoop.Run( 30 );
				Prologue prologue = (Prologue)UnityEngine.Object.FindObjectOfType( typeof( Prologue ) );

				System.Collections.Generic.List<string> pages = new System.Collections.Generic.List<string>();
				pages.Add( prologue.m_Label.text );
				for( int page = 1; page < 6; page++ ) {
					string before = prologue.m_Label.text;
					Assert.True( TouchUntil( () => prologue.m_Label.text != before ) );
					pages.Add( prologue.m_Label.text );
				}
				Assert.Equal( "scene_06", prologue.m_Sprite.spriteName );
				Assert.Equal( 6, new System.Collections.Generic.HashSet<string>( pages ).Count );
				Assert.True( TouchUntil( () => Application.loadedLevelName == "GameMain" ) );
			}
		}

		[Fact]
		public void ThePrologueSkipButtonStartsTheGameAtOnce()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				EngineLoop.LoadScene( "Prologue" );

				GameSteps.Tap( GameSteps.Shown( "BtnSkip" ) );
				Assert.True( EngineLoop.RunUntil( () => Application.loadedLevelName == "GameMain", 60 ) );
			}
		}

		/// <summary>
		/// Touches the screen every ten frames until done.
		/// </summary>
		private static bool TouchUntil( Func<bool> done )
		{
			for( int i = 0; i < 30 && !done(); i++ ) {
				GameSteps.Touch();
				EngineLoop.RunUntil( done, 10 );
			}
			return done();
		}
	}
}
