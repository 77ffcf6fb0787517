// The start's scene table: the home's world map (MenuWorldMap), its plates and icons and the area window.
using UnityEngine;

namespace Player
{
	/// <summary>
	/// シーン配置テーブル: GameHome のワールドマップ
	/// </summary>
	public static partial class SceneTable
	{
		/// <summary>
		/// MenuWorldMap switched off under the UI root: its scroll view with the grid of zone plates and the centring
		/// under it, the plate, icon and stop prefabs, the window panel and the window prefabs it opens.
		/// </summary>
		private static MenuWorldMap PlaceWorldMap( GameObject uiRoot, GameObject window )
		{
			GameObject go = Child( uiRoot, "MenuWorldMap" );
			go.SetActive( false );
			MenuWorldMap map = go.AddComponent<MenuWorldMap>();
			map.Scroll = Scroll( go, out map.Grid );
			map.center = map.Grid.gameObject.AddComponent<UICenterOnChild>();
			map.ZonePlateBase = HomePrefab( "ZonePlateBase" );
			map.ZonePlateBase.AddComponent<UISprite>();
			map.AreaStopBase = HomePrefab( "AreaStopBase" );
			GameObject myIcon = MyIcon();
			map.AreaIconBase = AreaIcon( myIcon );
			map.PointIconBase = PointIcon( myIcon );
			map.m_PnlWindow = window;
			map.m_WinAreaDetail = AreaDetail();
			map.m_WinPointChange = PointChange();
			map.m_WinPointChangeBonus = PointChangeBonus();
			map.m_WinPlayTypeSelect = PlayTypeSelect();
			map.m_WinFriendBuy = FriendBuy();
			BundleArt();
			return map;
		}

		/// <summary>
		/// The transfer's bonus window: its grid and the bonus plate with its icon and labels.
		/// </summary>
		private static GameObject PointChangeBonus()
		{
			WinPointChangeBonus win = HomeWindow<WinPointChangeBonus>( "WinPointChangeBonus", new string[ 0 ], "close" );
			win.Grid = Child( win.gameObject, "Grid" ).AddComponent<UIGrid>();
			PltPointChangeBonus plate = Plate<PltPointChangeBonus>( "PltPointChangeBonus", "LblNum", "LblName" );
			IconWithShadow( plate.gameObject );
			plate.m_AtlasList = Atlases();
			win.PlatePrefab = plate.gameObject;
			return win.gameObject;
		}

		/// <summary>
		/// A cleared area's play type window (its script is added to the copy): the whole area with its continue mark,
		/// or one stage, and its labels.
		/// </summary>
		private static GameObject PlayTypeSelect()
		{
			GameObject win = HomePrefab( "WinPlayTypeSelect" );
			Labels( win, "LblAreaName", "LblStagePlay" );
			GameObject playBase = Child( win, "base" );
			Child( Button( Child( playBase, "BtnPlayArea" ) ), "Continue" );
			Buttons( playBase, "BtnPlayStage", "close" );
			return win;
		}

		/// <summary>
		/// The friends' help window of a stage play: its grid and a friend's plate (the window adds its script).
		/// </summary>
		private static GameObject FriendBuy()
		{
			WinFriendBuy win = HomeWindow<WinFriendBuy>( "WinFriendBuy", new string[] { "LblAreaName" }, "close" );
			win.Grid = Child( win.gameObject, "Grid" ).AddComponent<UIGrid>();
			win.PlateBase = Button( HomePrefab( "PltFriendBuy" ) );
			Labels( win.PlateBase, "LblPrice", "LblFriendNum", "LblInfo" );
			Child( Child( win.PlateBase, "BackGround" ), "SprShadow" );
			return win.gameObject;
		}

		/// <summary>
		/// What the bundles of art hold: for each atlas id of the zone table a blank atlas in its world's atlas bundle
		/// and a blank texture of the same name in its texture bundle; the same for the tutorial table's atlases
		/// (TUAT_n is the atlas tutorial_00n).
		/// </summary>
		private static void BundleArt()
		{
			foreach( TsvRecWorldMap zone in TsvManager.Instance.GetTsv<TsvTblWorldMap, TsvRecWorldMap>( false ).m_data ) {
				BundleAtlas( GHData.Doc.GetABID( zone.WorldID, true ), GHData.Doc.GetABID( zone.WorldID, false ), zone.AtlasID );
			}
			foreach( TsvRecTutorial tuto in TsvManager.Instance.GetTsv<TsvTblTutorial, TsvRecTutorial>( false ).m_data ) {
				BundleAtlas( AssetBundleManager.ID.ATLAS_TUTORIAL_000, AssetBundleManager.ID.TEXTURE_TUTORIAL_000,
					string.Format( "tutorial_{0:000}", StringConvert.GetSym2Int( tuto.AtlasID, "TUAT_" ) ) );
			}
		}

		/// <summary>
		/// A blank atlas of the name in the atlas bundle and a blank texture of the name in the texture bundle.
		/// </summary>
		private static void BundleAtlas( AssetBundleManager.ID atlasBundle, AssetBundleManager.ID textureBundle, string name )
		{
			GameObject atlas = new GameObject( name );
			EngineLoop.RegisterResource( atlasBundle + "/" + name, atlas );
			atlas.AddComponent<UIAtlas>();
			Texture2D texture = new Texture2D( 1, 1 );
			texture.name = name;
			EngineLoop.RegisterResource( textureBundle + "/" + name, texture );
		}

		/// <summary>
		/// The player's marker: its picture, animator and the frame that shows it is here.
		/// </summary>
		private static GameObject MyIcon()
		{
			GameObject icon = HomePrefab( "PltMyIcon" );
			icon.AddComponent<UI2DSprite>();
			icon.AddComponent<Animator>();
			Child( Child( icon, "bg_frame" ), "win" );
			icon.AddComponent<PltMyIcon>();
			return icon;
		}

		/// <summary>
		/// An area's button: its number labels, reward icon, stars and continue mark under the icon sprite, and the
		/// friend, marker and avatar icons it adds.
		/// </summary>
		private static GameObject AreaIcon( GameObject myIcon )
		{
			GameObject icon = Button( HomePrefab( "AreaIconBase" ) );
			GameObject spr = Child( icon, "BtnSprAreaIcon" );
			Labels( spr, "LblNoDisable", "LblNoNormal", "LblNoGetStar" );
			GameObject reward = Child( Child( spr, "SprAreaReward" ), "SprIcon" );
			reward.AddComponent<UISprite>();
			Child( reward, "SprShadow" );
			GameObject stars = Child( spr, "StarGroup" );
			for( int i = 1; i <= 5; i++ ) {
				Child( stars, "SprStar" + i );
			}
			Child( spr, "SprContinue" );
			BtnAreaIcon area = icon.AddComponent<BtnAreaIcon>();
			area.m_PltFriendIcon = HomePrefab( "PltFriendIcon" );
			Labels( area.m_PltFriendIcon, "LblFriendNum" );
			area.m_PltMyIcon = myIcon;
			area.m_PltAvatarIcon = HomePrefab( "PltAvatarIcon" );
			Sprites( area.m_PltAvatarIcon, "SprAvatar" );
			return icon;
		}

		/// <summary>
		/// A transfer point's button: its animator, star count, bar and icon sprite, and the marker it adds.
		/// </summary>
		private static GameObject PointIcon( GameObject myIcon )
		{
			GameObject icon = Button( HomePrefab( "PointIconBase" ) );
			icon.AddComponent<Animator>();
			Labels( Child( icon, "BG_SumStar" ), "LblStar" );
			Child( icon, "ChangeBar" );
			Child( icon, "BtnSprPointIcon" );
			icon.AddComponent<BtnPointIcon>().m_PltMyIcon = myIcon;
			return icon;
		}

		/// <summary>
		/// The area window: its home and in-game pages, the stage plates' grid and plate, the mission labels and marks,
		/// its buttons, and the friend ranking it opens beside itself.
		/// </summary>
		private static GameObject AreaDetail()
		{
			WinAreaDetail win = HomeWindow<WinAreaDetail>( "WinAreaDetail", new string[] { "LblAreaName", "LblStageName", "LblMission" },
				"BtnStageStart", "close", "BtnGameStart", "BtnResume" );
			Pages( win, "PgHome", "PgGame" );
			Sprites( win.gameObject, "SprArrow", "SprClear", "SprAreaRole" );
			win.Grid = Child( win.gameObject, "Grid" ).AddComponent<UIGrid>();
			win.PlatePrefab = HomePrefab( "PltStage" );
			Labels( Button( Child( win.PlatePrefab, "BtnStage" ) ), "LblStageNo" );
			Sprites( win.PlatePrefab, "SprStar", "SprContinue", "SprAreaReward", "SprIcon", "SprShadow" );
			win.m_WinFBRanking = FBRanking();
			return win.gameObject;
		}

		/// <summary>
		/// The transfer point's window: its four ways (time, stars, friends, jewels), each with its unable mark, their
		/// labels, the friends' pictures and the Facebook link window it opens.
		/// </summary>
		private static GameObject PointChange()
		{
			WinPointChange win = HomeWindow<WinPointChange>( "WinPointChange", new string[] { "LblAtTime", "LblFriendNum", "LblStarNum" }, "close" );
			foreach( string way in new string[] { "BtnTime", "BtnStar", "BtnFriend", "BtnCoin" } ) {
				Child( Child( Button( Child( win.gameObject, way ) ), way + "Spr" ), "BtnUnable" );
			}
			for( int i = 0; i < 3; i++ ) {
				Child( win.gameObject, "SprFriend" + i ).AddComponent<UI2DSprite>();
			}
			win.m_WinLinkFB = LinkFB();
			return win.gameObject;
		}

		/// <summary>
		/// The friend ranking beside the area window: its pages, scroll view with the check label, a friend's plate,
		/// the girls' places, its link button and the link window it opens.
		/// </summary>
		private static GameObject FBRanking()
		{
			WinFBRanking win = HomeWindow<WinFBRanking>( "WinFBRanking", new string[] { "LblTitle", "LblScore", "LblAttention" } );
			Buttons( Pages( win, "PgNoLink", "PgRanking", "PgAttention", "PgCoupon" )[0], "BtnFbLink" );
			win.Scroll = Scroll( win.gameObject, out win.Grid );
			Child( win.Scroll.gameObject, "LblCheck" );
			win.Center = win.Grid.gameObject.AddComponent<UICenterOnChild>();
			win.PlatePrefab = HomePrefab( "PltFBRanking" );
			win.PlatePrefab.AddComponent<UISprite>();
			Buttons( win.PlatePrefab, "BtnPresent" );
			Labels( win.PlatePrefab, "LblRank", "LblName", "LblScore" );
			win.MichiruParent = new GameObject[] { Child( win.gameObject, "Michiru1" ), Child( win.gameObject, "Michiru2" ), Child( win.gameObject, "Michiru3" ) };
			win.m_WinLinkFB = LinkFB();
			return win.gameObject;
		}
	}
}
