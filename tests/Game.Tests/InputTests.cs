// The start's input: the user's lines run the title's jobs as the player runs them (taps, typed text, the back key).
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class InputTests
	{
		/// <summary>
		/// Runs the player from Boot with the lines as its standard input, unpaced; gives back the log.
		/// </summary>
		public static string Play( string _lines, int _frames )
		{
			Player.UserInput input = new Player.UserInput();
			foreach( string line in _lines.Split( '\n' ) ) {
				input.Add( line );
			}
			return TitleTests.Logged( () => Player.Program.Run( "Boot", _frames, input, false ) );
		}

		[Fact]
		public void TheUsersTapsCreateAUserAndLoadThePrologue()
		{
			using( TestEnv env = new TestEnv() ) {
				string log = Play( "BtnGameStart\nbtnNewGame\nclose", 600 );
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
				string log = Play( "BtnGameStart\nWinNewGame=NOSUCHCODE\nbtnHikkoshi", 400 );
				Assert.Contains( "move_code_input.php", log );
				Assert.Contains( "popup: " + TextUtility.GetText( TextUtility.ID.BACKUPCODE_FAILED_CODE ), log );
				Assert.False( AppSave.Doc.IsUserIdValid() );
			}
		}

		[Fact]
		public void ALineNamingNothingShownIsDroppedAndTheBackKeyQuitsAtThePrompt()
		{
			using( TestEnv env = new TestEnv() ) {
				string log = Play( "NoSuchButton\nback\nyes", 600 );
				Assert.Contains( "input: NoSuchButton not shown", log );
				Assert.Contains( "popup: ", log );
				// The app quits from the prompt, before the run's frames are over.
				Assert.True( EngineLoop.FrameCount < 600 );
				Assert.DoesNotContain( "input: yes", log );
			}
		}
	}
}
