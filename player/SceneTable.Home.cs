// The start's scene table: the home scene (GameHome) and what it holds.
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// シーン配置テーブル: GameHome
	/// </summary>
	public static partial class SceneTable
	{
		/// <summary>
		/// The home: the menu data, the banner and web view, GameHome with the header/footer menu and the world map
		/// under the UI root with the panels their windows open on, and GameHome's own window prefabs.
		/// </summary>
		private static void PlaceHome()
		{
			Root<MenuDataManager>( "MenuDataManager" );
			Root<NendBannerManager>( "NendBannerManager" ).m_NendAdBanner = Root<NendUnityPlugin.AD.NendAdBanner>( "NendAdBanner" ).gameObject;
			Root<WebViewScene>( "WebViewScene" );
			GameObject uiRoot = new GameObject( "UI Root" );
			GameObject list = Child( uiRoot, "PnlList" );
			GameObject window = Child( uiRoot, "PnlWindow" );
			// The header/footer menu and the world map are wired to GameHome in the scene; they wake when it opens them.
			GameHome home = Child( uiRoot, "GameHome" ).AddComponent<GameHome>();
			home.m_MenuGlobal = PlaceMenuGlobal( uiRoot, list, window );
			home.m_MenuWorldMap = PlaceWorldMap( uiRoot, window );
			home.m_WinLoginRoulette = LoginRoulette();
			home.m_WinPresent = Present();
			home.m_WinFriendList = FriendList();
		}

		/// <summary>
		/// A blank prefab of the home's.
		/// </summary>
		private static GameObject HomePrefab( string name )
		{
			return Prefab( "GameHome", name );
		}

		/// <summary>
		/// A blank window prefab of the home's with its script, the named labels and buttons under it.
		/// </summary>
		private static T HomeWindow<T>( string name, string[] labels, params string[] buttons ) where T : Component
		{
			GameObject go = HomePrefab( name );
			Labels( go, labels );
			Buttons( go, buttons );
			return go.AddComponent<T>();
		}

		/// <summary>
		/// A label under the parent for each name.
		/// </summary>
		private static void Labels( GameObject parent, params string[] names )
		{
			foreach( string name in names ) {
				Child( parent, name ).AddComponent<UILabel>();
			}
		}

		/// <summary>
		/// A button under the parent for each name.
		/// </summary>
		private static void Buttons( GameObject parent, params string[] names )
		{
			foreach( string name in names ) {
				Button( Child( parent, name ) );
			}
		}

		/// <summary>
		/// A sprite under the parent for each name.
		/// </summary>
		private static void Sprites( GameObject parent, params string[] names )
		{
			foreach( string name in names ) {
				Child( parent, name ).AddComponent<UISprite>();
			}
		}

		/// <summary>
		/// A scroll view under the parent (its panel) and the grid it holds.
		/// </summary>
		private static UIScrollView Scroll( GameObject parent, out UIGrid grid )
		{
			GameObject scroll = Child( parent, "Scroll" );
			scroll.AddComponent<UIPanel>();
			grid = Child( scroll, "Grid" ).AddComponent<UIGrid>();
			return scroll.AddComponent<UIScrollView>();
		}

		/// <summary>
		/// The icon atlases the windows pick by GHData's atlas number (0 and 1).
		/// </summary>
		private static List<UIAtlas> Atlases()
		{
			GameObject go = HomePrefab( "IconAtlas" );
			return new List<UIAtlas> { Child( go, "Atlas0" ).AddComponent<UIAtlas>(), Child( go, "Atlas1" ).AddComponent<UIAtlas>() };
		}

		/// <summary>
		/// The window's pages, each a child of the window's base that MenuBase turns on by its number.
		/// </summary>
		private static GameObject[] Pages( MenuBase win, params string[] names )
		{
			GameObject pageBase = Child( win.gameObject, "base" );
			GameObject[] pages = new GameObject[names.Length];
			for( int i = 0; i < names.Length; i++ ) {
				pages[i] = Child( pageBase, names[i] );
				win.m_ActiveList.Add( pages[i] );
			}
			return pages;
		}
	}
}
