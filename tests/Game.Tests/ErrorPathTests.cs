// The error paths of J03, J04 and J06: a server error shown through NetWorkSysPopStep, the unregistered user, the
// server out of reach, a refused or missing move code, a Facebook link before any user exists.
using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Each test drives a screen into an error, checks that the system popup's text matches the
	/// TextUtility message, closes the popup with a tap, and then checks what state is left behind.
	/// </summary>
	public class ErrorPathTests
	{
		[Fact]
		public void AUserTheServerDoesNotKnowIsToldSoAndLosesItsIdInTheSaveAndTheBackup()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				// A fresh GUID that the server never registered.
				string stale = Guid.NewGuid().ToString();
				// The stale id goes into both AppSave and the backup save, so the test can see
				// that both are cleared.
				AppSave.Doc.SetUserId( stale );
				AppSave.Doc.Save();
				AppBackupSave abs = AppBackupSave.Instance;
				abs.SetUserID( stale );
				abs.RequestSave();
				Assert.True( EngineLoop.RunUntil( () => abs.IsDoneSave, 100 ) );
				GameTitle title = TitleTests.Title();

				TitleTests.Tap( title, "BtnGameStart" );
				SysPop pop = GameSteps.Popup( 1500 );
				Assert.Equal( TextUtility.GetText( TextUtility.ID.USER_UNREGISTER ), pop.m_mes.text );
				GameSteps.Tap( pop.m_close );
				// Closing the popup clears the id, then saves the backup again; the wait covers
				// both steps.
				Assert.True( EngineLoop.RunUntil( () => !AppSave.Doc.IsUserIdValid() && abs.IsDoneSave, 300 ) );

				Assert.Equal( string.Empty, PlayerPrefs.GetString( "User" ) );
				Assert.Equal( string.Empty, TitleTests.BackupUserId() );
				// No scene has been loaded, so the title was not left.
				Assert.Equal( string.Empty, Application.loadedLevelName );
			}
		}

		[Fact]
		public void AServerOutOfReachShowsTheNetworkErrorWithItsCodeAndLeavesTheTitle()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				GameSteps.NewUser();
				GameTitle title = TitleTests.Title();
				// Disposing the server puts it out of reach for the tap that follows.
				env.Server.Dispose();

				TitleTests.Tap( title, "BtnGameStart" );
				SysPop pop = GameSteps.Popup( 1500 );
				// The message is NETWORK_ERROR's text followed by the status number in
				// parentheses.
				string code = "コード(" + (int)NetWorkError.ErrorStatus.NETWORKKNOWN + ")";
				Assert.Equal( TextUtility.GetText( TextUtility.ID.NETWORK_ERROR ) + code, pop.m_mes.text );
				GameSteps.Tap( pop.m_close );
				EngineLoop.Run( 30 );

				Assert.Equal( string.Empty, Application.loadedLevelName );
				// No game save was made, and the registered user is kept.
				Assert.False( GameSave.Instance.IsFileExist );
				Assert.True( AppSave.Doc.IsUserIdValid() );
			}
		}

		[Fact]
		public void TheTransferRefusesAMissingOrWrongCodeAndKeepsNoUser()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				WinNewGame win = TitleTests.NewGameWindow();

				// The first tap sends an empty code box.
				GameSteps.Tap( win.transform.Find( "btnHikkoshi" ).gameObject );
				SysPop pop = GameSteps.Popup( 1500 );
				Assert.Equal( TextUtility.GetText( TextUtility.ID.BACKUPCODE_NOT_INPUT ), pop.m_mes.text );
				GameSteps.Tap( pop.m_close );

				win.minput.value = "WRONG234";
				GameSteps.Tap( win.transform.Find( "btnHikkoshi" ).gameObject );
				pop = GameSteps.Popup( 1500 );
				Assert.Equal( TextUtility.GetText( TextUtility.ID.BACKUPCODE_FAILED_CODE ), pop.m_mes.text );
				GameSteps.Tap( pop.m_close );
				EngineLoop.Run( 10 );

				// After both refusals the window stays open and no user is stored.
				Assert.True( win.gameObject.activeSelf );
				Assert.False( AppSave.Doc.IsUserIdValid() );
				Assert.Equal( string.Empty, PlayerPrefs.GetString( "User" ) );
			}
		}

		[Fact]
		public void LinkingFacebookBeforeAnyUserExistsAsksToStartTheGameFirst()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				GameTitle title = TitleTests.Title();

				TitleTests.Tap( title, "BtnLinkFB" );
				SysPop pop = GameSteps.Popup( 1500 );
				Assert.Equal( TextUtility.GetText( TextUtility.ID.FB_NOTUSERCREATE ), pop.m_mes.text );
				GameSteps.Tap( pop.m_close );
				EngineLoop.Run( 10 );

				// The login never started, so the state stays at none.
				Assert.Equal( (int)FacebookManager.LOGIN_STATE.LOGIN_STATE_NONE, FacebookManager.Instance.LoginState );
			}
		}
	}
}
