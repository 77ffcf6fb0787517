// The start's input: the user's lines run the title's jobs as the player runs them (taps, typed text, the back key).
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class InputTests
	{
		[Fact]
		public void TheUsersTapsCreateAUserAndLoadThePrologue()
		{
			using( TestEnv env = new TestEnv() ) {
				string log = GameSteps.Play( "Boot", "BtnGameStart\nbtnNewGame\nclose", 600 );
				Assert.Contains( "create_user.php", log );
				Assert.True( AppSave.Doc.IsUserIdValid() );
				Assert.Contains( "LoadLevel: Prologue", log );
				Assert.DoesNotContain( "input:", log );
			}
		}

		[Fact]
		public void TypedCodeReachesTheTransferAndTheServersRefusalShows()
		{
			using( TestEnv env = new TestEnv() ) {
				string log = GameSteps.Play( "Boot", "BtnGameStart\nWinNewGame=NOSUCHCODE\nbtnHikkoshi", 400 );
				Assert.Contains( "move_code_input.php", log );
				Assert.Contains( "popup: " + TextUtility.GetText( TextUtility.ID.BACKUPCODE_FAILED_CODE ), log );
				Assert.False( AppSave.Doc.IsUserIdValid() );
			}
		}

		[Fact]
		public void ALineNamingNothingShownIsDroppedAndTheBackKeyQuitsAtThePrompt()
		{
			using( TestEnv env = new TestEnv() ) {
				string log = GameSteps.Play( "Boot", "NoSuchButton\nback\nyes", 600 );
				Assert.Contains( "input: NoSuchButton not shown", log );
				Assert.Contains( "popup: ", log );
				// The app quits from the prompt, before the run's frames are over.
				Assert.True( EngineLoop.FrameCount < 600 );
				Assert.DoesNotContain( "input: yes", log );
			}
		}
	}
}
