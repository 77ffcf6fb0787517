// J20: events, from the home footer's event list through an event area's stage to the event's reward.
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class EventTests
	{
		/// <summary>
		/// The event area's one stage (the layout of area 2's first) cleared by the user's routes, the area result
		/// touched through, until the home has loaded.
		/// </summary>
		private static void ClearedToHome( GameMainData _data )
		{
			AreaTests.TapThrough( AreaTests.Clear( _data, 1 ) );
			AreaTests.TapThrough( AreaTests.Shown<WinAreaResult>( _data ) );
			Assert.True( EngineLoop.RunUntil( () => Application.loadedLevelName == "GameHome", 600 ) );
		}

		/// <summary>
		/// The window of the home once it is shown and takes taps.
		/// </summary>
		private static T Shown<T>() where T : MenuBase
		{
			T win = null;
			Assert.True( EngineLoop.RunUntil( () => ( win = (T)Object.FindObjectOfType( typeof( T ) ) ) != null && win.IsEnable(), 600 ) );
			return win;
		}

		[Fact]
		public void AnEventStageStartedFromTheListIsClearedAndTheEventsRewardGiven()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.FirstVisit();
				int jewel = int.Parse( StageTests.Home().seishun_coin );

				// The special page's event (the data's area 902), its area window's start, the play check's start.
				GameSteps.Tap( "Button_Event" );
				GameSteps.Tap( "ListEvent/BtnSpecial" );
				GameSteps.Tap( "PltEvent0" );
				GameSteps.Tap( "BtnStageStart" );
				Random.InitState( 0 );
				GameObject start = null;
				Assert.True( EngineLoop.RunUntil( () => ( start = GameSteps.ShownButton( "WinEventPlayCheck/BtnStart" ) ) != null, 300 ) );
				GameSteps.Tap( start );
				// The start takes one tap: the play check's buttons shut, so a quick second tap starts no second game.
				EngineLoop.Frame();
				Assert.False( Player.UserInput.CanTap( start ) );
				GameMainData gd = StageTests.Loaded( null );
				Assert.Equal( "map_0902_01", GameStageData.Instance.MapCode );
				Assert.True( GameStageData.Instance.IsEvent );

				// Home from the event: the list opens again, with the award window of the reward now counted.
				ClearedToHome( gd );
				Shown<WinEventAward>();

				// The server holds the event cleared with its one reward given: 300 gold and 2 jewels, for the jewel it cost.
				NWEventList.Event_info_record ev = GameSteps.Connect<NWEventList>( n => n.Connect() ).GetRespons.SpecialEventRecord[0];
				Assert.Equal( "1", ev.ClearStatus );
				Assert.Equal( "1", ev.RewardCount );
				Assert.Equal( "0", ev.Playable );
				Assert.Equal( jewel - 1 + 2, int.Parse( StageTests.Home().seishun_coin ) );
			}
		}

		[Fact]
		public void ANormalEventsClearGivesItsCapsulesWhichTheCapsuleWindowOpensForTheEventsRewards()
		{
			using( TestEnv env = new TestEnv() ) {
				// The normal page's event (the data's area 901): its area window starts the stage with no play check.
				GameSteps.FirstVisit();
				GameSteps.Tap( "Button_Event" );
				GameSteps.Tap( "PltEvent0" );
				Random.InitState( 0 );
				GameSteps.Tap( "BtnStageStart" );
				GameMainData gd = StageTests.Loaded( null );
				Assert.Equal( "map_0901_01", GameStageData.Instance.MapCode );
				ClearedToHome( gd );

				// The clear gave the event's three capsules: the list opens the capsule window, and each capsule tapped
				// opens one on the server, which gives the event's rewards in turn (500 gold, a ticket, 500 gold).
				WinCapsule capsules = Shown<WinCapsule>();
				Assert.Equal( "3", StageTests.Home().reward_select );
				int gold = int.Parse( StageTests.Home().gold );
				for( int i = 0; i < 3; i++ ) {
					GameSteps.Tap( "PltCapsule" + i );
				}
				Assert.True( EngineLoop.RunUntil( () => capsules == null || capsules.IsEnable() == false, 600 ) );
				Shown<WinEventAward>();
				Assert.Equal( "0", StageTests.Home().reward_select );
				Assert.Equal( gold + 1000, int.Parse( StageTests.Home().gold ) );
			}
		}
	}
}
