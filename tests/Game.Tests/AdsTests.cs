// J27 (the ticket by video), J45 (recording and posting), J46 (the Five ad and the Nend banner of the home), J47 (the Tapjoy events): the ad,
// recording and analytics stand-ins with a test's own call.
using System;
using System.Reflection;
using Kayac.Lobi.SDK;
using TapjoyUnity;
using UnityEngine;
using Xunit;
using static Game.Tests.HomeTests;

namespace Game.Tests
{
	public class AdsTests
	{
		/// <summary>
		/// The home scene's script, once GameHomeInit has queued its steps and opened the menus.
		/// </summary>
		private static GameHome HomeDone( GameHome _previous )
		{
			GameHome home = null;
			Assert.True( EngineLoop.RunUntil( () => {
				home = (GameHome)UnityEngine.Object.FindObjectOfType( typeof( GameHome ) );
				return home != null && home != _previous && home.m_MenuGlobal.gameObject.activeSelf;
			}, 600 ) );
			return home;
		}

		//------------------------------------
		// J27, J46: the Tapjoy video
		//------------------------------------
		[Fact]
		public void ATicketRecoveredByWatchingTheTapjoyVideoIsRefilledOnTheServer()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.FirstVisit();
				ShopHomeTests.SpendTicket();
				TJPlacement.TestQueueContent( "GameHomeTicket" );
				ShopHomeTests.TapTicket( "BtnYesMovie" );

				Assert.True( EngineLoop.RunUntil( () => Data<MenuDataUser>().Ticket_Now() == 5, 300 ) );
				Assert.Equal( TapjoyManager.PlacementStatus.VIDEO_COMPLETE, TapjoyManager.Instance.GetVideoStatus() );
				GameSteps.HomeData();
				Assert.Equal( 5, Data<MenuDataUser>().Ticket_Now() );
				Assert.Equal( 1, Data<MenuDataUser>().AdRecoveryCount() );
			}
		}

		//------------------------------------
		// J46: the Five ad and the Nend banner
		//------------------------------------
		[Fact]
		public void TheHomeShowsTheFiveAdOnEveryFourthVisitAtMostTwiceAndTheBannerAtEachVisit()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				GameSteps.NewUser();
				GameSteps.Tables();
				GameHome home = null;
				string visits = "";
				string log = TitleTests.Logged( () => {
					LoadHome();
					for( int visit = 1; visit <= 10; visit++ ) {
						if( visit > 1 ) {
							SceneManager.Instance.NextSceneFadeOut( "GameHome", 0.3f );
						}
						// An interstitial is ready at each visit; the home's steps show it after the fade-in or leave it.
						if( !SingletonMonoBehaviour<FiveManager>.Instance.InterstitialLoaded() ) {
							FiveManager.TestQueueInterstitial();
						}
						home = HomeDone( home );
						if( !EngineLoop.RunUntil( () => !SingletonMonoBehaviour<FiveManager>.Instance.InterstitialLoaded(), 60 ) ) {
							continue;
						}
						visits += visit + " ";
						Assert.True( EngineLoop.RunUntil( () => SingletonMonoBehaviour<FiveManager>.Instance.IsComplete(), 5 ) );
					}
				} );
				// The server's cycle of 4 (the first after half of it), and its limit of 2.
				Assert.Equal( "2 6 ", visits );
				// The banner is shown as each visit starts and hidden as the home is left for the next.
				Assert.Equal( 10, log.Split( "NendAdBanner Show" ).Length - 1 );
				Assert.Equal( 9, log.Split( "NendAdBanner Hide" ).Length - 1 );
			}
		}

		//------------------------------------
		// J45: recording
		//------------------------------------
		[Fact]
		public void AStageRecordedAndClearedKeepsItsMovieAndPostsIt()
		{
			using( TestEnv env = new TestEnv() ) {
				LobiRecBridge.TestSupportRecording();
				StageTests.Start();
				AppSave.Doc.SetSettingRokuga( true );
				LobiRecWrapper wrap = null;

				string log = TitleTests.Logged( () => {
					// The fade-in's last part has started the recording.
					GameMainData gd = StageTests.Play( 1 );
					Assert.True( gd.RokugaStart );
					Assert.True( LobiRecBridge.IsCapturing() );
					wrap = gd.m_LobiRecWrap;

					// The clear; the stage closes as the next one loads.
					StageTests.ClearStage1( gd );
					Assert.True( EngineLoop.RunUntil( () => gd == null, 900 ) );
				} );
				Assert.True( wrap.HasSaveMovie() );
				Assert.True( AppData.Doc.IsLobiPost() );
				Assert.True( wrap.IsShareTryPost() );
				Assert.Contains( "LobiRecBridge PresentLobiPost " + wrap.m_Title + " 0 area {\"area\":\"エリア1\",\"stage\":\"ステージ1\"}", log );
				// J47: the clear (its turns, line and hearts left) and the post reach Tapjoy.
				Assert.Contains( "Tapjoy TrackEvent Game GameClear Area0001 Stage01 1", log );
				Assert.Contains( "Tapjoy TrackEvent Game GameClear(残りターン) Area0001Stage01 008 0", log );
				Assert.Contains( "Tapjoy TrackEvent Game GameLobiRecShare Area0001 Stage01 1", log );
			}
		}

		//------------------------------------
		// J47: a purchase
		//------------------------------------
		[Fact]
		public void APaidPurchaseReachesTapjoyAndPartytrackUnderItsProductName()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				ShopTests.ShopReady();
				OnePF.OpenIAB.TestQueuePaidPurchase( "jewel_010" );

				string log = TitleTests.Logged( () => {
					ShopTests.TapBuy();
					ShopTests.SoldReceipt( env );
					Assert.True( EngineLoop.RunUntil( () => SysPopManager.Instance.m_SysPop.m_mes.text == TextUtility.GetText( TextUtility.ID.PURCHASE_SUCCESS ), 300 ) );
				} );
				// A store product the scripts do not list is reported as Jewel9999.
				Assert.Contains( "Tapjoy TrackEvent Purchase PurchasePushBuy Home Jewel9999 1", log );
				Assert.Contains( "Tapjoy TrackPurchase Jewel9999 JPY ", log );
				Assert.Contains( "Partytrack sendPayment Jewel9999 1 JPY ", log );
			}
		}
	}
}
