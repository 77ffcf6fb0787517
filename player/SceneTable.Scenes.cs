// The start's scene table: the other scenes (Prologue, Maintenance, VersionUp, ItemPowerUp, the debug scenes).
using UnityEngine;

namespace Player
{
	/// <summary>
	/// シーン配置テーブル: その他のシーン
	/// </summary>
	public static partial class SceneTable
	{
		private static void PlaceOther( string scene )
		{
			// The shop manager's coin refresh writes to MenuDataUser in whichever scene it ends.
			Root<MenuDataManager>( "MenuDataManager" );
			switch( scene ) {
			case "Prologue":
				PlacePrologue();
				break;
			case "ItemPowerUp":
				PlaceItemPowerUp();
				break;
			case "Maintenance":
				PlaceMaintenance();
				break;
			case "VersionUp":
				VersionUp version = UIScreen<VersionUp>( "VersionUp" );
				version.m_BtnVersionUp = Button( Prefab( scene, "BtnVersionUp" ) );
				break;
			default:
				PlaceDebug( scene );
				break;
			}
		}

		/// <summary>
		/// The screen's script on its object under the scene's UI root.
		/// </summary>
		private static T UIScreen<T>( string name ) where T : Component
		{
			return Child( new GameObject( "UI Root" ), name ).AddComponent<T>();
		}

		/// <summary>
		/// The prologue: its picture, its text with the fade that the script plays, and the skip button.
		/// </summary>
		private static void PlacePrologue()
		{
			Prologue prologue = UIScreen<Prologue>( "Prologue" );
			GameObject go = prologue.gameObject;
			prologue.m_Sprite = Child( go, "Sprite" ).AddComponent<UISprite>();
			prologue.m_Label = Child( go, "Label" ).AddComponent<UILabel>();
			prologue.m_tween = prologue.m_Label.gameObject.AddComponent<TweenAlpha>();
			prologue.m_tween.enabled = false;
			Button( Child( go, "BtnSkip" ) );
		}

		/// <summary>
		/// The maintenance screen: its detail button and the notice window, opened beside it under the UI root.
		/// </summary>
		private static void PlaceMaintenance()
		{
			Root<WebViewScene>( "WebViewScene" );
			Maintenance screen = UIScreen<Maintenance>( "Maintenance" );
			screen.m_BtnDetail = Button( Prefab( "Maintenance", "BtnDetail" ) );
			screen.m_WinWebView_S = WebViewWindow( Prefab( "Maintenance", "WinWebView_S" ) );
		}

		/// <summary>
		/// A web view window (WinWebView_S): its buttons, which it binds by name, and its view panel.
		/// </summary>
		private static GameObject WebViewWindow( GameObject window )
		{
			foreach( string button in new string[] { "close", "BtnOfficial", "BtnStart" } ) {
				Button( Child( window, button ) );
			}
			GameObject view = Child( window, "View" );
			view.AddComponent<UIPanel>();
			window.AddComponent<WinWebView_S>().View = view;
			return window;
		}

		/// <summary>
		/// The power-up scene: the three animated objects with the hooks that ItemPowerUp finds by their paths, then
		/// the script with its prefabs (the atlas, the item, the jewel, a ball for each kind).
		/// </summary>
		private static void PlaceItemPowerUp()
		{
			GameObject item = new GameObject( "01_ItemPowerUp 1" );
			item.AddComponent<Animator>();
			Path( item, "itemGP/item/item1" );
			for( int i = 1; i <= 9; i++ ) {
				Path( item, "itemGP/tama/tama" + i );
			}
			new GameObject( "01_ItemPowerUp_Eff" ).AddComponent<Animator>();
			GameObject eff2 = new GameObject( "01_ItemPowerUp_Eff2" );
			eff2.AddComponent<Animator>();
			Path( eff2, "01_ItemPowerUp_Telop/01_ItemPowerUp_Telop/Item" );

			ItemPowerUp screen = Root<ItemPowerUp>( "ItemPowerUp" );
			screen.m_PrefabAtlus = Prefab( "ItemPowerUp", "ItemAtlus" );
			screen.m_PrefabItem = Prefab( "ItemPowerUp", "Item" );
			screen.m_PrefabJewel = Prefab( "ItemPowerUp", "Jewel" );
			screen.m_PrefabSeishunBall = new GameObject[10];
			for( int i = 0; i < screen.m_PrefabSeishunBall.Length; i++ ) {
				screen.m_PrefabSeishunBall[i] = Prefab( "ItemPowerUp", "SeishunBall" + i );
			}
		}

		/// <summary>
		/// The chain of named parts down a path ("a/b/c") under the parent, as far as they are missing; gives the last.
		/// </summary>
		private static GameObject Path( GameObject parent, string path )
		{
			GameObject go = parent;
			foreach( string name in path.Split( '/' ) ) {
				Transform t = go.transform.Find( name );
				go = t != null ? t.gameObject : Child( go, name );
			}
			return go;
		}
	}
}
