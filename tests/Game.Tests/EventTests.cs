// J20: events, from the home footer's event list through an event area's stage to the event's reward.
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class EventTests
	{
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
				GameSteps.Tap( "WinEventPlayCheck/BtnStart" );
				GameMainData gd = StageTests.Loaded( null );
				Assert.Equal( "map_0902_01", GameStageData.Instance.MapCode );
				Assert.True( GameStageData.Instance.IsEvent );

				// Its one stage (the layout of area 2's first) cleared by the user's routes, the area result touched through.
				AreaTests.TapThrough( AreaTests.Clear( gd, 1 ) );
				AreaTests.TapThrough( AreaTests.Shown<WinAreaResult>( gd ) );
				Assert.True( EngineLoop.RunUntil( () => Application.loadedLevelName == "GameHome", 600 ) );
				// Home from the event: the list opens again, with the award window of the reward now counted.
				WinEventAward award = null;
				Assert.True( EngineLoop.RunUntil( () => ( award = (WinEventAward)Object.FindObjectOfType( typeof( WinEventAward ) ) ) != null && award.IsEnable(), 600 ) );

				// The server holds the event cleared with its one reward given: 300 gold and 2 jewels, for the jewel it cost.
				NWEventList.Event_info_record ev = GameSteps.Connect<NWEventList>( n => n.Connect() ).GetRespons.SpecialEventRecord[0];
				Assert.Equal( "1", ev.ClearStatus );
				Assert.Equal( "1", ev.RewardCount );
				Assert.Equal( "0", ev.Playable );
				Assert.Equal( jewel - 1 + 2, int.Parse( StageTests.Home().seishun_coin ) );
			}
		}
	}
}
