// The start's scene table: the home's header/footer menu (MenuGlobal), its header, footer, news ticker and sale plate.
using UnityEngine;

namespace Player
{
	/// <summary>
	/// シーン配置テーブル: GameHome のグローバルメニュー
	/// </summary>
	public static partial class SceneTable
	{
		/// <summary>
		/// MenuGlobal switched off under the UI root, with the scene's avatar view, the panels its lists and windows
		/// open on, and a blank prefab in each field that the home's jobs open.
		/// </summary>
		private static MenuGlobal PlaceMenuGlobal( GameObject uiRoot, GameObject list, GameObject window )
		{
			GameObject go = Child( uiRoot, "MenuGlobal" );
			go.SetActive( false );
			MenuGlobal menu = go.AddComponent<MenuGlobal>();
			menu.m_MenuAvatar = Child( uiRoot, "MenuAvatar" ).AddComponent<MenuAvatar>();
			menu.m_MenuAvatar.m_CharaBase = CharaBodyPlayer( "GameHome" );
			menu.m_PnlList = list;
			menu.m_PnlWindow = window;
			menu.m_Header = Header();
			menu.m_Footer = Footer();
			MenuLists( menu );
			menu.m_PltSaleInfoPrefab = SaleInfo( menu.m_WinSale );
			menu.m_MenuTelop = HomePrefab( "MenuTelop" );
			menu.m_MenuTelop.AddComponent<TweenPosition>();
			Child( menu.m_MenuTelop, "LblMessage" ).AddComponent<UILabel>();
			menu.m_MenuTelop.AddComponent<MenuTelop>();
			return menu;
		}

		/// <summary>
		/// The header: the ticket, jewel, gold and challenge buttons on its background, the counts' labels.
		/// </summary>
		private static GameObject Header()
		{
			GameObject header = HomePrefab( "Headder" );
			GameObject bg = Child( header, "BG_Hedder" );
			Buttons( bg, "Button_TicketAdd", "Button_JuelAdd", "Button_GoldConvert" );
			GameObject rank = Button( Child( bg, "Button_Rank" ) );
			rank.AddComponent<Animator>();
			Child( Child( rank, "Button_RankBG" ), "SprEx" );
			Labels( bg, "Text_TicketBunshi", "Text_TicketBunbo", "Text_KaihukuNumber", "Text_JuelNumber", "Text_GoldNumber" );
			return header;
		}

		/// <summary>
		/// The footer: the six menu buttons on its background; three show a mark for news.
		/// </summary>
		private static GameObject Footer()
		{
			GameObject footer = HomePrefab( "Footer" );
			GameObject bg = Child( footer, "BG_Footer" );
			Buttons( bg, "Button_Home", "Button_Avatar", "Button_Setting" );
			foreach( string name in new string[] { "Button_Event", "Button_Message", "Button_Shop" } ) {
				Child( Child( Button( Child( bg, name ) ), name + "BG" ), "SprEx" );
			}
			return footer;
		}

		/// <summary>
		/// The header's sale plate: a button with its collider and date label, and the sale window it opens.
		/// </summary>
		private static GameObject SaleInfo( GameObject sale )
		{
			GameObject plate = Button( HomePrefab( "PltSaleInfo" ) );
			plate.AddComponent<BoxCollider2D>();
			Labels( plate, "LblDate" );
			plate.AddComponent<PltSaleInfo>().m_WinSale = sale;
			return plate;
		}
	}
}
