// The start's scene table: the home scene (GameHome) and what it holds.
using UnityEngine;

namespace Player
{
	/// <summary>
	/// シーン配置テーブル: GameHome
	/// </summary>
	public static partial class SceneTable
	{
		/// <summary>
		/// The home: the menu data, the banner and web view, GameHome with the header/footer menu and the world map.
		/// </summary>
		private static void PlaceHome()
		{
			Root<MenuDataManager>( "MenuDataManager" );
			Root<NendBannerManager>( "NendBannerManager" ).m_NendAdBanner = new GameObject( "NendAdBanner" );
			Root<WebViewScene>( "WebViewScene" );
			// The header/footer menu and the world map are wired to GameHome in the scene; they wake when it opens them.
			GameHome home = Root<GameHome>( "GameHome" );
			home.m_MenuGlobal = Inactive<MenuGlobal>( "MenuGlobal" );
			home.m_MenuWorldMap = Inactive<MenuWorldMap>( "MenuWorldMap" );
		}
	}
}
