// The start's scene table: the windows GameHome opens itself (login roulette, presents and login bonus, friend list).
using UnityEngine;

namespace Player
{
	/// <summary>
	/// シーン配置テーブル: GameHome のウインドウ
	/// </summary>
	public static partial class SceneTable
	{
		/// <summary>
		/// The login roulette: the wheel and its prize plate, the running girl, the stop button, the result page's icon
		/// and labels.
		/// </summary>
		private static GameObject LoginRoulette()
		{
			WinLoginRoulette win = HomeWindow<WinLoginRoulette>( "WinLoginRoulette", new string[] { "LblName", "LblNum" }, "BtnStop" );
			GameObject[] pages = Pages( win, "PgRoulette", "PgResult" );
			win.m_AtlasList = Atlases();
			win.m_Roulette = Child( pages[0], "Roulette" );
			// The wheel turns 15° a frame and its landing windows' edges lie on those steps; braking turns it less than
			// the 135° between the window that starts it and the one that stops it, so a wheel at rest on a step (0°)
			// reaches the first window on its edge and never lands. It rests half a step off them.
			win.m_Roulette.transform.localRotation = Quaternion.Euler( 0f, 0f, 7.5f );
			win.m_Michiru = Child( pages[0], "Michiru" ).AddComponent<UISprite>();
			IconWithShadow( pages[1] );
			GameObject prize = HomePrefab( "PrizeBase" );
			Sprites( prize, "SprIcon0", "SprIcon1", "SprIcon2", "SprShadow" );
			prize.AddComponent<PltLoginRoulette>().m_AtlasList = win.m_AtlasList;
			win.PrizeBase = prize;
			return win.gameObject;
		}

		/// <summary>
		/// An icon sprite named SprIcon with its shadow, as the award pages show them.
		/// </summary>
		private static GameObject IconWithShadow( GameObject parent )
		{
			GameObject icon = Child( parent, "SprIcon" );
			icon.AddComponent<UISprite>();
			Child( icon, "SprShadow" ).AddComponent<UISprite>();
			return icon;
		}

		/// <summary>
		/// The present window: its notice, bonus, login stamp and award pages, the grids and plates of the notices and
		/// of the week's stamps, its labels and close button.
		/// </summary>
		private static GameObject Present()
		{
			WinPresent win = HomeWindow<WinPresent>( "WinPresent",
				new string[] { "LblInfo", "LblTitle", "LblTopInfo", "LblDate", "LblMessage", "LblInfoAward" }, "close" );
			GameObject[] pages = Pages( win, "PgPresent", "PgBonus", "PgLoginBonus", "PgPresentAward" );
			win.m_AtlasList = Atlases();
			win.Grid = Child( win.gameObject, "Grid" ).AddComponent<UIGrid>();
			win.m_PlateBase = HomePrefab( "PltPresent" );
			Labels( win.m_PlateBase, "LblNum", "LblName" );
			IconWithShadow( win.m_PlateBase );
			win.m_PlateBase.AddComponent<PltPresent>().m_AtlasList = win.m_AtlasList;
			win.m_GridStamp = Child( pages[2], "GridStamp" ).AddComponent<UIGrid>();
			win.m_GridStamp.gameObject.AddComponent<TweenPosition>();
			win.m_PlateBaseStamp = LoginBonusPlate( win );
			IconWithShadow( Child( pages[3], "IconTop" ) ).name = "SprIconAward";
			return win.gameObject;
		}

		/// <summary>
		/// A day's plate of the login bonus: a button with the one, two and three prize layouts, the stamp, the
		/// selection mark, the jewel count and the stamp's effect.
		/// </summary>
		private static GameObject LoginBonusPlate( WinPresent win )
		{
			GameObject plate = Button( HomePrefab( "PltLoginBonus" ) );
			Sprites( Child( plate, "OnePiece" ), "Spr", "SprJewel", "SpecialJewel" );
			Sprites( Child( plate, "TwoPiece" ), "Spr1", "Spr2", "Spr2_Jewel" );
			Sprites( Child( plate, "TreePiece" ), "Spr1", "Spr2", "Spr3", "Spr3_Jewel" );
			Child( plate, "Stamp" );
			PltLoginBonus bonus = plate.AddComponent<PltLoginBonus>();
			bonus.m_AtlasList = win.m_AtlasList;
			bonus.m_SprSelect = Child( plate, "SprSelect" );
			bonus.m_SpJewelNum = Child( plate, "LblJewelNum" ).AddComponent<UILabel>();
			bonus.m_PrefabLBStampEff = HomePrefab( "LBStampEff" );
			bonus.m_PrefabLBStampEff.AddComponent<Animator>();
			return plate;
		}

		/// <summary>
		/// The friend list: the search input, its buttons and title, the scroll view and grid, the friend's plate with
		/// its picture and tick.
		/// </summary>
		private static GameObject FriendList()
		{
			WinFriendList win = HomeWindow<WinFriendList>( "WinFriendList", new string[] { "LblTitle" }, "BtnPresent", "BtnSearch", "close" );
			GameObject input = Child( win.gameObject, "Input" );
			input.AddComponent<UIInput>();
			input.AddComponent<BoxCollider2D>();
			win.Scroll = Scroll( win.gameObject, out win.Grid );
			win.PlatePrefab = Button( HomePrefab( "PltFriend" ) );
			GameObject back = Child( win.PlatePrefab, "Background" );
			Child( back, "SprIcon" ).AddComponent<UI2DSprite>();
			Child( back, "SprCheck" ).AddComponent<UISprite>();
			return win.gameObject;
		}
	}
}
