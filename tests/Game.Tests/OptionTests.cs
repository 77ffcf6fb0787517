// J33–J39: the option list's jobs (local settings, nickname, move code, gift code, jewel balance, tutorial list,
// back to the title) through the scripts its plates and windows call.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class OptionTests
	{
		private static MenuDataUser User
		{
			get { return SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>(); }
		}

		/// <summary>
		/// The option list as the footer opens it: a scroll view, a grid, plain plates and window prefabs.
		/// </summary>
		private static ListOption Options()
		{
			GameObject go = new GameObject( "ListOption" );
			go.SetActive( false );
			go.AddComponent<TweenPosition>();
			ListOption list = go.AddComponent<ListOption>();
			list.Scroll = ScrollView( go );
			list.Grid = list.Scroll.GetComponentInChildren<UIGrid>( true );
			list.PlatePrefab = GameSteps.Prefab( "PltOption" );
			list.m_WinCoinCheck = GameSteps.Prefab( "WinCoinCheck", "LblBuyNum", "LblFreeNum" );
			list.m_WinGiftCodeList = GiftCodeList();
			list.m_WinGiftCode = GameSteps.Prefab( "WinGiftCode" );
			AddInput( list.m_WinGiftCode );
			GameObject tuto = GameSteps.Prefab( "WinTutoList" );
			WinTutoList tutoList = tuto.AddComponent<WinTutoList>();
			tutoList.Grid = Player.SceneTable.Child( tuto, "Grid" ).AddComponent<UIGrid>();
			tutoList.PlatePrefab = GameSteps.Prefab( "PltTuto", "LblTitle" );
			list.m_WinTutoList = tuto;
			list.SetWinParent( Player.SceneTable.Child( go, "Windows" ) );
			go.SetActive( true );
			EngineLoop.Frame();
			return list;
		}

		private static UIScrollView ScrollView( GameObject _parent )
		{
			GameObject scroll = Player.SceneTable.Child( _parent, "Scroll" );
			scroll.AddComponent<UIPanel>();
			Player.SceneTable.Child( scroll, "Grid" ).AddComponent<UIGrid>();
			return scroll.AddComponent<UIScrollView>();
		}

		/// <summary>
		/// The campaign list window: a plate per campaign with its icon from one atlas.
		/// </summary>
		private static GameObject GiftCodeList()
		{
			GameObject plate = GameSteps.Prefab( "PltGiftCode", "LblInfo" );
			Player.SceneTable.Button( Player.SceneTable.Child( plate, "BtnCodeInput" ) );
			GameObject icon = Player.SceneTable.Child( Player.SceneTable.Child( plate, "base" ), "SprIcon" );
			icon.AddComponent<UISprite>();
			Player.SceneTable.Child( icon, "SprShadow" );
			plate.AddComponent<PltGiftCode>().m_AtlasList = new List<UIAtlas> { new GameObject( "Atlas" ).AddComponent<UIAtlas>() };
			GameObject go = GameSteps.Prefab( "WinGiftCodeList" );
			WinGiftCodeList win = go.AddComponent<WinGiftCodeList>();
			win.Scroll = ScrollView( go );
			win.Grid = win.Scroll.GetComponentInChildren<UIGrid>( true );
			win.PlatePrefab = plate;
			return go;
		}

		/// <summary>
		/// The text input of a window, with the collider its window turns on and off.
		/// </summary>
		private static UIInput AddInput( GameObject _window )
		{
			GameObject input = Player.SceneTable.Child( _window, "Input" );
			input.AddComponent<BoxCollider2D>();
			return input.AddComponent<UIInput>();
		}

		/// <summary>
		/// A window with a text input, the way WinProfileChange and WinGiftCode are built.
		/// </summary>
		private static T InputWindow<T>( out UIInput _input ) where T : MenuBase
		{
			GameObject go = new GameObject( typeof( T ).Name );
			go.SetActive( false );
			_input = AddInput( go );
			T win = go.AddComponent<T>();
			go.SetActive( true );
			EngineLoop.Frame();
			return win;
		}

		/// <summary>
		/// The player reads the popup and taps its one button (close, or retry after a server refusal); returns its text.
		/// </summary>
		private static string ClosePop()
		{
			SysPop pop = GameSteps.Popup( 100 );
			string text = pop.m_mes.text;
			GameSteps.Tap( pop.m_close.activeSelf ? pop.m_close : pop.m_retry );
			EngineLoop.Frame();
			Assert.False( SingletonMonoBehaviour<SysPopManager>.Instance.IsShow() );
			return text;
		}

		[Fact]
		public void SoundAndMoveSettingsAreSavedOnCloseAndSurviveARestart()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				bool bgm = AppSave.Doc.GetSettingBgm();
				bool se = AppSave.Doc.GetSettingSe();
				bool move = AppSave.Doc.GetSettingMove();
				bool doga = AppSave.Doc.GetSettingDoga();

				WinSound sound = new GameObject( "WinSound" ).AddComponent<WinSound>();
				WinMoveCheck check = new GameObject( "WinMoveCheck" ).AddComponent<WinMoveCheck>();
				WinRec rec = new GameObject( "WinRec" ).AddComponent<WinRec>();
				EngineLoop.Frame();
				// Each window writes its own setting as it closes.
				sound.OnTapBGM();
				sound.OnTapClose();
				Assert.Equal( bgm ? 0 : 1, PlayerPrefs.GetInt( "Setting01", -1 ) );
				check.OnTapMoveCheck();
				check.OnTapClose();
				Assert.Equal( move ? 0 : 1, PlayerPrefs.GetInt( "Setting04", -1 ) );
				rec.OnTapDoga();
				rec.OnTapClose();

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
				AppSave.Doc.SetSettingRokuga( true );
				AppSave.Doc.SetSettingMike( true );

				WinRec rec = new GameObject( "WinRec" ).AddComponent<WinRec>();
				EngineLoop.Frame();
				Assert.False( AppSave.Doc.GetSettingRokuga() );
				Assert.False( AppSave.Doc.GetSettingMike() );
				rec.OnTapRec();
				rec.OnTapMike();
				Assert.False( AppSave.Doc.GetSettingRokuga() );
				Assert.False( AppSave.Doc.GetSettingMike() );
			}
		}

		[Fact]
		public void ANewNicknameIsSentAndComesBack()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				GameSteps.HomeUser();
				UIInput input;
				WinProfileChange win = InputWindow<WinProfileChange>( out input );

				input.value = "Haru\n";
				win.OnTapNameSend();
				Assert.True( EngineLoop.RunUntil( () => User.NickName == "Haru", 100 ) );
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
				GameSteps.HomeUser();
				string name = User.NickName;
				UIInput input;
				WinProfileChange win = InputWindow<WinProfileChange>( out input );

				input.value = string.Empty;
				win.OnTapNameSend();
				Assert.Equal( TextUtility.GetText( TextUtility.ID.PROFILE_NICKNAME_NULL ), ClosePop() );
				input.value = "ThirteenChars";
				win.OnTapNameSend();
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
				GameSteps.HomeUser();
				GameObject go = new GameObject( "WinHikkoshi" );
				go.SetActive( false );
				UILabel code = Player.SceneTable.Child( go, "LblCode" ).AddComponent<UILabel>();
				WinHikkoshi win = go.AddComponent<WinHikkoshi>();
				go.SetActive( true );
				EngineLoop.Frame();

				win.OnTapCodeCreate();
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
				GameSteps.HomeUser();
				int messages = GameSteps.Connect<NWMessageList>( n => n.Connect() ).GetRespons.MessageListRecord.Count;
				SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWMessageList>();
				int news = User.GetData().IsNewMessage;
				ListOption list = Options();

				list.OnTapGiftCode();
				Assert.True( EngineLoop.RunUntil( () => SingletonMonoBehaviour<MenuManager>.Instance.IsMenuClassActive<WinGiftCodeList>(), 100 ) );
				WinGiftCodeList codes = list.GetComponentInChildren<WinGiftCodeList>();
				EngineLoop.Frame();
				PltGiftCode[] plates = codes.GetComponentsInChildren<PltGiftCode>();
				Assert.Equal( 2, plates.Length );
				Assert.Equal( "Welcome", plates[ 0 ].transform.Find( "LblInfo" ).GetComponent<UILabel>().text );
				// The plate's button: the campaign chosen, the code window opened, the list closed.
				GameSteps.Tap( plates[ 0 ].transform.Find( "BtnCodeInput" ).gameObject );
				Assert.True( EngineLoop.RunUntil( () => SingletonMonoBehaviour<MenuManager>.Instance.IsMenuClassActive<WinGiftCode>(), 100 ) );
				Assert.False( codes.gameObject.activeSelf );
				WinGiftCode win = list.GetComponentInChildren<WinGiftCode>();
				EngineLoop.Frame();
				win.GetComponentInChildren<UIInput>().value = "welcome";
				win.OnTapCodeSend();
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
				GameSteps.HomeUser();
				int news = User.GetData().IsNewMessage + 1;
				GHData.Doc.CodeSet( "1" );
				UIInput input;
				WinGiftCode win = InputWindow<WinGiftCode>( out input );
				input.value = "welcome";
				win.OnTapCodeSend();
				Assert.True( EngineLoop.RunUntil( () => User.GetData().IsNewMessage == news, 100 ) );

				TextUtility.ID[] refusals = { TextUtility.ID.CAMPAIGNCODE_FAILED_CODE, TextUtility.ID.CAMPAIGNCODE_ALREADY_USE };
				string[] codes = { "wrong", "welcome" };
				for( int i = 0; i < codes.Length; i++ ) {
					Assert.True( EngineLoop.RunUntil( () => win.gameObject.activeSelf && win.IsEnable(), 100 ) );
					input.value = codes[ i ];
					win.OnTapCodeSend();
					Assert.Equal( TextUtility.GetText( refusals[ i ] ), ClosePop() );
				}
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
				GameSteps.HomeUser();
				ListOption list = Options();

				list.OnTapCoinCheck();
				Assert.True( EngineLoop.RunUntil( () => SingletonMonoBehaviour<MenuManager>.Instance.IsMenuClass<WinCoinCheck>(), 100 ) );
				EngineLoop.Frame();
				Assert.Equal( 0, User.SeishunCoin_Charge() );
				Assert.Equal( 10, User.SeishunCoin_Free() );
				WinCoinCheck win = list.GetComponentInChildren<WinCoinCheck>();
				Assert.Equal( "× 0", win.transform.Find( "LblBuyNum" ).GetComponent<UILabel>().text );
				Assert.Equal( "× 10", win.transform.Find( "LblFreeNum" ).GetComponent<UILabel>().text );
			}
		}

		[Fact]
		public void TheTutorialListShowsEveryTutorialAndAPlateSelectsIt()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				GameSteps.HomeUser();
				ListOption list = Options();

				list.OnTapTuto();
				EngineLoop.Frame();
				PltTuto[] plates = list.GetComponentsInChildren<PltTuto>();
				Assert.Equal( 2, plates.Length );
				Assert.Equal( "How to play", plates[ 0 ].transform.Find( "LblTitle" ).GetComponent<UILabel>().text );
				plates[ 1 ].OnTapPlate();
				Assert.Equal( new List<string> { "TU_002" }, GHData.Doc.TutoSelect() );
			}
		}

		[Fact]
		public void TheTitleLinkClearsTheSessionAndLoadsTheTitle()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				GameSteps.HomeUser();
				ListOption list = Options();
				GHData.Doc.CodeSet( "1" );

				list.OnTapTitle();
				Assert.True( EngineLoop.RunUntil( () => Application.loadedLevelName == "GameTitle", 300 ) );
				Assert.Equal( string.Empty, GHData.Doc.CodeSelect() );
			}
		}
	}
}
