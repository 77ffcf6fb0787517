// The start's scene table: the host's part. Each scene name places the objects that the editor-built scene
// holds and that nothing in the code creates; the editor-built screens and art are not here.
using UnityEngine;

namespace Player
{
	/// <summary>
	/// シーン配置テーブル
	/// Install hands Place to the engine stand-in, which calls it on every level load.
	/// </summary>
	public static partial class SceneTable
	{
		public const string FADE_MANAGER_PATH = "System/Manager/FadeManager";

		public static void Install()
		{
			EngineLoop.SceneLoader = Place;
			EngineLoop.RegisterResource( FADE_MANAGER_PATH, CreateFadeManager() );
		}

		/// <summary>
		/// Starts at the named scene. A scene after Boot finds the persistent objects that InitSetting
		/// leaves behind, so they are placed and set up first, as Initialize does, and it is loaded
		/// through the SceneManager as Initialize loads the next scene. A scene past the title finds Facebook
		/// set up as the title's Init does, and the master tables loaded, as the title's download loads them
		/// from what it cached.
		/// </summary>
		public static void Start( string scene )
		{
			Install();
			if( scene != "Boot" && scene != "InitSetting" ) {
				PlaceAfterInitSetting();
				if( scene != "AuMarketAuth" && scene != "GameTitle" ) {
					PlaceAfterTitle();
					FacebookManager.Instance.Init();
					// The title's menu data, to which the shop manager's first coin refresh writes while the tables load.
					Root<MenuDataManager>( "MenuDataManager" );
					LoadTables();
				}
				SceneManager.Instance.NextScene( scene );
				return;
			}
			EngineLoop.LoadScene( scene );
		}

		/// <summary>
		/// The title's table download (GameTitle.procGameStart_DL), run until every table is loaded (false when they
		/// are not within 3000 frames).
		/// </summary>
		public static bool LoadTables()
		{
			TsvManager.Instance.SetupRequest();
			TsvManager.Instance.RequestTitle();
			return EngineLoop.RunUntil( () => TsvManager.Instance.GetCntNotLoad() == 0, 3000 );
		}

		/// <summary>
		/// What InitSetting leaves behind: the persistent managers, the FadeManager copy, AppData and AppSave set up.
		/// </summary>
		public static void PlaceAfterInitSetting()
		{
			PlacePersistent();
			Object.Instantiate( Resources.Load( FADE_MANAGER_PATH ), Vector3.zero, Quaternion.identity );
			AppData.Setup();
			AppSave.Setup();
			AppSave.Doc.Load();
		}

		public static void Place( string scene )
		{
			switch( scene ) {
			case "Boot":
				Root<Boot>( "Boot" );
				break;
			case "InitSetting":
				PlacePersistent();
				Root<Initialize>( "Initialize" );
				break;
			case "AuMarketAuth":
				Root<SceneAuMarketAuth>( "SceneAuMarketAuth" );
				break;
			case "GameTitle":
				// The shop manager's first coin refresh can end here, and it writes to MenuDataUser.
				Root<MenuDataManager>( "MenuDataManager" );
				Root<WebViewScene>( "WebViewScene" );
				PlaceTitle();
				break;
			case "GameHome":
				PlaceHome();
				break;
			case "GameMain":
				PlaceMain();
				break;
			case "Prologue":
			case "ItemPowerUp":
			case "Maintenance":
			case "VersionUp":
			case "DebugMenu":
			case "DebugParameter":
			case "debugsave":
			case "debugavatar":
			case "DebugMenuGame":
			case "DebugGPGS":
			case "FacebookTest":
				PlaceOther( scene );
				break;
			default:
				Debug.LogWarning( "SceneTable: no objects for scene " + scene );
				break;
			}
		}

		/// <summary>
		/// The objects GameTitle makes when they are missing (GameTitle.cs, state Init), for a start past the title.
		/// </summary>
		public static void PlaceAfterTitle()
		{
			Root<TsvManager>( "TsvManager" );
			Root<SysPopManager>( "SysPopManager" );
			Root<TipsManager>( "TipsManager" );
			Root<AppBackupSave>( "AppBackupSave" );
			Root<GameSave>( "GameSave" );
			Root<DailyChallengeSave>( "DailyChallengeSave" );
		}

		/// <summary>
		/// The managers that keep themselves across scenes (DontDestroyOnLoad) and that no script creates.
		/// </summary>
		public static void PlacePersistent()
		{
			Root<SceneManager>( "SceneManager" );
			Root<Nowloading>( "Nowloading" );
			Root<MenuManager>( "MenuManager" );
			Root<NetWorkHelper>( "NetWorkHelper" );
			Root<AudioManager>( "AudioManager" );
			Root<FacebookManager>( "FacebookManager" );
			Root<FacebookIconManager>( "FacebookIconManager" );
			Root<GPGSManager>( "GPGSManager" );
			GameObject tapjoy = new GameObject( "TapjoyManager" );
			tapjoy.AddComponent<TapjoyWrapper>();
			tapjoy.AddComponent<TapjoyManager>();
			Root<AvatarManager>( "AvatarManager" );
			Root<AssetBundleManager>( "AssetBundleManager" );
			Root<FiveManager>( "FiveManager" );
			Root<FrontManager>( "FrontManager" );
			// The receipt stores sit on the binders, which keep their objects across scenes.
			Root<IABBindFenbeNo>( "IABBindFenbeNo" ).gameObject.AddComponent<IABVault>();
			Root<AuMarketEventManager>( "AuMarketEventManager" );
			Root<AuMarketBindFenbeNo>( "AuMarketBindFenbeNo" ).gameObject.AddComponent<AuVault>();
			Root<mngShopEvent>( "mngShopEvent" );
		}

		internal static T Root<T>( string name ) where T : Component
		{
			return new GameObject( name ).AddComponent<T>();
		}

		/// <summary>
		/// An object the scene holds switched off, with its script; it wakes when something turns it on.
		/// </summary>
		public static T Inactive<T>( string name ) where T : Component
		{
			GameObject go = new GameObject( name );
			go.SetActive( false );
			return go.AddComponent<T>();
		}

		/// <summary>
		/// A blank stand-in for the FadeManager prefab: the object tree the scripts find by name, with no art.
		/// </summary>
		private static GameObject CreateFadeManager()
		{
			GameObject root = new GameObject( "FadeManager" );
			root.SetActive( false );
			root.AddComponent<FadeManager>();
			GameObject uiRoot = Child( root, "Fade UI Root" );
			Child( uiRoot, "Camera" ).AddComponent<Camera>();
			GameObject back = Child( uiRoot, "PanelBack" );
			back.AddComponent<UIPanel>();
			Child( back, "Fadeback" ).AddComponent<UISprite>();
			GameObject sysPop = Child( Child( uiRoot, "PanelFore" ), "SysPop" );
			sysPop.AddComponent<SysPop>();
			GameObject popBase = Child( sysPop, "base" );
			Child( popBase, "mes" ).AddComponent<UILabel>();
			foreach( string button in new string[] { "close", "retry", "yes", "no", "retryclose_close", "retryclose_retry" } ) {
				Button( Child( popBase, button ) );
			}
			GameObject tipsPop = Child( Child( uiRoot, "PanelTips" ), "TipsPop" );
			tipsPop.AddComponent<TipsDisp>();
			Child( Child( tipsPop, "Tips" ), "TipsLabel" ).AddComponent<UILabel>();
			return root;
		}

		/// <summary>
		/// The title screen under its UI root, each inspector field given a blank prefab: the components and named
		/// children that GameTitle and the scripts it adds look up or bind, no art.
		/// </summary>
		private static void PlaceTitle()
		{
			GameTitle title = Child( new GameObject( "UI Root" ), "GameTitle" ).AddComponent<GameTitle>();
			title._bgTitle = Prefab( "BgTitle" );
			title._labelVersion = Prefab( "LabelVersion" );
			title._labelVersion.AddComponent<UILabel>();
			title._effTitleLogo = Prefab( "EffTitleLogo" );

			title._viewLoad = Prefab( "ViewLoad" );
			ViewLoad load = title._viewLoad.AddComponent<ViewLoad>();
			load.meter = Child( title._viewLoad, "meter" ).AddComponent<UISprite>();
			load.c_michi = Child( title._viewLoad, "michi" ).AddComponent<UISprite>();
			load.mestxt = Child( title._viewLoad, "mes" ).AddComponent<UILabel>();
			load.dttxt = Child( title._viewLoad, "num" ).AddComponent<UILabel>();
			load.spname = new string[16];

			title._btnGameStart = Button( Prefab( "BtnGameStart" ) );
			Child( title._btnGameStart, "Sprite" ).AddComponent<UISprite>();
			title._btnLinkFB = Button( Prefab( "BtnLinkFB" ) );
			Child( title._btnLinkFB, "Sprite" ).AddComponent<UISprite>();
			title._btnLinkGP = Button( Prefab( "BtnLinkGP" ) );
			GameObject gp = Child( title._btnLinkGP, "btnSprLinkGP" );
			Child( gp, "btnSprLinkGP_SignIn" );
			Child( gp, "btnSprLinkGP_SignOut" );

			title._winLinkFB = Prefab( "WinLinkFB" );
			GameObject fbBase = Child( title._winLinkFB, "base" );
			Child( fbBase, "link" );
			GameObject user = Child( Child( fbBase, "unlink" ), "userbg" );
			Child( user, "username" ).AddComponent<UILabel>();
			Child( user, "usericon" ).AddComponent<UI2DSprite>();
			foreach( string button in new string[] { "close", "btnLinkFB", "btnUnLinkFB" } ) {
				Button( Child( fbBase, button ) );
			}

			title._winOshirase = WebViewWindow( Prefab( "WinOshirase" ) );

			title._winNewGame = Prefab( "WinNewGame" );
			GameObject input = Child( title._winNewGame, "input" );
			input.AddComponent<UIInput>();
			input.AddComponent<BoxCollider2D>();
			Button( Child( title._winNewGame, "btnNewGame" ) );
			Button( Child( title._winNewGame, "btnHikkoshi" ) );
		}

		/// <summary>
		/// A blank prefab: an object tree out of the scene, as an asset whose copies alone wake.
		/// </summary>
		private static GameObject Prefab( string name )
		{
			return Prefab( "GameTitle", name );
		}

		/// <summary>
		/// A blank prefab of the scene's, registered under the scene's name.
		/// </summary>
		internal static GameObject Prefab( string scene, string name )
		{
			GameObject go = new GameObject( name );
			EngineLoop.RegisterResource( scene + "/" + name, go );
			return go;
		}

		/// <summary>
		/// Makes the object a button: the NGUI button and the ButtonBase that screens bind by the object's name.
		/// </summary>
		public static GameObject Button( GameObject go )
		{
			go.AddComponent<UIButton>();
			go.AddComponent<ButtonBase>();
			return go;
		}

		/// <summary>
		/// A named part under the parent, as the editor-built object trees hold them.
		/// </summary>
		public static GameObject Child( GameObject parent, string name )
		{
			GameObject go = new GameObject( name );
			go.transform.SetParent( parent.transform, false );
			return go;
		}
	}
}
