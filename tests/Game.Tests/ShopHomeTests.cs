// J24–J27, J29: what the home's shop screens buy and spend, tapped from the home's footer and header on the scene
// table's placeholders.
using UnityEngine;
using Xunit;
using static Game.Tests.HomeTests;

namespace Game.Tests
{
	public class ShopHomeTests
	{
		//------------------------------------
		// J24: item shop
		//------------------------------------
		[Fact]
		public void BuyingAnItemWithGoldSpendsTheGoldAndAddsTheItem()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.FirstVisit();
				BuyFirstItem();

				// The first visit's prizes made 1200 gold; I_01 costs 500.
				Assert.True( EngineLoop.RunUntil( () => Data<MenuDataItem>().Num( 1 ) == 1, 300 ) );
				Assert.Equal( 700, Data<MenuDataUser>().Gold() );
				GameSteps.HomeData();
				Assert.Equal( 700, Data<MenuDataUser>().Gold() );
				Assert.Equal( 1, Data<MenuDataItem>().Num( 1 ) );
			}
		}

		[Fact]
		public void ABuyerShortOfGoldIsToldSoAndNothingIsBought()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.FirstVisit();
				SetGold( 100 );
				GameSteps.HomeData();
				BuyFirstItem();

				AssertPopup( TextUtility.ID.ITEMBUY_GOLD_NONE );
				GameSteps.HomeData();
				Assert.Equal( 100, Data<MenuDataUser>().Gold() );
				Assert.Equal( 0, Data<MenuDataItem>().Num( 1 ) );
			}
		}

		[Fact]
		public void AServerRefusalLeavesTheItemAndGoldAsTheyWere()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.FirstVisit();
				// The server's gold drops after the home data was read: the screen still thinks it is enough.
				SetGold( 100 );
				int gold = Data<MenuDataUser>().Gold();
				BuyFirstItem();

				GameSteps.Tap( GameSteps.Popup( 300 ).m_close );
				WinItemBuy buy = (WinItemBuy)UnityEngine.Object.FindObjectOfType( typeof( WinItemBuy ) );
				Assert.True( EngineLoop.RunUntil( () => buy.ValBuy(), 100 ) );
				Assert.Equal( gold, Data<MenuDataUser>().Gold() );
				Assert.Equal( 0, Data<MenuDataItem>().Num( 1 ) );
			}
		}

		//------------------------------------
		// J25: power-ups
		//------------------------------------
		[Fact]
		public void PoweringUpAnItemSpendsBallsRaisesItsLevelAndPlaysThePowerUpScene()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.FirstVisit();
				GameSteps.Tap( "Button_Shop" );
				GameSteps.Tap( "ListItemTop/PltItemPowerUp" );
				// The list's ball button shows the balls held: three red (SB_02), the table's second.
				GameSteps.Tap( "ListItem/BtnBallCheck" );
				Assert.Equal( "3", GameSteps.Shown( "PltBall1" ).transform.Find( "LblNum" ).GetComponent<UILabel>().text );
				GameSteps.Tap( "WinSeishunBall/close" );
				GameSteps.Tap( "PltItem0" );
				GameSteps.Tap( "WinItemPowerUp/BtnPowerUp" );

				// ItemLevelUp: level 2 of I_01 costs one red and one blue ball.
				Assert.True( EngineLoop.RunUntil( () => Data<MenuDataItem>().FindData( 1 ).Lv == 2, 300 ) );
				Assert.Equal( 2, Data<MenuDataSeishunBall>().Num( 2 ) );
				Assert.Equal( 2, Data<MenuDataSeishunBall>().Num( 3 ) );
				Assert.True( EngineLoop.RunUntil( () => Application.loadedLevelName == "ItemPowerUp", 300 ) );
				Assert.True( GHData.Doc.IsItemPowerUp() );
				// The home data fetched for the return to GameHome already holds the new level.
				NWUserDataHome home = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWUserDataHome>();
				Assert.Equal( NetWorkBase.NETWORK_STATE.DONE, home.m_NetWorkState );
				Assert.Equal( "2", home.GetRespons.item_record.Find( r => r.item_id == "1" ).item_level );

				// The scene shows the item on its two hooks; a touch goes home.
				Transform scene = GameSteps.Shown( "01_ItemPowerUp 1" ).transform;
				EngineLoop.Frame();
				Assert.Equal( "Item(Clone)", scene.Find( "itemGP/item/item1" ).GetChild( 0 ).name );
				Assert.Equal( 1, GameObject.Find( "01_ItemPowerUp_Eff2" ).transform.Find( "01_ItemPowerUp_Telop/01_ItemPowerUp_Telop/Item" ).childCount );
				GameSteps.Touch();
				Assert.True( EngineLoop.RunUntil( () => Application.loadedLevelName == "GameHome", 300 ) );
			}
		}

		[Fact]
		public void RaisingTheExpressLevelSpendsJewels()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.FirstVisit();
				SetJewels( 50 );
				GameSteps.HomeData();
				GameSteps.Tap( "Button_Shop" );
				GameSteps.Tap( "ListItemTop/PltExpPowerUp" );
				GameSteps.Tap( "WinExpPowerUp/BtnPowerUp" );

				// SEXP: level 2 needs 20 jewels.
				Assert.True( EngineLoop.RunUntil( () => Data<MenuDataUser>().SSEXLv() == 2, 300 ) );
				Assert.True( EngineLoop.RunUntil( () => Application.loadedLevelName == "ItemPowerUp", 300 ) );
				Assert.True( GHData.Doc.IsSSEXLevelUp() );
				NWUserDataHome home = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWUserDataHome>();
				Assert.Equal( "2", home.GetRespons.ssex_level );
				Assert.Equal( "30", home.GetRespons.seishun_coin );
			}
		}

		//------------------------------------
		// J26: gold conversion
		//------------------------------------
		[Fact]
		public void ConvertingJewelsGivesTheirGold()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.FirstVisit();
				// The plate of the 10-jewel row (Exchange: 10 jewels, 1000 gold).
				GameSteps.Tap( "Button_GoldConvert" );
				GameSteps.Tap( "PltGoldConvert0" );
				GameSteps.Tap( "WinGoldConvert/BtnGoldConvert" );

				Assert.True( EngineLoop.RunUntil( () => Data<MenuDataUser>().Gold() == 2200, 300 ) );
				Assert.Equal( 0, Data<MenuDataUser>().SeishunCoin() );
				GameSteps.HomeData();
				Assert.Equal( 2200, Data<MenuDataUser>().Gold() );
				Assert.Equal( 0, Data<MenuDataUser>().SeishunCoin() );
			}
		}

		//------------------------------------
		// J27: ticket recovery
		//------------------------------------
		[Fact]
		public void RecoveringTicketsWithGoldFillsThem()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.FirstVisit();
				SpendTicket();
				TapTicket( "BtnYesGoldTime" );

				Assert.True( EngineLoop.RunUntil( () => Data<MenuDataUser>().Ticket_Now() == 5, 300 ) );
				int gold = Data<MenuDataUser>().Gold();
				Assert.True( gold < 1200 );
				GameSteps.HomeData();
				Assert.Equal( 5, Data<MenuDataUser>().Ticket_Now() );
				Assert.Equal( gold, Data<MenuDataUser>().Gold() );
			}
		}

		[Fact]
		public void RecoveringTicketsWithJewelsAddsFivePastTheMaximum()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.FirstVisit();
				SpendTicket();
				TapTicket( "BtnYesJewel" );

				Assert.True( EngineLoop.RunUntil( () => Data<MenuDataUser>().Ticket_Now() == 9, 300 ) );
				Assert.Equal( 5, Data<MenuDataUser>().SeishunCoin() );
				GameSteps.HomeData();
				Assert.Equal( 9, Data<MenuDataUser>().Ticket_Now() );
				Assert.Equal( 5, Data<MenuDataUser>().SeishunCoin() );
			}
		}

		[Fact]
		public void RecoveringWithALifeCoinYouDoNotHaveIsRefused()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.FirstVisit();
				SpendTicket();
				TapTicket( "BtnYesTicket" );

				GameSteps.Popup( 300 );
				Assert.Equal( 4, Data<MenuDataUser>().Ticket_Now() );
				GameSteps.HomeData();
				Assert.Equal( 4, Data<MenuDataUser>().Ticket_Now() );
			}
		}

		[Fact]
		public void FullTicketsAreNotRecovered()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.FirstVisit();
				TapTicket( "BtnYesGoldTime" );

				AssertPopup( TextUtility.ID.TICKET_RECOVER_MAX );
				GameSteps.HomeData();
				Assert.Equal( 1200, Data<MenuDataUser>().Gold() );
			}
		}

		//------------------------------------
		// J29: avatars
		//------------------------------------
		[Fact]
		public void BuyingAnAvatarSetSpendsJewelsAndOwnsItsParts()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.FirstVisit();
				SetJewels( 100 );
				GameSteps.HomeData();
				// The first set on sale, AVT_S_002, costs 30 jewels and holds parts 4, 5 and 6.
				BuyFirstAvatarSet();
				Assert.True( EngineLoop.RunUntil( () => Data<MenuDataAvatar>().IsPurchased( 4 ), 300 ) );
				Assert.Equal( 70, Data<MenuDataUser>().SeishunCoin() );

				GameSteps.HomeData();
				Assert.Equal( 70, Data<MenuDataUser>().SeishunCoin() );
				Assert.True( Data<MenuDataAvatar>().IsSetPurchased( 4, 5, 6 ) );
			}
		}

		[Fact]
		public void AnAvatarBuyerShortOfJewelsIsOfferedTheJewelShop()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.FirstVisit();
				BuyFirstAvatarSet();

				AssertPopup( TextUtility.ID.AVATARBUY_JEWEL_NONE );
				GameSteps.Tap( SysPopManager.Instance.m_SysPop.m_yes );
				// The jewel shop opens at its age check, after the sale's window.
				GameSteps.Tap( "WinSale/close" );
				Assert.True( EngineLoop.RunUntil( () => SingletonMonoBehaviour<MenuManager>.Instance.IsMenuClassActive<WinAgeCheck>(), 100 ) );
				GameSteps.HomeData();
				Assert.Equal( 10, Data<MenuDataUser>().SeishunCoin() );
				Assert.False( Data<MenuDataAvatar>().IsPurchased( 4 ) );
			}
		}

		[Fact]
		public void DressingUpSendsTheNewPartsAndCountsForTheDailyChallenge()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.FirstVisit();
				SetJewels( 100 );
				Assert.Equal( NetWorkError.ErrorStatus.SUCCESS, GameSteps.Connect<NWAvatarBuy>( n => n.Connect( 2 ) ).GetErrorStatus() );
				GameSteps.HomeData();
				GameSteps.Tap( "Button_Avatar" );
				GameSteps.Tap( "ListAvatar/BtnDressUp" );
				ListAvatarDressUp dress = null;
				Assert.True( EngineLoop.RunUntil( () => ( dress = (ListAvatarDressUp)UnityEngine.Object.FindObjectOfType( typeof( ListAvatarDressUp ) ) ) != null && dress.IsEnable(), 100 ) );

				// Set AVT_S_002 is chosen as its plate chooses it, then the list is closed.
				GHData.Doc.AvatarSetIDSet( "AVT_S_002" );
				dress.ChangeAvatar();
				GameSteps.Tap( "ListAvatarDressUp/close" );
				Assert.True( EngineLoop.RunUntil( () => Data<MenuDataUser>().AvatarHead() == 4, 300 ) );
				Assert.Equal( 1, DailyChallengeSave.Instance.GetData.Avatar_Change );

				GameSteps.HomeData();
				Assert.Equal( 4, Data<MenuDataUser>().AvatarHead() );
				Assert.Equal( 5, Data<MenuDataUser>().AvatarTop() );
				Assert.Equal( 6, Data<MenuDataUser>().AvatarBottom() );
			}
		}

		//------------------------------------
		// steps
		//------------------------------------
		/// <summary>
		/// The shop's item list, its first plate (I_01) and the buy window's gold button.
		/// </summary>
		private static void BuyFirstItem()
		{
			GameSteps.Tap( "Button_Shop" );
			GameSteps.Tap( "ListItemTop/PltItemBuy" );
			GameSteps.Tap( "PltItem0" );
			GameSteps.Tap( "PgHome/Grid/BtnGold" );
		}

		/// <summary>
		/// The header's ticket button, then the ticket window's button.
		/// </summary>
		internal static void TapTicket( string _button )
		{
			GameSteps.Tap( "Button_TicketAdd" );
			GameSteps.Tap( "WinTicket/" + _button );
		}
		/// <summary>
		/// The server's gold, as the debug parameter screen sets it.
		/// </summary>
		private static void SetGold( int _gold )
		{
			Assert.Equal( NetWorkError.ErrorStatus.SUCCESS, GameSteps.Connect<NWDebugGold>( n => n.Connect( _gold ) ).GetErrorStatus() );
		}

		/// <summary>
		/// The server's free jewels, as the debug parameter screen sets them.
		/// </summary>
		private static void SetJewels( int _jewels )
		{
			Assert.Equal( NetWorkError.ErrorStatus.SUCCESS, GameSteps.Connect<NWDebugCoin>( n => n.Connect( _jewels ) ).GetErrorStatus() );
		}

		/// <summary>
		/// The footer's avatar button, the avatar list's buy button, the first set's plate and the buy window's button.
		/// </summary>
		private static void BuyFirstAvatarSet()
		{
			GameSteps.Tap( "Button_Avatar" );
			GameSteps.Tap( "ListAvatar/BtnBuy" );
			GameSteps.Tap( "PltAvatarBuy0" );
			GameSteps.Tap( "WinAvatarBuy/BtnBuy" );
		}

		/// <summary>
		/// One ticket used by starting the first stage (game_start), then the home data again.
		/// </summary>
		internal static void SpendTicket()
		{
			NWGameStart nw = GameSteps.Connect<NWGameStart>( n => n.Connect( 1, 1, new NWGameStart.PutItemRecord[ 0 ] ) );
			Assert.Equal( NetWorkError.ErrorStatus.SUCCESS, nw.GetErrorStatus() );
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWGameStart>();
			GameSteps.HomeData();
			Assert.Equal( 4, Data<MenuDataUser>().Ticket_Now() );
		}
	}
}
