// J33–J39: the option list's jobs (local settings, nickname, move code, gift code, jewel balance, tutorial list,
// legal pages, back to the title), the list opened from the home's footer and its plates and windows' buttons tapped.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Each test makes its own TestEnv, runs GameSteps.Managers() and then Options(), so every test
	/// starts from a new user's home with the option list opened by the footer's setting button.
	/// </summary>
	public class OptionTests
	{
		/// <summary>
		/// Fetched from the MenuDataManager on every read rather than stored, so each assertion
		/// sees the user data the manager holds at that moment.
		/// </summary>
		private static MenuDataUser User
		{
			get { return SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>(); }
		}

		/// <summary>
		/// The option list as the footer's setting button opens it on a new user's first home visit.
		/// </summary>
		private static void Options()
		{
			// Every test here calls GameSteps.Managers() before this; the user and the tables are
			// made before the home screen is entered and the setting button tapped.
			GameSteps.NewUser();
			GameSteps.Tables();
			GameSteps.HomeScreen();
			GameSteps.Tap( "Button_Setting" );
		}

		/// <summary>
		/// Taps the option list's plate of that title once the list shows it.
		/// </summary>
		private static void TapPlate( string _title )
		{
			PltOption plate = null;
			// The plate is assigned inside the wait's condition, so it holds the match once the
			// wait ends. Only a plate active in the hierarchy counts, so a hidden plate with the
			// same title is never tapped. The list gets up to 100 frames to show it.
			Assert.True( EngineLoop.RunUntil( () => ( plate = Find<PltOption>( p => p.PltTitle == _title && p.gameObject.activeInHierarchy ) ) != null, 100 ) );
			GameSteps.Tap( plate.gameObject );
		}

		/// <summary>
		/// The shown object of the script that fits, or null.
		/// </summary>
		private static T Find<T>( System.Predicate<T> _fits ) where T : Component
		{
			// FindObjectsOfType leaves out inactive objects, and the first object that fits is
			// returned, so the result is only certain when one shown object fits.
			foreach( UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType( typeof( T ) ) ) {
				if( _fits( (T)o ) ) {
					return (T)o;
				}
			}
			return null;
		}

		/// <summary>
		/// The window the plate of that title opens, once it shows.
		/// </summary>
		private static T Window<T>( string _title ) where T : Component
		{
			TapPlate( _title );
			T win = null;
			// Any object of type T fits, so this expects the tapped plate's window to be the only
			// one of its type shown.
			Assert.True( EngineLoop.RunUntil( () => ( win = Find<T>( w => true ) ) != null, 100 ) );
			return win;
		}

		/// <summary>
		/// Types into the window's input once it has opened, and taps its send button.
		/// </summary>
		private static void Send( MenuBase _win, string _text )
		{
			// Waits up to 100 frames for the window to be enabled and its send button to take a
			// tap. The text is then set directly on the NGUI input's value, not typed key by key,
			// so it may hold characters such as a line break.
			Assert.True( EngineLoop.RunUntil( () => _win.IsEnable() && Player.UserInput.CanTap( _win.transform.Find( "BtnSend" ).gameObject ), 100 ) );
			_win.GetComponentInChildren<UIInput>().value = _text;
			GameSteps.Tap( _win.transform.Find( "BtnSend" ).gameObject );
		}

		/// <summary>
		/// The player reads the popup and taps its one button (close, or retry after a server refusal); returns its text.
		/// </summary>
		private static string ClosePop()
		{
			SysPop pop = GameSteps.Popup( 100 );
			string text = pop.m_mes.text;
			// The close button is tapped when it is shown; otherwise the retry button, which a
			// server refusal shows instead.
			GameSteps.Tap( pop.m_close.activeSelf ? pop.m_close : pop.m_retry );
			// One frame lets the popup manager hide the popup before the check that no popup is
			// left.
			EngineLoop.Frame();
			Assert.False( SingletonMonoBehaviour<SysPopManager>.Instance.IsShow() );
			return text;
		}

		[Fact]
		public void SoundAndMoveSettingsAreSavedOnCloseAndSurviveARestart()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				Options();
				bool bgm = AppSave.Doc.GetSettingBgm();
				bool se = AppSave.Doc.GetSettingSe();
				bool move = AppSave.Doc.GetSettingMove();
				bool doga = AppSave.Doc.GetSettingDoga();

				// Each window writes its own setting as it closes.
				Window<WinSound>( "サウンド" );
				GameSteps.Tap( "WinSound/BtnBgm" );
				GameSteps.Tap( "WinSound/close" );
				Assert.True( EngineLoop.RunUntil( () => PlayerPrefs.GetInt( "Setting01", -1 ) == ( bgm ? 0 : 1 ), 100 ) );
				Window<WinMoveCheck>( "移動確認" );
				GameSteps.Tap( "WinMoveCheck/BtnCheck" );
				GameSteps.Tap( "WinMoveCheck/close" );
				Assert.True( EngineLoop.RunUntil( () => PlayerPrefs.GetInt( "Setting04", -1 ) == ( move ? 0 : 1 ), 100 ) );
				Window<WinRec>( "動画設定" );
				GameSteps.Tap( "WinRec/BtnMovie" );
				GameSteps.Tap( "WinRec/close" );
				Assert.True( EngineLoop.RunUntil( () => PlayerPrefs.GetInt( "Setting06", -1 ) == ( doga ? 0 : 1 ), 100 ) );

				// The app ends; the next start reads the settings back from the device.
				EngineLoop.Reset();
				Assert.Equal( bgm ? 0 : 1, PlayerPrefs.GetInt( "Setting01" ) );
				Assert.Equal( se ? 1 : 0, PlayerPrefs.GetInt( "Setting02" ) );
				Assert.Equal( move ? 0 : 1, PlayerPrefs.GetInt( "Setting04" ) );
				Assert.Equal( doga ? 0 : 1, PlayerPrefs.GetInt( "Setting06" ) );
			}
		}

		[Fact]
		public void WithoutRecordingSupportRecordingAndMicrophoneStayOff()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				Options();
				// Both settings are turned on before the window opens, so the asserts below show
				// that opening the window turned them off.
				AppSave.Doc.SetSettingRokuga( true );
				AppSave.Doc.SetSettingMike( true );

				WinRec rec = Window<WinRec>( "動画設定" );
				EngineLoop.Run( 30 );
				Assert.False( AppSave.Doc.GetSettingRokuga() );
				Assert.False( AppSave.Doc.GetSettingMike() );
				// Their buttons take no tap.
				Assert.False( Player.UserInput.CanTap( rec.transform.Find( "BtnRec" ).gameObject ) );
				Assert.False( Player.UserInput.CanTap( rec.transform.Find( "BtnMike" ).gameObject ) );
			}
		}

		[Fact]
		public void ANewNicknameIsSentAndComesBack()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				Options();
				// The trailing line break is sent with the name, but the name the user data and
				// the server give back is just "Haru".
				Send( Window<WinProfileChange>( "ニックネーム" ), "Haru\n" );
				Assert.True( EngineLoop.RunUntil( () => User.NickName == "Haru", 100 ) );
				// Changing the nickname also counts for the nickname challenge.
				Assert.True( AppSave.Doc.IsTotalChallenge( AppSave.ChallengeType.NICKNAME ) );
				NWUserDataHome home = GameSteps.Connect<NWUserDataHome>( n => n.Connect() );
				Assert.Equal( "Haru", home.GetRespons.nickname );
			}
		}

		[Fact]
		public void AnEmptyOrTooLongNicknameIsRefusedAndTheNameKept()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				Options();
				string name = User.NickName;
				WinProfileChange win = Window<WinProfileChange>( "ニックネーム" );

				// An empty name is refused first, then a name of thirteen characters, each with
				// its own popup text. Neither refusal changes the local or the server's name.
				Send( win, string.Empty );
				Assert.Equal( TextUtility.GetText( TextUtility.ID.PROFILE_NICKNAME_NULL ), ClosePop() );
				Send( win, "ThirteenChars" );
				Assert.Equal( TextUtility.GetText( TextUtility.ID.PROFILE_NICKNAME_LONGER ), ClosePop() );
				Assert.Equal( name, User.NickName );
				NWUserDataHome home = GameSteps.Connect<NWUserDataHome>( n => n.Connect() );
				Assert.Equal( name, home.GetRespons.nickname );
			}
		}

		[Fact]
		public void AMoveCodeIsIssuedShownAndTakenByTheTransfer()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				Options();
				UILabel code = Window<WinHikkoshi>( "バックアップ" ).transform.Find( "LblCode" ).GetComponent<UILabel>();

				GameSteps.Tap( "WinHikkoshi/BtnCode" );
				// Waits until the label shows an eight-character code other than AAAAAAAA, then
				// sends that code to the transfer call, which must succeed.
				Assert.True( EngineLoop.RunUntil( () => code.text.Length == 8 && code.text != "AAAAAAAA", 100 ) );
				NWUserMoveInput nw = GameSteps.Connect<NWUserMoveInput>( n => n.Connect( code.text ) );
				Assert.Equal( NetWorkError.ErrorStatus.SUCCESS, nw.GetErrorStatus() );
			}
		}

		[Fact]
		public void AGiftCodeAddsAPresentToTheMessageBox()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				Options();
				// The message count and the new-message flag are taken before the gift code is
				// sent. The list call is removed from the helper after it is read, as ThrowAwayRun
				// and SpendTicket do after their calls.
				int messages = GameSteps.Connect<NWMessageList>( n => n.Connect() ).GetRespons.MessageListRecord.Count;
				SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWMessageList>();
				int news = User.GetData().IsNewMessage;

				WinGiftCodeList codes = Window<WinGiftCodeList>( "特典コード" );
				EngineLoop.Frame();
				PltGiftCode[] plates = codes.GetComponentsInChildren<PltGiftCode>();
				Assert.Equal( 2, plates.Length );
				Assert.Equal( "Welcome", plates[ 0 ].transform.Find( "LblInfo" ).GetComponent<UILabel>().text );
				// The plate's button: the campaign chosen, the code window opened, the list closed.
				GameSteps.Tap( plates[ 0 ].transform.Find( "BtnCodeInput" ).gameObject );
				Assert.True( EngineLoop.RunUntil( () => SingletonMonoBehaviour<MenuManager>.Instance.IsMenuClassActive<WinGiftCode>(), 100 ) );
				// Tapping the plate's input button hides the list while the code window opens.
				Assert.False( codes.gameObject.activeSelf );
				Send( Find<WinGiftCode>( w => true ), "welcome" );
				// The new-message count rises by one once the server takes the code.
				Assert.True( EngineLoop.RunUntil( () => User.GetData().IsNewMessage == news + 1, 100 ) );

				NWMessageList nw = GameSteps.Connect<NWMessageList>( n => n.Connect() );
				Assert.Equal( messages + 1, nw.GetRespons.MessageListRecord.Count );
			}
		}

		[Fact]
		public void AWrongOrRepeatedGiftCodeAddsNothing()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				Options();
				// The count expected after the first, accepted "welcome" is the starting count
				// plus one.
				int news = User.GetData().IsNewMessage + 1;
				Window<WinGiftCodeList>( "特典コード" );
				GameSteps.Tap( "PltGiftCode0/BtnCodeInput" );
				WinGiftCode win = null;
				Assert.True( EngineLoop.RunUntil( () => ( win = Find<WinGiftCode>( w => true ) ) != null, 100 ) );
				Send( win, "welcome" );
				Assert.True( EngineLoop.RunUntil( () => User.GetData().IsNewMessage == news, 100 ) );

				// The arrays are read in pairs: "wrong" gives the failed-code text, and "welcome"
				// sent a second time gives the already-used text.
				TextUtility.ID[] refusals = { TextUtility.ID.CAMPAIGNCODE_FAILED_CODE, TextUtility.ID.CAMPAIGNCODE_ALREADY_USE };
				string[] codes = { "wrong", "welcome" };
				for( int i = 0; i < codes.Length; i++ ) {
					// Before each retry the test waits for the code window to be active and
					// enabled again after the previous popup.
					Assert.True( EngineLoop.RunUntil( () => win.gameObject.activeSelf && win.IsEnable(), 100 ) );
					Send( win, codes[ i ] );
					Assert.Equal( TextUtility.GetText( refusals[ i ] ), ClosePop() );
				}
				// After both refusals the count stays at the one accepted gift, and the server's
				// list has a single Welcome message.
				Assert.Equal( news, User.GetData().IsNewMessage );
				NWMessageList nw = GameSteps.Connect<NWMessageList>( n => n.Connect() );
				Assert.Single( nw.GetRespons.MessageListRecord.FindAll( m => m.Message.StartsWith( "Welcome" ) ) );
			}
		}

		[Fact]
		public void TheJewelCheckShowsChargedAndFreeJewels()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				Options();

				WinCoinCheck win = Window<WinCoinCheck>( "宝石の確認" );
				EngineLoop.Frame();
				// A new user holds no charged jewels and ten free ones, and the labels show them
				// as "× 0" and "× 10".
				Assert.Equal( 0, User.SeishunCoin_Charge() );
				Assert.Equal( 10, User.SeishunCoin_Free() );
				Assert.Equal( "× 0", win.transform.Find( "LblBuyNum" ).GetComponent<UILabel>().text );
				Assert.Equal( "× 10", win.transform.Find( "LblFreeNum" ).GetComponent<UILabel>().text );
			}
		}

		[Fact]
		public void TheTutorialListShowsEveryTutorialAndAPlateSelectsIt()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				Options();

				WinTutoList list = Window<WinTutoList>( "遊び方" );
				EngineLoop.Frame();
				PltTuto[] plates = list.GetComponentsInChildren<PltTuto>();
				Assert.Equal( 2, plates.Length );
				Assert.Equal( "How to play", plates[ 0 ].transform.Find( "LblTitle" ).GetComponent<UILabel>().text );
				GameSteps.Tap( plates[ 1 ].gameObject );
				// Tapping the second plate selects only its tutorial, TU_002.
				Assert.Equal( new List<string> { "TU_002" }, GHData.Doc.TutoSelect() );
			}
		}

		/// <summary>
		/// Runs frames until the legal page's window shows its page (the web view shown), and closes it; gives the log.
		/// </summary>
		internal static string LegalPage( System.Action _tap )
		{
			// TitleTests.Logged gathers the log written while the tap runs, the web view window
			// shows and the window is closed, and that log is returned.
			return TitleTests.Logged( () => {
				_tap();
				Assert.True( EngineLoop.RunUntil( () => Find<WinWebView_L>( w => w.IsEnable() ) != null, 100 ) );
				EngineLoop.Frame();
				GameSteps.Tap( "WinWebView_L/close" );
			} );
		}

		[Fact]
		public void TheLegalPlatesLoadTheirAddressesIntoTheWebView()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				Options();
				// Each pair is a plate title and the page name loaded for it: the policy plate
				// loads the agreement address followed by "policy.html".
				string[][] pages = { new string[] { "利用規約", "policy" }, new string[] { "資金決済法に基づく表記", "settlement" },
					new string[] { "特定商取引に基づく表記", "aosct" } };
				foreach( string[] page in pages ) {
					string log = LegalPage( () => TapPlate( page[0] ) );
					Assert.Contains( "WebViewObject LoadURL " + NetWorkURL.GetURLNoticeAgreement() + page[1] + ".html", log );
					Assert.Contains( "WebViewObject SetVisibility True", log );
				}
			}
		}

		[Fact]
		public void TheTitleLinkClearsTheSessionAndLoadsTheTitle()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				Options();
				// A code is set first, so the empty code after the title link shows that the link
				// cleared it.
				GHData.Doc.CodeSet( "1" );

				TapPlate( "タイトルへ" );
				Assert.True( EngineLoop.RunUntil( () => Application.loadedLevelName == "GameTitle", 300 ) );
				Assert.Equal( string.Empty, GHData.Doc.CodeSelect() );
			}
		}
	}
}
