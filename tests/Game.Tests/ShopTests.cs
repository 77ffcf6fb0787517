// J28: the jewel purchase through the shop manager on the billing stand-in, its receipt store and recovery, and
// the purchase stop; BoxingPacker reading a server reply.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ShopTests
	{
		private const string SKU = "jewel_010";

		/// <summary>
		/// The home's user data (a new user), the shop manager through its start (products, recovery, coin refresh),
		/// then the user's first home visit, answered.
		/// </summary>
		internal static void ShopReady()
		{
			GameSteps.HomeUser();
			Assert.True( EngineLoop.RunUntil( () => Shop.IsShopEnable(), 1000 ) );
			GameSteps.HomeScreen();
		}

		internal static mngShopEvent Shop
		{
			get { return SingletonMonoBehaviour<mngShopEvent>.Instance; }
		}

		private static MenuDataUser User
		{
			get { return SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>(); }
		}

		private static int ServerCharged()
		{
			NWSeishunCoinNum nw = GameSteps.Connect<NWSeishunCoinNum>( n => n.Connect() );
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWSeishunCoinNum>();
			return int.Parse( nw.GetRespons.SeishunCoinCharge );
		}

		internal static SysPop Pop
		{
			get { return SingletonMonoBehaviour<SysPopManager>.Instance.m_SysPop; }
		}

		/// <summary>
		/// The player's taps in the jewel shop: the header's jewel button, the sale window that the server's sale opens
		/// before the age check (once), then TapAgeAndBuy.
		/// </summary>
		internal static void TapBuy()
		{
			GameSteps.Tap( "Button_JuelAdd" );
			Assert.True( EngineLoop.RunUntil( () => SingletonMonoBehaviour<MenuManager>.Instance.IsMenuClassActive<WinSale>(), 100 ) );
			Assert.False( SingletonMonoBehaviour<MenuManager>.Instance.IsMenuClass<WinAgeCheck>() );
			GameSteps.Tap( "WinSale/close" );
			TapAgeAndBuy();
		}

		/// <summary>
		/// The age check's oldest age, the jewel shop's first plate (jewel_010), then its buy button.
		/// </summary>
		internal static void TapAgeAndBuy()
		{
			GameSteps.Tap( "WinAgeCheck/Btn_20" );
			GameSteps.Tap( "PltSeishunCoin0/BtnBuySelect" );
			Assert.Equal( SKU, GHData.Doc.SCoinBuySelect() );
			GameSteps.Tap( "WinSeishunCoin/BtnBuy" );
		}

		/// <summary>
		/// The paid purchase's receipt once the store sold it and IABVault stored it; the server is told it was issued.
		/// </summary>
		internal static IABVault.RecoveryQueue.Detail SoldReceipt( TestEnv _env )
		{
			Assert.True( EngineLoop.RunUntil( () => IABVault.GetRecoveryQueue().Count > 0, 100 ) );
			IABVault.RecoveryQueue.Detail detail = IABVault.GetRecoveryQueue().Dequeue();
			_env.Server.IssueReceipt( detail.m_purchase.OriginalJson );
			return detail;
		}

		[Fact]
		public void BuyingJewelsOnTheStandInStoreEndsCancelledWithNothingPaid()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				ShopReady();
				int coins = User.SeishunCoin();

				TapBuy();
				Assert.Equal( TextUtility.GetText( TextUtility.ID.PURCHASE_CANCELED ), GameSteps.Popup( 300 ).m_mes.text );
				// A cancel sends the shop back through recovery and the coin refresh before it sells again.
				Assert.False( Shop.IsShopEnable() );
				GameSteps.Tap( Pop.m_close );
				Assert.True( EngineLoop.RunUntil( () => !GHData.Doc.IsJewelBuy() && Shop.IsShopEnable(), 600 ) );

				Assert.Equal( coins, User.SeishunCoin() );
				Assert.Equal( 0, ServerCharged() );
				Assert.Equal( 0, IABVault.GetRecoveryQueue().Count );
			}
		}

		[Fact]
		public void TheJewelShopsLegalButtonsLoadTheirPagesIntoTheWebView()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				ShopReady();
				GameSteps.Tap( "Button_JuelAdd" );
				GameSteps.Tap( "WinSale/close" );
				GameSteps.Tap( "WinAgeCheck/Btn_20" );

				Assert.Contains( "WebViewObject LoadURL " + NetWorkURL.GetURLNoticeAgreement() + "settlement.html",
					OptionTests.LegalPage( () => GameSteps.Tap( "WinSeishunCoin/BtnShikin" ) ) );
				// The shop opens again after the page; its other button.
				Assert.Contains( "WebViewObject LoadURL " + NetWorkURL.GetURLNoticeAgreement() + "aosct.html",
					OptionTests.LegalPage( () => GameSteps.Tap( "WinSeishunCoin/BtnTokusho" ) ) );
			}
		}

		[Fact]
		public void ForAReturningUserTheShopStartedAtBootIsReadyOnTheTitle()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				GameSteps.NewUser();
				EngineLoop.Reset();

				Player.SceneTable.Start( "Boot" );
				Assert.True( EngineLoop.RunUntil( () => Application.loadedLevelName == "GameTitle", 60 ) );
				Assert.True( EngineLoop.RunUntil( () => Shop.IsShopEnable(), 300 ) );
				Assert.Equal( 10, User.SeishunCoin() );
			}
		}

		[Fact]
		public void APaidPurchaseWithAnIssuedReceiptAddsChargedJewelsAndClearsTheReceipt()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				ShopReady();
				int coins = User.SeishunCoin();

				OnePF.OpenIAB.TestQueuePaidPurchase( SKU );
				TapBuy();
				Assert.False( SoldReceipt( env ).m_consumed );
				Assert.True( EngineLoop.RunUntil( () => SingletonMonoBehaviour<SysPopManager>.Instance.IsShow() && Pop.m_mes.text == TextUtility.GetText( TextUtility.ID.PURCHASE_SUCCESS ), 300 ) );
				GameSteps.Tap( Pop.m_close );
				Assert.True( EngineLoop.RunUntil( () => !GHData.Doc.IsJewelBuy(), 300 ) );

				Assert.Equal( coins + 10, User.SeishunCoin() );
				Assert.Equal( 120, User.PurchasedMonthly() );
				Assert.Equal( 10, ServerCharged() );
				Assert.Equal( 0, IABVault.GetRecoveryQueue().Count );
			}
		}

		[Fact]
		public void AReceiptStoredByAnEarlierRunIsAppliedByTheRecoveryAtStart()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				ShopReady();
				OnePF.OpenIAB.TestQueuePaidPurchase( SKU );
				Shop.Purchase( SKU );
				SoldReceipt( env );
				// The store consumed it; the run ends before the server applied it.
				Assert.True( EngineLoop.RunUntil( () => IABVault.GetRecoveryQueue().Dequeue().m_consumed, 100 ) );
				EngineLoop.Reset();

				GameSteps.Managers();
				Player.SceneTable.Place( "GameTitle" );
				Assert.Equal( 1, IABVault.GetRecoveryQueue().Count );
				Assert.True( EngineLoop.RunUntil( () => Shop.IsShopEnable(), 1000 ) );

				Assert.Equal( 0, IABVault.GetRecoveryQueue().Count );
				Assert.Equal( 10, ServerCharged() );
				Assert.Equal( 20, User.SeishunCoin() );
			}
		}

		[Fact]
		public void WhileTheServerStopsPurchasesTheJewelButtonOnlyTellsSo()
		{
			using( TestEnv env = new TestEnv() ) {
				GameSteps.Managers();
				ShopReady();
				AppData.Doc.SetPurchaseStop( true );
				GameSteps.Tap( "Button_JuelAdd" );
				Assert.Equal( TextUtility.GetText( TextUtility.ID.IAB_STOP ), GameSteps.Popup( 100 ).m_mes.text );
				EngineLoop.Run( 10 );
				Assert.False( SingletonMonoBehaviour<MenuManager>.Instance.IsMenuClass<WinAgeCheck>() );
			}
		}

		[Fact]
		public void BoxingPackerUnpacksTheServersReplyMapAndRefusesOneCutShort()
		{
			using( TestEnv env = new TestEnv() ) {
				WWW www = new WWW( NetWorkURL.GetURLBase() + "get_product_list.php" );
				Dictionary<object, object> reply = new MsgPack.BoxingPacker().Unpack( www.bytes ) as Dictionary<object, object>;
				Assert.Equal( 0, Convert.ToInt32( reply[ "Status" ] ) );
				IList products = (IList)reply[ "Product_info" ];
				Assert.Equal( 3, products.Count );
				IDictionary first = (IDictionary)products[ 0 ];
				Assert.Equal( SKU, first[ "product_id" ] );
				Assert.Equal( 10, Convert.ToInt32( first[ "quantity" ] ) );
				Assert.Equal( "0", reply[ "Purchased_monthly" ] );
				Assert.Throws<FormatException>( () => new MsgPack.BoxingPacker().Unpack( www.bytes, 0, www.bytes.Length - 1 ) );
				// Packed again, the reply reads back the same, its strings included.
				Dictionary<object, object> again = new MsgPack.BoxingPacker().Unpack( new MsgPack.BoxingPacker().Pack( reply ) ) as Dictionary<object, object>;
				Assert.Equal( SKU, ( (IDictionary)( (IList)again[ "Product_info" ] )[ 0 ] )[ "product_id" ] );
				Assert.Equal( "0", again[ "Purchased_monthly" ] );
			}
		}

		[Fact]
		public void OnTheAuBuildAReceiptTheTestSetAddsTheJewelsAndIsConsumedAndTheNextPurchaseIsCancelled()
		{
			using( TestEnv env = new TestEnv() ) {
				Environment.SetEnvironmentVariable( "PACKAGE_BUNDLE_ID", TitleTests.AuBundleId() );
				try {
					GameSteps.Managers();
				ShopReady();
					Assert.True( AppData.Doc.IsAuMarket() );
					int coins = User.SeishunCoin();

					string receipt = "<receipt><item><item_id>" + SKU + "</item_id><pay_info_no>7</pay_info_no></item></receipt>";
					AuSmartPass.TestSetReceipt( receipt, "signature" );
					env.Server.IssueReceipt( receipt );
					TapBuy();
					Assert.True( EngineLoop.RunUntil( () => SingletonMonoBehaviour<SysPopManager>.Instance.IsShow() && Pop.m_mes.text == TextUtility.GetText( TextUtility.ID.PURCHASE_SUCCESS ), 300 ) );
					GameSteps.Tap( Pop.m_close );
					Assert.True( EngineLoop.RunUntil( () => !GHData.Doc.IsJewelBuy(), 300 ) );
					Assert.Equal( coins + 10, User.SeishunCoin() );
					Assert.Equal( 10, ServerCharged() );
					// The server names the receipt's pay number as processed; the store invalidated it, so nothing is left to recover.
					Assert.Equal( new List<string> { "7" }, SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWPurchaseAuSmartPass>().GetRespons.PayInfoNo );
					Assert.Equal( 0, AuVault.GetRecoveryQueue().Count );

					// The receipt paid one purchase only.
					Shop.Purchase( SKU );
					Assert.True( EngineLoop.RunUntil( () => Shop.IsPurchaseSync(), 100 ) );
					Assert.Equal( mngShopEvent.PURCHASE_RESULT.ErrAuml, Shop.GetPurchaseResult() );
					Assert.Equal( 10, ServerCharged() );
				} finally {
					Environment.SetEnvironmentVariable( "PACKAGE_BUNDLE_ID", null );
				}
			}
		}
	}
}
