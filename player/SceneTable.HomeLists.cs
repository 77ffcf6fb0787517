// The start's scene table: the lists and windows the home's footer and header open (shop, gold conversion, messages,
// challenges, avatars, options, tickets, the jewel shop's age check), some of which the stage opens too.
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// シーン配置テーブル: GameHome のメニュー一覧とウインドウ
	/// </summary>
	public static partial class SceneTable
	{
		/// <summary>
		/// Gives MenuGlobal the list and window prefabs its footer and header buttons open.
		/// </summary>
		private static void MenuLists( MenuGlobal menu )
		{
			menu.m_ListItemTop = ItemTop();
			menu.m_ListItem = Items();
			WinExpPowerUp express = HomeWindow<WinExpPowerUp>( "WinExpPowerUp", new string[] { "LblNeedInfo", "LblTitle" }, "BtnPowerUp", "close" );
			express.PlatePrefab_Item = PowerUpPlate();
			menu.m_WinExpPowerUp = express.gameObject;
			menu.m_ListGoldConvert = GoldConvert();
			menu.m_ListCollection = Collection();
			menu.m_ListEvent = EventList();
			menu.m_ListMessageBox = MessageBox();
			menu.m_ListChallenge = Challenges();
			menu.m_ListAvatar = Avatars();
			menu.m_ListAvatarBuy = AvatarShop();
			menu.m_ListAvatarDressUp = DressUp();
			menu.m_ListOption = Options();
			menu.m_WinTicket = Ticket();
			menu.m_WinSale = SaleWindow( HomePrefab( "WinSale" ) );
			menu.m_WebViewEventList = WebViewWindow( HomePrefab( "WebViewEventList" ) );
			WinOnePoint onePoint = HomeWindow<WinOnePoint>( "WinOnePoint", new string[] { "LblInfo" },
				"BtnAvatarBuy", "BtnItemBuy", "BtnItemPowerUp", "BtnLobiRec", "BtnSSEXLvup", "close" );
			Pages( onePoint, "PgTutorial01", "PgTutorial02", "PgItemBuy", "PgItemPowerUp", "PgAvatarBuy", "PgLobiRec", "PgSSEXLevelUp" );
			menu.m_WinOnePoint = onePoint.gameObject;
			menu.m_WinTutorialMessage = HomeWindow<WinTutorialMessage>( "WinTutorialMessage", new string[] { "LblInfo" }, "close" ).gameObject;
			menu.m_GameArrow = HomePrefab( "GameArrow" );
			Sprites( menu.m_GameArrow, "arrow" );
			menu.m_WinAgeCheck = AgeCheck();
		}

		/// <summary>
		/// A list of the home's: a window prefab that slides in (its tween), with its script, labels and buttons.
		/// </summary>
		private static T HomeList<T>( string name, string[] labels, params string[] buttons ) where T : Component
		{
			T list = HomeWindow<T>( name, labels, buttons );
			list.gameObject.AddComponent<TweenPosition>();
			return list;
		}

		/// <summary>
		/// A list's plate prefab: a button with its script and labels.
		/// </summary>
		private static T Plate<T>( string name, params string[] labels ) where T : Component
		{
			GameObject plate = Button( HomePrefab( name ) );
			Labels( plate, labels );
			return plate.AddComponent<T>();
		}

		/// <summary>
		/// The shop's top: its scroll view and the plates to the item shop, power-ups, collection, gold conversion,
		/// jewels and express level.
		/// </summary>
		private static GameObject ItemTop()
		{
			ListItemTop list = HomeList<ListItemTop>( "ListItemTop", new string[ 0 ],
				"PltItemBuy", "PltItemPowerUp", "PltGoldConvert", "PltJewelBuy", "PltExpPowerUp" );
			list.Scroll = Scroll( list.gameObject, out list.Grid );
			Child( Child( Button( Child( list.gameObject, "PltCollectionCheck" ) ), "BtnCollectionCheck" ), "SprEx" );
			return list.gameObject;
		}

		/// <summary>
		/// The item list: its title, ball and ad buttons, scroll view and item plate (the list adds the plate's
		/// script), and the buy and power-up windows its plates open.
		/// </summary>
		private static GameObject Items()
		{
			ListItem list = HomeList<ListItem>( "ListItem", new string[ 0 ], "BtnBallCheck", "BtnAd" );
			GameObject title = Child( Child( list.gameObject, "title" ), "Label" );
			title.AddComponent<UILabel>();
			Labels( title, "Label_Shadow" );
			list.Scroll = Scroll( list.gameObject, out list.Grid );
			list.PlatePrefab = ItemPlate( "PltItem" );
			WinItemBuy buy = HomeWindow<WinItemBuy>( "WinItemBuy", new string[] { "LblGoldNum", "LblJewelNum", "LblTitle" }, "BtnJewelAdd", "close" );
			GameObject[] pages = Pages( buy, "PgHome", "PgGame" );
			buy.Grid = new List<UIGrid>();
			foreach( GameObject page in pages ) {
				UIGrid grid = Child( page, "Grid" ).AddComponent<UIGrid>();
				Buttons( grid.gameObject, "BtnGold", "BtnJewel" );
				buy.Grid.Add( grid );
			}
			buy.platebaseHome = ItemPlate( "PltItemHome" );
			list.m_WinItemBuy = buy.gameObject;
			WinItemPowerUp powerUp = HomeWindow<WinItemPowerUp>( "WinItemPowerUp", new string[] { "LblTitle" }, "BtnPowerUp", "BtnMore", "close" );
			Pages( powerUp, "PgPowerUp" );
			powerUp.Grid = Child( powerUp.gameObject, "Grid" ).AddComponent<UIGrid>();
			powerUp.PlatePrefab_Item = PowerUpPlate();
			powerUp.PlatePrefab_Ball = HomePrefab( "PltNeedBall" );
			Labels( powerUp.PlatePrefab_Ball, "LblNum" );
			Sprites( powerUp.PlatePrefab_Ball, "SprBall" );
			list.m_WinItemPowerUp = powerUp.gameObject;
			list.m_WinSeishunBall = SeishunBall();
			return list.gameObject;
		}

		/// <summary>
		/// The ball window of the item list: its grid and a ball's plate with its sprite, name and count.
		/// </summary>
		private static GameObject SeishunBall()
		{
			WinSeishunBall win = HomeWindow<WinSeishunBall>( "WinSeishunBall", new string[ 0 ], "close" );
			win.Grid = Child( win.gameObject, "Grid" ).AddComponent<UIGrid>();
			win.PlateBase = HomePrefab( "PltBall" );
			win.PlateBase.AddComponent<UISprite>();
			Labels( win.PlateBase, "LblName", "LblNum" );
			return win.gameObject;
		}

		/// <summary>
		/// A power-up window's plate of what the level gives (its script is added to the copy): its icon and text.
		/// </summary>
		private static GameObject PowerUpPlate()
		{
			GameObject plate = HomePrefab( "PltItem_W" );
			Labels( plate, "LblInfo" );
			Sprites( plate, "SprIcon" );
			return plate;
		}

		/// <summary>
		/// An item's plate (its script is added to the copy): a button with the item's icon and count, its labels.
		/// </summary>
		private static GameObject ItemPlate( string name )
		{
			GameObject plate = Button( HomePrefab( name ) );
			Labels( plate, "LblInfo", "LblLv", "LblName" );
			GameObject item = Child( plate, "BtnItem" );
			GameObject icon = Child( item, "SprIcon" );
			icon.AddComponent<UISprite>();
			Labels( icon, "LblNum" );
			Child( item, "SprNotUse" );
			Child( plate, "BtnDummy" );
			return plate;
		}

		/// <summary>
		/// The collection list: its scroll view and series plate, the series window with its item button (the window
		/// adds its script) and reward, and the friend list it asks items of.
		/// </summary>
		private static GameObject Collection()
		{
			ListCollection list = HomeList<ListCollection>( "ListCollection", new string[ 0 ] );
			list.Scroll = Scroll( list.gameObject, out list.Grid );
			PltCollection plate = Plate<PltCollection>( "PltCollection", "LblTitle" );
			Sprites( plate.gameObject, "SprComplete", "SprEx", "SprReward", "SprShadow" );
			plate.m_AtlasList = Atlases();
			list.PlatePrefab = plate.gameObject;
			WinCollection win = HomeWindow<WinCollection>( "WinCollection",
				new string[] { "LblAtPresent", "LblInfo", "LblName", "LblNum", "LblReward", "LblRewardNum", "LblTitle" }, "close" );
			GameObject[] pages = Pages( win, "PgList", "PgItem", "PgComplete" );
			IconWithShadow( Child( pages[0], "reward" ) ).name = "SprReward";
			Buttons( pages[1], "BtnPresent" );
			Sprites( pages[1], "SprItem" );
			IconWithShadow( pages[2] ).name = "SprReward";
			win.Grid = Child( pages[0], "Grid" ).AddComponent<UIGrid>();
			win.m_AtlasList = plate.m_AtlasList;
			win.ItemPrefab = Button( HomePrefab( "BtnCollection" ) );
			GameObject item = Child( win.ItemPrefab, "btnSprCollection" );
			Sprites( item, "SprItem" );
			Labels( item, "LblNum" );
			list.m_WinCollection = win.gameObject;
			list.m_WinFriendList = FriendList();
			return list.gameObject;
		}

		/// <summary>
		/// The gold conversion list: its scroll view, the exchange's plate and the window it opens.
		/// </summary>
		private static GameObject GoldConvert()
		{
			ListGoldConvert list = HomeList<ListGoldConvert>( "ListGoldConvert", new string[ 0 ] );
			list.Scroll = Scroll( list.gameObject, out list.Grid );
			list.PlatePrefab = Plate<PltGoldConvert>( "PltGoldConvert", "LblGold", "LblJewel", "LblOtoku" ).gameObject;
			Child( list.PlatePrefab, "BtnDummy" ).AddComponent<BoxCollider2D>();
			Sprites( list.PlatePrefab, "BaseShadow" );
			list.m_WinGoldConvert = HomeWindow<WinGoldConvert>( "WinGoldConvert", new string[] { "LblGold", "LblJewel" }, "BtnGoldConvert", "close" ).gameObject;
			return list.gameObject;
		}

		/// <summary>
		/// The message box: its tabs and titles, scroll view and message plate, and the windows it opens.
		/// </summary>
		private static GameObject MessageBox()
		{
			ListMessageBox list = HomeList<ListMessageBox>( "ListMessageBox", new string[] { "LblTitle", "LblShadow" }, "BtnMessage", "BtnFriend" );
			list.Scroll = Scroll( list.gameObject, out list.Grid );
			list.m_SprEx_Mes = Child( list.gameObject, "SprEx_Mes" );
			list.m_SprEx_Fri = Child( list.gameObject, "SprEx_Fri" );
			PltMessageBox plate = Plate<PltMessageBox>( "PltMessageBox", "LblInfo", "LblLimit" );
			GameObject plateBase = Child( plate.gameObject, "base" );
			Child( plateBase, "SprEx" );
			Labels( IconWithShadow( plateBase ), "LblHelp" );
			plate.m_AtlasList = Atlases();
			Buttons( plate.gameObject, "BtnGet" );
			list.PlatePrefab = plate.gameObject;
			// The received item's window (the list adds its script to the copy), its share buttons' grid.
			GameObject get = HomePrefab( "WinMessageGet" );
			Labels( get, "LblInfo", "LblName" );
			Buttons( get, "BtnFB", "BtnLine", "BtnTwi", "close" );
			Child( get, "Grid" ).AddComponent<UIGrid>();
			Sprites( Child( get, "base" ), "SprItem" );
			list.m_WinMessageGet = get;
			// The window of a friend's ask (its present and invite pages) that sends the item from the friend list.
			WinMessageSend send = HomeWindow<WinMessageSend>( "WinMessageSend", new string[] { "LblAtPresent", "LblName", "LblNum" },
				"BtnCoop", "BtnDeleteClose", "BtnPresent", "close" );
			Sprites( Pages( send, "PgPresent", "PgNorikae" )[0], "SprItem" );
			list.m_WinMessageSend = send.gameObject;
			list.m_WinFriendList = FriendList();
			list.m_WinLinkFB = LinkFB();
			return list.gameObject;
		}

		/// <summary>
		/// The Facebook link window of the home (its script is added to the copy): the link and unlink pages, the
		/// user's name and picture, its buttons.
		/// </summary>
		private static GameObject LinkFB()
		{
			GameObject win = HomePrefab( "WinLinkFB" );
			GameObject winBase = Child( win, "base" );
			Child( winBase, "link" );
			GameObject user = Child( Child( winBase, "unlink" ), "userbg" );
			Labels( user, "username" );
			Child( user, "usericon" ).AddComponent<UI2DSprite>();
			Buttons( winBase, "close", "btnLinkFB", "btnUnLinkFB" );
			return win;
		}

		/// <summary>
		/// The challenges: the tab button and its labels, the caution, scroll view and challenge plate, the reward mark
		/// and the award window.
		/// </summary>
		private static GameObject Challenges()
		{
			ListChallenge list = HomeList<ListChallenge>( "ListChallenge", new string[] { "LblTitle", "LblShadow", "LblBtnName", "LblCaution" }, "BtnChange" );
			list.Scroll = Scroll( list.gameObject, out list.Grid );
			list.m_SprEx = Child( list.gameObject, "SprEx" );
			PltChallenge plate = Plate<PltChallenge>( "PltChallenge", "LblAchive", "LblChallenge", "LblNum" );
			plate.m_AtlasList = Atlases();
			GameObject button = Button( Child( plate.gameObject, "BtnChallenge" ) );
			Sprites( button, "SprClear", "SprGray" );
			IconWithShadow( button );
			Child( plate.gameObject, "BtnDummy" );
			list.PlatePrefab = plate.gameObject;
			list.m_WinEventAward = EventAward();
			return list.gameObject;
		}

		/// <summary>
		/// The award window: three reward icons with their shadows on its base, its text and close button.
		/// </summary>
		private static GameObject EventAward()
		{
			WinEventAward win = HomeWindow<WinEventAward>( "WinEventAward", new string[] { "LblInfo" }, "close" );
			GameObject icons = Child( Child( win.gameObject, "base" ), "IconTop" );
			for( int i = 0; i < 3; i++ ) {
				IconWithShadow( icons ).name = "SprIcon" + i;
			}
			win.m_AtlasList = Atlases();
			return win.gameObject;
		}

		/// <summary>
		/// The avatar list: its buy and dress-up buttons with their marks, grid, plate and the girl's place.
		/// </summary>
		private static GameObject Avatars()
		{
			ListAvatar list = HomeList<ListAvatar>( "ListAvatar", new string[] { "LblName", "LblEff" } );
			foreach( string name in new string[] { "BtnBuy", "BtnDressUp" } ) {
				Child( Child( Button( Child( list.gameObject, name ) ), "BtnSpr" + name.Substring( 3 ) ), "SprEx" );
			}
			list.Grid = Child( list.gameObject, "Grid" ).AddComponent<UIGrid>();
			list.platebase = HomePrefab( "PltAvatar" );
			list.platebase.AddComponent<UISprite>();
			Labels( list.platebase, "LblName", "LblEff" );
			list.MichiruParent = Child( list.gameObject, "Michiru" );
			return list.gameObject;
		}

		/// <summary>
		/// The avatar shop list: its scroll view and set plate (the list adds the plate's script), its two buttons,
		/// the girl's place and the buy window (the list adds its script).
		/// </summary>
		private static GameObject AvatarShop()
		{
			ListAvatarBuy list = HomeList<ListAvatarBuy>( "ListAvatarBuy", new string[ 0 ], "BtnAd", "BtnDressUp" );
			list.Scroll = Scroll( list.gameObject, out list.Grid );
			list.PlatePrefab = Button( HomePrefab( "PltAvatarBuy" ) );
			Labels( list.PlatePrefab, "LblSoldOut", "LblDate", "LblName", "LblPrice" );
			Sprites( list.PlatePrefab, "SprEx", "sprJewel" );
			list.MichiruParent = Child( list.gameObject, "Michiru" );
			list.m_WinAvatarBuy = HomePrefab( "WinAvatarBuy" );
			Labels( list.m_WinAvatarBuy, "LblInfo", "LblName", "LblPrice" );
			Buttons( list.m_WinAvatarBuy, "BtnBuy", "close" );
			return list.gameObject;
		}

		/// <summary>
		/// The dress-up list: its part tabs and labels, scroll view and part plate (the list adds the plate's script),
		/// and the girl's place.
		/// </summary>
		private static GameObject DressUp()
		{
			ListAvatarDressUp list = HomeList<ListAvatarDressUp>( "ListAvatarDressUp", new string[] { "LblEffBottom", "LblEffHead", "LblEffTop" },
				"BtnBottom", "BtnBuy", "BtnHead", "BtnSet", "BtnTop", "close" );
			list.Scroll = Scroll( list.gameObject, out list.Grid );
			list.PlatePrefab = Button( HomePrefab( "PltAvatarDressUp" ) );
			Labels( list.PlatePrefab, "LblEff", "LblName" );
			Child( Child( list.PlatePrefab, "BtnSprAvatar" ), "SprEx" );
			list.MichiruParent = Child( list.gameObject, "Michiru" );
			return list.gameObject;
		}

		/// <summary>
		/// The option list: its scroll view, the option plate (the list adds its script) and the windows its plates
		/// open.
		/// </summary>
		private static GameObject Options()
		{
			ListOption list = HomeList<ListOption>( "ListOption", new string[ 0 ] );
			list.Scroll = Scroll( list.gameObject, out list.Grid );
			list.PlatePrefab = Button( HomePrefab( "PltOption" ) );
			Labels( list.PlatePrefab, "LblTitle" );
			list.m_WinSound = HomeWindow<WinSound>( "WinSound", new string[ 0 ], "BtnBgm", "BtnSe", "close" ).gameObject;
			list.m_WinMoveCheck = HomeWindow<WinMoveCheck>( "WinMoveCheck", new string[ 0 ], "BtnCheck", "close" ).gameObject;
			list.m_WinRec = HomeWindow<WinRec>( "WinRec", new string[ 0 ], "BtnMike", "BtnMovie", "BtnRec", "close" ).gameObject;
			WinFBLogin login = HomeWindow<WinFBLogin>( "WinFBLogin", new string[ 0 ], "BtnFbLink", "close" );
			login.m_WinLinkFB = LinkFB();
			list.m_WinFBLogin = login.gameObject;
			list.m_WinFriendList = FriendList();
			list.m_WinProfileChange = InputWindow<WinProfileChange>( "WinProfileChange", "LblName" );
			list.m_WinGiftCode = InputWindow<WinGiftCode>( "WinGiftCode", "LblEx", "LblFromTo", "LblInfo" );
			list.m_WinHikkoshi = HomeWindow<WinHikkoshi>( "WinHikkoshi", new string[] { "LblCode", "LblLimit" }, "BtnCode", "close" ).gameObject;
			list.m_WinCoinCheck = HomeWindow<WinCoinCheck>( "WinCoinCheck", new string[] { "LblBuyNum", "LblFreeNum" }, "close" ).gameObject;
			list.m_WinGiftCodeList = GiftCodeList();
			list.m_WinTutoList = TutoList();
			list.m_WinTuto = Tuto();
			list.m_WinWebView_L = WebViewL();
			return list.gameObject;
		}

		/// <summary>
		/// A legal page's web view window (its window scales in by its tween): its title sprite, the view panel it loads
		/// the page into and its close button.
		/// </summary>
		private static GameObject WebViewL()
		{
			WinWebView_L win = HomeWindow<WinWebView_L>( "WinWebView_L", new string[ 0 ], "close" );
			win.gameObject.AddComponent<TweenScale>();
			win.m_Title = Child( win.gameObject, "SprTitle" ).AddComponent<UISprite>();
			win.View = Child( win.gameObject, "View" );
			win.View.AddComponent<UIPanel>();
			return win.gameObject;
		}

		/// <summary>
		/// A window with a text input and the collider it switches, its send button and labels.
		/// </summary>
		private static GameObject InputWindow<T>( string name, params string[] labels ) where T : Component
		{
			T win = HomeWindow<T>( name, labels, "BtnSend", "close" );
			GameObject input = Child( win.gameObject, "Input" );
			input.AddComponent<BoxCollider2D>();
			input.AddComponent<UIInput>();
			return win.gameObject;
		}

		/// <summary>
		/// The campaign list: its scroll view and a campaign's plate with its icon and code button.
		/// </summary>
		private static GameObject GiftCodeList()
		{
			WinGiftCodeList win = HomeWindow<WinGiftCodeList>( "WinGiftCodeList", new string[ 0 ], "close" );
			win.Scroll = Scroll( win.gameObject, out win.Grid );
			PltGiftCode plate = Plate<PltGiftCode>( "PltGiftCode", "LblInfo", "LblLimit" );
			Buttons( plate.gameObject, "BtnCodeInput" );
			IconWithShadow( Child( plate.gameObject, "base" ) );
			plate.m_AtlasList = Atlases();
			win.PlatePrefab = plate.gameObject;
			return win.gameObject;
		}

		/// <summary>
		/// The tutorial list: its scroll view and a tutorial's plate (the list adds its script).
		/// </summary>
		private static GameObject TutoList()
		{
			WinTutoList win = HomeWindow<WinTutoList>( "WinTutoList", new string[ 0 ], "close" );
			win.Scroll = Scroll( win.gameObject, out win.Grid );
			win.PlatePrefab = Button( HomePrefab( "PltTuto" ) );
			Labels( win.PlatePrefab, "LblTitle" );
			return win.gameObject;
		}

		/// <summary>
		/// The tutorial page: its first and next pages, the picture, title and text, its back and close buttons.
		/// </summary>
		private static GameObject Tuto()
		{
			WinTuto win = HomeWindow<WinTuto>( "WinTuto", new string[] { "LblInfo", "LblName" }, "BtnBack", "close" );
			Sprites( Pages( win, "PgFirst", "PgNext" )[0].transform.parent.gameObject, "SprTuto" );
			return win.gameObject;
		}

		/// <summary>
		/// The ticket window: the home page's caution, gold button and its price, the recovery buttons and labels.
		/// </summary>
		private static GameObject Ticket()
		{
			WinTicket win = HomeWindow<WinTicket>( "WinTicket", new string[] { "LblCheckTime" },
				"BtnJewelAdd", "BtnYesGoldTime", "BtnYesJewel", "BtnYesMovie", "BtnYesTicket", "BtnJewel", "BtnMovie", "BtnNo", "BtnTicket", "close" );
			GameObject top = Pages( win, "PgHomeTop" )[0];
			Child( top, "BgCaution" );
			Child( Child( Child( Button( Child( top, "BtnGoldTime" ) ), "BtnSprGold" ), "text1" ), "text6" );
			Labels( top, "TextgoldNum" );
			return win.gameObject;
		}

		/// <summary>
		/// The jewel shop's age check: its three age buttons and the jewel shop behind them with its product plate (the
		/// shop adds the plate's script).
		/// </summary>
		private static GameObject AgeCheck()
		{
			WinAgeCheck win = HomeWindow<WinAgeCheck>( "WinAgeCheck", new string[ 0 ], "Btn_16", "Btn_1619", "Btn_20", "close" );
			WinSeishunCoin shop = HomeWindow<WinSeishunCoin>( "WinSeishunCoin", new string[] { "LblNum", "LblPrice" }, "BtnBuy", "BtnShikin", "BtnTokusho", "close" );
			shop.Grid = Child( shop.gameObject, "Grid" ).AddComponent<UIGrid>();
			shop.PlatePrefab = HomePrefab( "PltSeishunCoin" );
			Labels( shop.PlatePrefab, "LblNum", "LblPrice", "LblOtoku" );
			Buttons( shop.PlatePrefab, "BtnBuySelect" );
			Child( Child( shop.PlatePrefab, "base" ), "BaseShadow" );
			shop.m_WinWebView_L = WebViewL();
			win.m_WinSeishunCoin = shop.gameObject;
			return win.gameObject;
		}
	}
}
