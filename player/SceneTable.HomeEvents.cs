// The start's scene table: the home's event list (the footer's event button), its plate and the windows it opens.
using UnityEngine;

namespace Player
{
	/// <summary>
	/// シーン配置テーブル: GameHome のイベント一覧
	/// </summary>
	public static partial class SceneTable
	{
		/// <summary>
		/// The event list: its normal and special pages' buttons, scroll view and event plate, and the event's page, area
		/// window, award window, play check and capsule window it opens.
		/// </summary>
		private static GameObject EventList()
		{
			ListEvent list = HomeList<ListEvent>( "ListEvent", new string[ 0 ], "BtnNormal", "BtnSpecial", "close" );
			list.Scroll = Scroll( list.gameObject, out list.Grid );
			list.PlatePrefab = EventPlate();
			list.m_WinWebView_S = WebViewWindow( HomePrefab( "WinWebView_S" ) );
			list.m_WinAreaDetail = AreaDetail();
			list.m_WinEventAward = EventAward();
			// The list adds the play check's script to the copy.
			list.m_WinEventPlayCheck = HomePrefab( "WinEventPlayCheck" );
			Labels( list.m_WinEventPlayCheck, "LblTitle", "LblJewel", "LblTicket" );
			Buttons( list.m_WinEventPlayCheck, "BtnStart", "close" );
			list.m_WinCapsule = Capsule();
			return list.gameObject;
		}

		/// <summary>
		/// An event's plate: the plate's button, its banner, clear mark, ticket and jewel marks, the unable mark, the
		/// dummy collider, its detail button and labels.
		/// </summary>
		private static GameObject EventPlate()
		{
			PltEvent plate = Plate<PltEvent>( "PltEvent", "LblTitle", "LblDate", "LblTicket", "LblJewel" );
			GameObject button = Child( plate.gameObject, "BtnEvent" );
			Child( button, "SprBunner2D" ).AddComponent<UI2DSprite>();
			Child( button, "SprClear" );
			Child( button, "Ticket" );
			Child( button, "Jewel" );
			Child( plate.gameObject, "BtnEvent_Unable" );
			Child( plate.gameObject, "BtnDummy" ).AddComponent<BoxCollider2D>();
			Buttons( plate.gameObject, "BtnDetail" );
			return plate.gameObject;
		}

		/// <summary>
		/// The capsule window: its title and count, grid and capsule plate (its animator, sprites, smoke place and the
		/// smoke it clones).
		/// </summary>
		private static GameObject Capsule()
		{
			WinCapsule win = HomeWindow<WinCapsule>( "WinCapsule", new string[] { "title", "LblNum" }, "close" );
			win.Grid = Child( win.gameObject, "Grid" ).AddComponent<UIGrid>();
			PltCapsule plate = Plate<PltCapsule>( "PltCapsule", "LblNum" );
			plate.gameObject.AddComponent<Animator>();
			GameObject bg = Child( plate.gameObject, "btnbg" );
			Sprites( bg, "SprCapsule2", "SprSelect", "ObjSmoke" );
			// The smoke's place as the reveal animation leaves it, faded out: the stand-in's animations end at once.
			bg.transform.Find( "ObjSmoke" ).GetComponent<UISprite>().color = new Color( 1f, 1f, 1f, 0f );
			IconWithShadow( bg );
			plate.m_Smoke = HomePrefab( "Smoke" );
			plate.m_Smoke.AddComponent<ParticleSystem>();
			plate.m_AtlasList = Atlases();
			win.CapsuleBase = plate.gameObject;
			return win.gameObject;
		}
	}
}
