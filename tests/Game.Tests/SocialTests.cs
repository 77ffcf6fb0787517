// J06, J07, J19, J21–J23, J47: the Facebook link, Google Play achievements, the friends' ranking, asks and presents and a
// present's share, with users signed in by the sign-in stand-ins' test calls and made friends on the server stand-in.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Reflection;
using System.Text;
using System.Web;
using Facebook;
using GooglePlayGames;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SocialTests
	{
		private static readonly string[] ACCOUNT = { "1001", "1002" };
		private static readonly string[] NAME = { "Ann", "Bob" };

		//------------------------------------
		// steps
		//------------------------------------
		/// <summary>
		/// The requests go as the user of this id, signed in to Facebook as the account of _who (0 Ann, 1 Bob), whose
		/// friend is the other one.
		/// </summary>
		private static void As( string _userId, int _who )
		{
			AppSave.Doc.SetUserId( _userId );
			FB.TestLogIn( ACCOUNT[_who], NAME[_who], new Dictionary<string, string> { { ACCOUNT[1 - _who], NAME[1 - _who] } } );
		}

		/// <summary>
		/// Bob and Ann, new users named on the server and linked to their Facebook accounts, friends of each other; the
		/// requests then go as Ann. Their ids, Ann's first.
		/// </summary>
		private static string[] Friends()
		{
			string[] ids = new string[2];
			for( int who = 1; who >= 0; who-- ) {
				ids[who] = GameSteps.NewUser();
				As( ids[who], who );
				GameSteps.Connect<NWProfileChange>( n => n.Connect( NAME[who] ) );
				Assert.Equal( NetWorkError.ErrorStatus.SUCCESS, GameSteps.Connect<NWLinkFB>( n => n.Connect( ACCOUNT[who], 0 ) ).GetErrorStatus() );
				NetWorkHelper.Instance.DelNWClass<NWProfileChange>();
				NetWorkHelper.Instance.DelNWClass<NWLinkFB>();
			}
			AppData.Doc.SetFbLink( true );
			FacebookManager.Instance.Init();
			Assert.True( EngineLoop.RunUntil( () => FacebookManager.Instance.isLogin(), 10 ) );
			return ids;
		}

		private static string LinkFlag()
		{
			NetWorkHelper.Instance.DelNWClass<NWLinkFBCheck>();
			return GameSteps.Connect<NWLinkFBCheck>( n => n.Connect() ).GetRespons.FBLinkFlag;
		}

		/// <summary>
		/// The form fields a request posted.
		/// </summary>
		private static NameValueCollection Posted( NetWorkBase _nw )
		{
			FieldInfo field = typeof( NetWorkBase ).GetField( "m_Form", BindingFlags.NonPublic | BindingFlags.Instance );
			WWWForm form = (WWWForm)field.GetValue( _nw );
			return HttpUtility.ParseQueryString( Encoding.UTF8.GetString( form.data ) );
		}

		/// <summary>
		/// The popup shows the text and is closed.
		/// </summary>
		private static void ClosePopup( TextUtility.ID _id )
		{
			HomeTests.AssertPopup( _id );
			GameSteps.Tap( SysPopManager.Instance.m_SysPop.m_close );
		}

		/// <summary>
		/// Area 1 cleared, zone 2 opened by its stars and the three stages of area 2 cleared with this score each, by
		/// the requests the stages and the transfer window send.
		/// </summary>
		private static void ClearAreaTwo( int _score )
		{
			StageTests.Cleared( 5 );
			Assert.Equal( NetWorkError.ErrorStatus.SUCCESS, GameSteps.Connect<NWNorikaeNorma>( n => n.Connect( 1, 1 ) ).GetErrorStatus() );
			NetWorkHelper.Instance.DelNWClass<NWNorikaeNorma>();
			for( int stage = 1; stage <= 3; stage++ ) {
				GameSteps.Connect<NWGameStart>( n => n.Connect( 2, stage, new NWGameStart.PutItemRecord[0] ) );
				Assert.Equal( NetWorkError.ErrorStatus.SUCCESS, GameSteps.Connect<NWGameResult>( n => n.Connect( 1, _score, 2, stage, 1, 0, 0, new uint[0], 0, 0, new int[9] ) ).GetErrorStatus() );
				NetWorkHelper.Instance.DelNWClass<NWGameStart>();
				NetWorkHelper.Instance.DelNWClass<NWGameResult>();
			}
		}

		/// <summary>
		/// Opens the home's message box with its footer button and takes its one message with its plate's button;
		/// the message's type.
		/// </summary>
		private static NWMessageList.PresentType TakeMessage()
		{
			GameSteps.Tap( "Button_Message" );
			Assert.True( EngineLoop.RunUntil( () => HomeTests.Data<MenuDataMessage>().GetDataAll().Count == 1, 300 ) );
			MenuDataMessage.Message message = HomeTests.Data<MenuDataMessage>().GetDataAll()[0];
			GameSteps.Tap( "PltMessageBox0/BtnGet" );
			Assert.True( EngineLoop.RunUntil( () => HomeTests.Data<MenuDataUser>().GetData().IsNewMessage == 0, 300 ) );
			return message.Type;
		}

		//------------------------------------
		// J06
		//------------------------------------
		[Fact]
		public void ASignedInUserLinksTheFacebookAccountOnTheServerAndUnlinksIt()
		{
			using( TestEnv env = new TestEnv() ) {
				HomeTests.Home();
				FB.TestLogIn( ACCOUNT[0], NAME[0], new Dictionary<string, string>() );
				FacebookManager.Instance.Init();
				GameSteps.HomeScreen();

				// Signed in but not linked, the message box's friend tab offers the link.
				GameSteps.Tap( "Button_Message" );
				GameSteps.Tap( "ListMessageBox/BtnFriend" );
				GameSteps.Tap( "WinLinkFB/base/btnLinkFB" );
				ClosePopup( TextUtility.ID.FB_LINK_SUCCESS );
				Assert.True( AppData.Doc.IsFbLink() );
				Assert.Equal( "1", LinkFlag() );

				// The home loads again, linked, with the area window it had open.
				Assert.True( EngineLoop.RunUntil( () => UnityEngine.Object.FindObjectOfType( typeof( WinLinkFB ) ) == null && GameObject.Find( "MenuGlobal" ) != null && GameObject.Find( "MenuGlobal" ).activeSelf, 600 ) );
				GameSteps.Tap( "WinAreaDetail/close" );
				// Her Facebook session ends; the option list's Facebook plate (after the sound, move, recording and
				// nickname plates) signs her in again and opens the link window.
				FB.Logout();
				GameSteps.Tap( "Button_Setting" );
				GameSteps.Tap( "PltOption4" );
				GameSteps.Tap( "WinFBLogin/BtnFbLink" );
				GameSteps.Tap( "WinLinkFB/base/btnUnLinkFB" );
				ClosePopup( TextUtility.ID.FB_UNLINK_SUCCESS );
				Assert.False( AppData.Doc.IsFbLink() );
				Assert.False( FacebookManager.Instance.isLogin() );
				Assert.Equal( "0", LinkFlag() );
			}
		}

		//------------------------------------
		// J07
		//------------------------------------
		[Fact]
		public void AStageClearedWhileSignedInToGooglePlayReportsItsScoreAchievementAtHome()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				GameSteps.NewUser();
				GameSteps.Tables();
				PlayGamesPlatform.TestSignIn( NAME[0] );
				GPGSManager.Instance.SignIn();
				Assert.True( EngineLoop.RunUntil( () => GPGSManager.Instance.IsSignIn(), 10 ) );
				// Stage 1 cleared with a score of 10000, the first score achievement's.
				GameSteps.Connect<NWGameStart>( n => n.Connect( 1, 1, new NWGameStart.PutItemRecord[0] ) );
				Assert.Equal( NetWorkError.ErrorStatus.SUCCESS, GameSteps.Connect<NWGameResult>( n => n.Connect( 1, 10000, 1, 1, 1, 0, 0, new uint[0], 0, 0, new int[9] ) ).GetErrorStatus() );

				HomeTests.LoadHome();

				string[] ids = (string[])typeof( GPGSManager ).GetField( "m_AchivementID", BindingFlags.NonPublic | BindingFlags.Instance ).GetValue( GPGSManager.Instance );
				Assert.Equal( new[] { ids[(int)GPGSManager.AchivementID.SCORE_000] }, PlayGamesPlatform.TestDoneAchievements() );
			}
		}

		//------------------------------------
		// J19
		//------------------------------------
		[Fact]
		public void TheRankingOfAnAreaListsTheUserAndTheFriendByTheirScoresThere()
		{
			using( TestEnv env = new TestEnv() ) {
				// The Facebook friends' ranking of the builds before 1.1.4; later ones send no account.
				Environment.SetEnvironmentVariable( "PACKAGE_VERSION", "1.1.3" );
				try {
					GameSteps.Managers();
					string[] ids = Friends();
					GameSteps.Tables();
					As( ids[1], 1 );
					ClearAreaTwo( 300 );
					As( ids[0], 0 );
					ClearAreaTwo( 500 );
					HomeTests.LoadHome();

					// The world map opens area 2's window, which opens the ranking beside itself.
					GHData.Doc.AreaSet( "area_0002" );
					( (GameHome)UnityEngine.Object.FindObjectOfType( typeof( GameHome ) ) ).m_MenuWorldMap.OpenAreaDetail();
					WinFBRanking ranking = null;
					Assert.True( EngineLoop.RunUntil( () => ( ranking = (WinFBRanking)UnityEngine.Object.FindObjectOfType( typeof( WinFBRanking ) ) ) != null, 100 ) );
					Assert.True( EngineLoop.RunUntil( () => ranking.Grid.transform.childCount == 2, 300 ) );

					List<string> shown = new List<string>();
					foreach( Transform plate in ranking.Grid.transform ) {
						foreach( string label in new[] { "LblRank", "LblName", "LblScore" } ) {
							shown.Add( plate.Find( label ).GetComponent<UILabel>().text );
						}
					}
					Assert.Equal( new[] { "1", NAME[0], "1500", "2", NAME[1], "900" }, shown );
				} finally {
					Environment.SetEnvironmentVariable( "PACKAGE_VERSION", null );
				}
			}
		}

		//------------------------------------
		// J21
		//------------------------------------
		[Fact]
		public void ACollectionItemAskedOfAFriendIsGivenFromTheFriendListAndArrivesInTheMessageBox()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				string[] ids = Friends();
				GameSteps.Tables();
				// Bob picks up collection item 1 in stage 1.
				As( ids[1], 1 );
				NWGameStart.PutItemRecord item = new NWGameStart.PutItemRecord { ArgHashID = 5, ArgItemType = NWGameStart.ItemType.COLLECTION, ArgItemParam = 1 };
				GameSteps.Connect<NWGameStart>( n => n.Connect( 1, 1, new[] { item } ) );
				Assert.Equal( NetWorkError.ErrorStatus.SUCCESS, GameSteps.Connect<NWGameResult>( n => n.Connect( 1, 100, 1, 1, 1, 0, 0, new uint[] { 5 }, 0, 0, new int[9] ) ).GetErrorStatus() );
				// Ann asks her friends for it, as the collection window does.
				As( ids[0], 0 );
				Assert.Equal( NetWorkError.ErrorStatus.SUCCESS, GameSteps.Connect<NWOnedariClctItem>( n => n.Connect( FB.UserId, FB.AccessToken, 1 ) ).GetErrorStatus() );

				// Bob's friend messages hold the ask; he answers it with the item from the friend list its window opens,
				// Ann ticked as the window leaves her.
				As( ids[1], 1 );
				GameSteps.HomeScreen();
				GameSteps.Tap( "Button_Message" );
				GameSteps.Tap( "ListMessageBox/BtnFriend" );
				Assert.True( EngineLoop.RunUntil( () => HomeTests.Data<MenuDataFriendMessage>().IDList().Count == 1, 300 ) );
				MenuDataFriendMessage.FriendMessage ask = HomeTests.Data<MenuDataFriendMessage>().FindSeq( 0 );
				Assert.Equal( ids[0], ask.FriendUserID );
				Assert.Equal( 1, ask.ClctitemID );
				GameSteps.Tap( "PltMessageBox0/BtnGet" );
				GameSteps.Tap( "WinMessageSend/BtnPresent" );
				GameSteps.Tap( "WinFriendList/BtnPresent" );
				ClosePopup( TextUtility.ID.COLLECTION_PRESENT_SUCCESS );

				As( ids[0], 0 );
				GameSteps.HomeData();
				Assert.Equal( NWMessageList.PresentType.COLLECTION, TakeMessage() );
				// The item's window offers to share it; a share by Twitter is counted in the next home request.
				GameSteps.Tap( "WinMessageGet/BtnTwi" );
				NameValueCollection posted = Posted( GameSteps.Connect<NWUserDataHome>( n => n.Connect() ) );
				Assert.Equal( "1", posted["sel_share_tw"] );
				Assert.Equal( "0", posted["sel_share_fb"] );
				NetWorkHelper.Instance.DelNWClass<NWUserDataHome>();
				GameSteps.HomeData();
				Assert.Equal( 1, HomeTests.Data<MenuDataClctItem>().Num( 1 ) );
				As( ids[1], 1 );
				GameSteps.HomeData();
				Assert.Equal( 0, HomeTests.Data<MenuDataClctItem>().Num( 1 ) );
				// The ask is answered, not only a present sent.
				NetWorkHelper.Instance.DelNWClass<NWFriendMessage>();
				Assert.Empty( GameSteps.Connect<NWFriendMessage>( n => n.Connect( FB.UserId, FB.AccessToken ) ).GetRespons.MessageRecord );
			}
		}

		//------------------------------------
		// J22, J23
		//------------------------------------
		[Fact]
		public void ALifeCoinSentFromTheFriendListReachesTheFriendsMessageBoxAndIsTaken()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				string[] ids = Friends();
				GameSteps.Tables();
				GameSteps.HomeScreen();
				Assert.Equal( NAME[1], HomeTests.Data<MenuDataFriend>().FindData( ids[1] ).Name );

				// The option list's first plate, the ticket present while there is a friend to send to, opens the
				// friend list.
				GameSteps.Tap( "Button_Setting" );
				GameSteps.Tap( "PltOption0" );
				GameSteps.Tap( "WinFriendList/BtnPresent" );
				Assert.True( EngineLoop.RunUntil( () => HomeTests.Data<MenuDataFriend>().IsPresent( ids[1] ), 300 ) );

				As( ids[1], 1 );
				GameSteps.HomeData();
				Assert.Equal( NWMessageList.PresentType.TICKET, TakeMessage() );
				Assert.Equal( 1, HomeTests.Data<MenuDataUser>().ChargeTicket() );
				GameSteps.HomeData();
				Assert.Equal( 1, HomeTests.Data<MenuDataUser>().ChargeTicket() );
			}
		}
	}
}
