// J24–J27, J29: what the home's shop screens buy and spend, through the scripts their buttons call.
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
				Home();
				GHData.Doc.ItemSet( "I_01" );
				Screen<WinItemBuy>().OnTapBuy_Gold();

				Assert.True( EngineLoop.RunUntil( () => Data<MenuDataItem>().Num( 1 ) == 1, 300 ) );
				Assert.Equal( 500, Data<MenuDataUser>().Gold() );
				GameSteps.HomeData();
				Assert.Equal( 500, Data<MenuDataUser>().Gold() );
				Assert.Equal( 1, Data<MenuDataItem>().Num( 1 ) );
			}
		}

		[Fact]
		public void ABuyerShortOfGoldIsToldSoAndNothingIsBought()
		{
			using( TestEnv env = new TestEnv() ) {
				Home();
				SetGold( 100 );
				GameSteps.HomeData();
				GHData.Doc.ItemSet( "I_01" );
				Screen<WinItemBuy>().OnTapBuy_Gold();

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
				Home();
				// The server's gold drops after the home data was read: the screen still thinks it is enough.
				SetGold( 100 );
				GHData.Doc.ItemSet( "I_01" );
				WinItemBuy buy = Screen<WinItemBuy>();
				buy.OnTapBuy_Gold();

				GameSteps.Popup( 300 ).OnTapClose();
				Assert.True( EngineLoop.RunUntil( () => buy.ValBuy(), 100 ) );
				Assert.Equal( 1000, Data<MenuDataUser>().Gold() );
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
				Home();
				GHData.Doc.ItemSet( "I_01" );
				Screen<WinItemPowerUp>().OnTapPowerUp();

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
				Home();
				SetJewels( 50 );
				GameSteps.HomeData();
				Screen<WinExpPowerUp>().OnTapPowerUp();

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
				Home();
				// The plate of the 10-jewel row was chosen (Exchange: 10 jewels, 1000 gold).
				GHData.Doc.GoldConvertUseJewelSet( 10 );
				Screen<WinGoldConvert>().OnTapGoldConvert();

				Assert.True( EngineLoop.RunUntil( () => Data<MenuDataUser>().Gold() == 2000, 300 ) );
				Assert.Equal( 0, Data<MenuDataUser>().SeishunCoin() );
				GameSteps.HomeData();
				Assert.Equal( 2000, Data<MenuDataUser>().Gold() );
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
				Home();
				SpendTicket();
				Screen<WinTicket>().OnTapYesGoldTime();

				Assert.True( EngineLoop.RunUntil( () => Data<MenuDataUser>().Ticket_Now() == 5, 300 ) );
				int gold = Data<MenuDataUser>().Gold();
				Assert.True( gold < 1000 );
				GameSteps.HomeData();
				Assert.Equal( 5, Data<MenuDataUser>().Ticket_Now() );
				Assert.Equal( gold, Data<MenuDataUser>().Gold() );
			}
		}

		[Fact]
		public void RecoveringTicketsWithJewelsAddsFivePastTheMaximum()
		{
			using( TestEnv env = new TestEnv() ) {
				Home();
				SpendTicket();
				Screen<WinTicket>().OnTapYesJewel();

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
				Home();
				SpendTicket();
				Screen<WinTicket>().OnTapYesTicket();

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
				Home();
				Screen<WinTicket>().OnTapYesGoldTime();

				AssertPopup( TextUtility.ID.TICKET_RECOVER_MAX );
				GameSteps.HomeData();
				Assert.Equal( 1000, Data<MenuDataUser>().Gold() );
			}
		}

		//------------------------------------
		// J29: avatars
		//------------------------------------
		[Fact]
		public void BuyingAnAvatarSetSpendsJewelsAndOwnsItsParts()
		{
			using( TestEnv env = new TestEnv() ) {
				Home();
				SetJewels( 100 );
				GameSteps.HomeData();
				Global().OnTapAvatarBuy();
				Assert.True( EngineLoop.RunUntil( () => Data<MenuDataAvatar>().GetProductAll().Count > 0, 300 ) );

				// AvatarSet: AVT_S_002 costs 30 jewels and holds parts 4, 5 and 6.
				GHData.Doc.AvatarSetIDSet( "AVT_S_002" );
				WinAvatarBuy buy = Screen<WinAvatarBuy>( w => {
					w.SetPlatePurchased = delegate {};
					w.ResetAvatar = delegate {};
				} );
				buy.OnTapBuy();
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
				Home();
				// The avatar shop list and the buy window it opens, from the header/footer menu.
				Global( g => {
					g.m_PnlList = g.m_PnlWindow = new GameObject( "PnlWindow" );
					g.m_ListAvatarBuy = AvatarShop();
					g.m_WinAgeCheck = GameSteps.Prefab( "WinAgeCheck" );
				} ).OnTapAvatarBuy();
				Assert.True( EngineLoop.RunUntil( () => SingletonMonoBehaviour<MenuManager>.Instance.IsMenuClassActive<ListAvatarBuy>(), 300 ) );
				EngineLoop.Frame();
				// The plate of set AVT_S_002 opens the buy window.
				GHData.Doc.AvatarSetIDSet( "AVT_S_002" );
				( (ListAvatarBuy)UnityEngine.Object.FindObjectOfType( typeof( ListAvatarBuy ) ) ).OpenWinAvatarBuy();
				EngineLoop.Frame();
				( (WinAvatarBuy)UnityEngine.Object.FindObjectOfType( typeof( WinAvatarBuy ) ) ).OnTapBuy();

				AssertPopup( TextUtility.ID.AVATARBUY_JEWEL_NONE );
				GameSteps.Tap( SysPopManager.Instance.m_SysPop.m_yes );
				// The jewel shop opens at its age check.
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
				Home();
				SetJewels( 100 );
				Assert.Equal( NetWorkError.ErrorStatus.SUCCESS, GameSteps.Connect<NWAvatarBuy>( n => n.Connect( 2 ) ).GetErrorStatus() );
				GameSteps.HomeData();
				ListAvatarDressUp dress = Screen<ListAvatarDressUp>( w => {
					w.Scroll = Player.SceneTable.Child( w.gameObject, "Scroll" ).AddComponent<UIScrollView>();
					w.Grid = Player.SceneTable.Child( w.gameObject, "Grid" ).AddComponent<UIGrid>();
				} );

				// The plate of set AVT_S_002 is tapped, then the list is closed.
				GHData.Doc.AvatarSetIDSet( "AVT_S_002" );
				dress.ChangeAvatar();
				dress.OnTapClose();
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
		/// The avatar shop list's prefab: its slide, scroll view and grid, its plate, its two buttons, the buy window's prefab.
		/// </summary>
		private static GameObject AvatarShop()
		{
			GameObject go = GameSteps.Prefab( "ListAvatarBuy" );
			go.AddComponent<TweenPosition>();
			ListAvatarBuy list = go.AddComponent<ListAvatarBuy>();
			GameObject scroll = Player.SceneTable.Child( go, "Scroll" );
			scroll.AddComponent<UIPanel>();
			list.Scroll = scroll.AddComponent<UIScrollView>();
			list.Grid = Player.SceneTable.Child( scroll, "Grid" ).AddComponent<UIGrid>();
			list.PlatePrefab = GameSteps.Prefab( "PltAvatarBuy", "LblSoldOut", "LblDate", "LblName", "LblPrice" );
			Player.SceneTable.Button( list.PlatePrefab );
			Player.SceneTable.Child( list.PlatePrefab, "SprEx" ).AddComponent<UISprite>();
			Player.SceneTable.Child( list.PlatePrefab, "sprJewel" ).AddComponent<UISprite>();
			Player.SceneTable.Button( Player.SceneTable.Child( go, "BtnAd" ) );
			Player.SceneTable.Button( Player.SceneTable.Child( go, "BtnDressUp" ) );
			list.MichiruParent = Player.SceneTable.Child( go, "Michiru" );
			list.m_WinAvatarBuy = GameSteps.Prefab( "WinAvatarBuy" );
			return go;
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
