// The start's scene table: the stage's telops, its game UI (HUD and windows) and the effects, blank.
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// シーン配置テーブル: GameMain のテロップ・UI・エフェクト
	/// </summary>
	public static partial class SceneTable
	{
		/// <summary>
		/// TelopManager with a telop prefab for each TYPE: the script that the steps look up on it (the generic
		/// TelopNormal where none is named), its tween groups 0 (in) and 1 (out) and the parts it finds.
		/// </summary>
		private static GameObject Telops()
		{
			TelopManager manager = Part<TelopManager>( "TelopManager" );
			for( TelopManager.TYPE type = 0; type < TelopManager.TYPE.NUM; type++ ) {
				manager.m_PrefabList.Add( null );
			}
			Telop<Telop01>( manager, TelopManager.TYPE.TURN_START ).AddComponent<UILabel>();
			Telop<TelopItemUse>( manager, TelopManager.TYPE.ITEM_USE ).AddComponent<UISprite>();
			GameObject combo = Telop<TelopCombo>( manager, TelopManager.TYPE.COMBO );
			Child( combo, "Lbl_ComboNum" ).AddComponent<UILabel>();
			Child( combo, "Lbl_Score" ).AddComponent<UILabel>();
			foreach( TelopManager.TYPE hurry in new TelopManager.TYPE[] { TelopManager.TYPE.TURN_START_HARRY, TelopManager.TYPE.TURN_START_HARRY2 } ) {
				GameObject go = Telop<TelopHurry>( manager, hurry );
				foreach( string number in new string[] { "1", "2", "3" } ) {
					Child( go, number );
				}
			}
			Telop<TelopAnimator>( manager, TelopManager.TYPE.PERFECT );
			Telop<TelopAnimator104>( manager, TelopManager.TYPE.TURN_RECOVER );
			GameObject clear = Telop<TelopStageClear>( manager, TelopManager.TYPE.STAGE_CLEAR );
			foreach( string number in new string[] { "1", "2", "3", "4" } ) {
				Node( clear, "Telop_Area/" + number );
			}
			Child( Telop<TelopAreaClear>( manager, TelopManager.TYPE.AREA_CLEAR ), "Effect" ).AddComponent<EffectPlayer>();
			TelopTutoBonus bonus = Telop<TelopTutoBonus>( manager, TelopManager.TYPE.TUTO_BONUS ).GetComponent<TelopTutoBonus>();
			bonus.m_LBAto = Child( bonus.gameObject, "LBAto" );
			bonus.m_AtoNum = Child( bonus.m_LBAto, "AtoNum" ).AddComponent<UILabel>();
			bonus.m_LBLast = Child( bonus.gameObject, "LBLast" );
			for( TelopManager.TYPE type = TelopManager.TYPE.TURN_START; type < TelopManager.TYPE.NUM; type++ ) {
				if( manager.m_PrefabList[(int)type] == null ) {
					Telop<TelopNormal>( manager, type );
				}
			}
			return manager.gameObject;
		}

		/// <summary>
		/// A telop prefab of the type with its script and the tween groups it plays.
		/// </summary>
		private static GameObject Telop<T>( TelopManager manager, TelopManager.TYPE type ) where T : TelopBase
		{
			GameObject go = Prefab( "GameMain", "Telop" + type );
			go.AddComponent<T>();
			go.AddComponent<TweenPlay>();
			go.AddComponent<TweenScale>().tweenGroup = 0;
			go.AddComponent<TweenScale>().tweenGroup = 1;
			manager.m_PrefabList[(int)type] = go;
			return go;
		}

		/// <summary>
		/// GameUIManager with a prefab for each ELEMENT, named after it: the HUD and the windows that the steps open.
		/// </summary>
		private static GameObject GameUI()
		{
			GameUIManager manager = Part<GameUIManager>( "GameUIManager" );
			for( GameUIManager.ELEMENT e = 0; e < GameUIManager.ELEMENT.NUM; e++ ) {
				manager.m_PrefabList.Add( Prefab( "GameMain", e.ToString() ) );
			}
			Headder( manager.m_PrefabList[(int)GameUIManager.ELEMENT.HEADDER] );
			Footer( manager.m_PrefabList[(int)GameUIManager.ELEMENT.FOOTER] );
			GameObject message = manager.m_PrefabList[(int)GameUIManager.ELEMENT.TUTORIAL_MESSAGE];
			message.AddComponent<TweenPosition>();
			Child( message, "LblInfo" ).AddComponent<UILabel>();
			Child( manager.m_PrefabList[(int)GameUIManager.ELEMENT.TUTORIAL_ARROW], "arrow" ).AddComponent<UISprite>();
			Child( manager.m_PrefabList[(int)GameUIManager.ELEMENT.TELOP_REC], "Telop_REC" );
			manager.m_PrefabList[(int)GameUIManager.ELEMENT.TELOP_REC].AddComponent<TelopRec>();
			GameObject wall = manager.m_PrefabList[(int)GameUIManager.ELEMENT.GAME_WALL];
			wall.AddComponent<TweenAlpha>();
			wall.AddComponent<GameWall>();
			GameObject plate = ResultIcon();
			StageResult( manager.m_PrefabList[(int)GameUIManager.ELEMENT.RESULT_STAGE], plate );
			AreaResult( manager.m_PrefabList[(int)GameUIManager.ELEMENT.RESULT_AREA] );
			Continue( manager.m_PrefabList[(int)GameUIManager.ELEMENT.CONTINUE], plate );
			Pause( manager.m_PrefabList[(int)GameUIManager.ELEMENT.OPTION] );
			AreaReward( manager.m_PrefabList[(int)GameUIManager.ELEMENT.AREA_REWARD] );
			SaleWindow( manager.m_PrefabList[(int)GameUIManager.ELEMENT.SALE_INFO] );
			Items( manager.m_PrefabList[(int)GameUIManager.ELEMENT.ITEM_LIST], manager.m_PrefabList[(int)GameUIManager.ELEMENT.ITEM_USE],
				manager.m_PrefabList[(int)GameUIManager.ELEMENT.ITEM_BUY] );
			MainWindows( manager );
			return manager.gameObject;
		}

		/// <summary>
		/// The HUD's header: the turn and time counts, the telops, the hearts, the EX gauge, the used items' grid and
		/// the setting (pause) and focus buttons.
		/// </summary>
		private static void Headder( GameObject go )
		{
			GameHeadder headder = go.AddComponent<GameHeadder>();
			GameObject turn = Child( go, "Turn" );
			Anim<UILabel>( turn, "Text_TurnNumber" );
			Node( turn, "Text_TurnNumber_Shadow" ).AddComponent<UILabel>();
			GameObject time = Child( go, "Time" );
			foreach( string label in new string[] { "Text_TimeNumber", "Text_TimeNumber2" } ) {
				Anim<UILabel>( time, label );
				Node( time, label.Replace( "Number", "Number_Shadow" ) ).AddComponent<UILabel>();
			}
			headder.m_ActiveList = new List<GameObject> { turn, time };
			Node( go, "Telop_Mission" ).AddComponent<TweenPosition>();
			foreach( string telop in new string[] { "Telop_Cloth", "Telop_Dog", "Telop_ExHatsudou" } ) {
				Node( go, telop ).AddComponent<Animator>();
			}
			foreach( string label in new string[] { "Text_Bunshi", "Label_ToClear", "Text_Bunbo", "Lbl_Hatsudoutyuu" } ) {
				Node( go, label ).AddComponent<UILabel>();
			}
			Button( Node( go, "Button_Setting" ) );
			Button( Node( go, "Button_Focus" ) );
			GameObject hearts = Node( go, "BG_Hedder/HeartGroup" );
			hearts.AddComponent<Animator>();
			Node( hearts, "Rainbow_Mask" ).AddComponent<UIPanel>();
			Node( hearts, "Rainbow_Mask/RainbowAnimObj" ).AddComponent<Animator>();
			for( int i = 1; i <= 10; i++ ) {
				Anim<UISprite>( hearts, "Heart" + i );
			}
			headder.m_HeartMaskTex = new List<Texture2D>( new Texture2D[11] );
			headder.GridItem = Node( go, "GridItem" ).AddComponent<UIGrid>();
			headder.ItemBase = Prefab( "GameMain", "UseItemIcon" );
			headder.ItemBase.AddComponent<UISprite>();
			headder.ItemBase.AddComponent<TweenColor>();
			headder.SSEXGauge = Prefab( "GameMain", "SSEXGauge" );
			headder.SSEXGauge.AddComponent<UISprite>();
			headder.SSEXGauge.AddComponent<De_ExGaugeAnim>();
			foreach( string bar in new string[] { "Bar_Mask/Gauge_Red", "Bar_Mask/Gauge_Green" } ) {
				Node( headder.SSEXGauge, bar ).AddComponent<UISlider>();
			}
			foreach( string sprite in new string[] { "Bar_Mask/Bar_Rainbow 1", "Sprite_White", "Sprite_Zoom" } ) {
				Node( headder.SSEXGauge, sprite ).AddComponent<UISprite>();
			}
			Node( headder.SSEXGauge, "Lbl_Seishun" );
			Node( headder.SSEXGauge, "GameArrow" );
		}

		/// <summary>
		/// The HUD's footer: the stage title, the mission ticker, the counts, the route's OK/No buttons, the item
		/// button and the "!" item, and the sliding parts (check, dog gauge, timer, area rule) with their tweens.
		/// </summary>
		private static void Footer( GameObject go )
		{
			go.AddComponent<GameFooter>().AvatarArrow = Prefab( "GameMain", "AvatarArrow" );
			foreach( string label in new string[] { "Text_StageTitle", "Text_Mission", "Text_Score", "Text_GoldNumber", "Text_PuchiNumber", "Text_SeisyunNumber" } ) {
				Node( go, label ).AddComponent<UILabel>();
			}
			Button( Node( go, "Button_OK" ) );
			Button( Node( go, "Button_No" ) );
			GameObject item = Button( Node( go, "Button_Item" ) );
			Node( item, "Button_ItemBG/SprEx" );
			Button( Node( go, "UseItem" ) ).AddComponent<TweenPosition>();
			foreach( string part in new string[] { "BG_Footer/BG_Check", "BG_Footer/DogGauge", "BG_Footer/TimerRun", "BG_Footer/AreaRole" } ) {
				Node( go, part ).AddComponent<TweenPosition>();
			}
			Node( go, "BG_Footer/DogGauge/DogMask/Gauge" );
			Node( go, "BG_Footer/TimerRun" ).AddComponent<Animator>();
			Node( go, "BG_Footer/AreaRole/SprAreaRole" ).AddComponent<UISprite>();
		}

		/// <summary>
		/// The plate of a gathered item that the results list: its icon (from the balls' or the collection's atlas) and
		/// count.
		/// </summary>
		private static GameObject ResultIcon()
		{
			PltResultIcon plate = Part<PltResultIcon>( "PltResultIcon" );
			plate.m_AtlasList = new List<UIAtlas> { Part<UIAtlas>( "BallAtlas" ), Part<UIAtlas>( "CollectionAtlas" ) };
			plate.gameObject.AddComponent<UISprite>();
			plate.gameObject.AddComponent<Animator>();
			Child( plate.gameObject, "LblNum" ).AddComponent<UILabel>();
			return plate.gameObject;
		}

		/// <summary>
		/// The stage result: the labels it fills and those it counts up through their Animators, the mission stamps and the
		/// grid of the gathered items' plates.
		/// </summary>
		private static void StageResult( GameObject go, GameObject plate )
		{
			go.AddComponent<TweenScale>();
			WinStageResult win = go.AddComponent<WinStageResult>();
			foreach( string label in new string[] { "LblTitle", "LblStageName", "LblMission", "LblAttention" } ) {
				Child( go, label ).AddComponent<UILabel>();
			}
			foreach( string label in new string[] { "LblArea", "LblScoreAreaTotal", "LblStage", "LblScoreStageTotal", "LblGold", "LblGoldTotal", "LblChara_0",
				"LblChara_1", "LblChara_2", "LblTurn_0", "LblTurn_1", "LblTurn_2", "LblGrade_0", "LblGrade_1", "LblGrade_2", "LblPerfect_0",
				"LblPerfect_1", "LblPerfect_2" } ) {
				Anim<UILabel>( go, label );
			}
			foreach( string stamp in new string[] { "NonClearStamp", "ClearStamp", "ClearMark" } ) {
				Node( go, stamp + "/Stamp" ).AddComponent<UISprite>();
			}
			win.Grid = Child( go, "Grid" ).AddComponent<UIGrid>();
			win.PlatePrefab = plate;
		}

		/// <summary>
		/// The area result (GameSubAreaResult adds its script): the stage names and scores, the total that blinks,
		/// the ranking stamp and the share buttons.
		/// </summary>
		private static void AreaResult( GameObject go )
		{
			go.AddComponent<TweenScale>();
			Child( go, "LblTitle" ).AddComponent<UILabel>();
			Anim<UILabel>( go, "LblTotalScore" );
			for( int i = 0; i < 5; i++ ) {
				Child( go, "LblStage_" + i ).AddComponent<UILabel>();
				Child( go, "LblStageScore_" + i ).AddComponent<UILabel>();
			}
			Node( go, "RankTop/Stamp" ).AddComponent<UISprite>();
			Node( go, "RankTop" ).AddComponent<Animator>();
			GameObject share = Child( go, "base_share" );
			share.AddComponent<UIGrid>();
			foreach( string button in new string[] { "BtnFB", "BtnTwi", "BtnLine" } ) {
				Button( Child( share, button ) );
			}
		}

		/// <summary>
		/// WinContinue's pages: the game over (continue for jewels, by the ad, the give-up check), the same with an item to
		/// use, the failed mission (ticket retry), the give-up check (what would be lost: give up, or the failed mission's
		/// page) and the recording check.
		/// </summary>
		private static void Continue( GameObject go, GameObject plate )
		{
			WinContinue win = go.AddComponent<WinContinue>();
			string[][] pages = {
				new string[] { "BtnRetry", "BtnMovie", "BtnGiveUpSelect", "BtnJewelAdd", "close" },
				new string[] { "BtnItemUse", "BtnRetry", "BtnMovie", "BtnGiveUpSelect", "BtnJewelAdd" },
				new string[] { "BtnTicketRetry", "BtnTicketAdd", "BtnNext" },
				new string[] { "BtnGiveUp", "BtnRetrySelect", "close" },
				new string[] { "BtnYes", "BtnNo" } };
			win.Grid = new List<UIGrid>();
			for( int i = 0; i < pages.Length; i++ ) {
				GameObject page = Child( go, "Page" + i );
				foreach( string button in pages[i] ) {
					Button( Child( page, button ) );
				}
				foreach( string label in new string[] { "LblJewelNum", "LblGoldNum", "LblMovieNum" } ) {
					Child( page, label ).AddComponent<UILabel>();
				}
				win.Grid.Add( Child( page, "Grid" ).AddComponent<UIGrid>() );
				win.m_ActiveList.Add( page );
			}
			Child( win.m_ActiveList[0], "LblTitleGiveUpCheck" );
			Child( win.m_ActiveList[0], "LblTitleGameOver" );
			Node( win.m_ActiveList[1], "BtnItemUse/BtnSprItemUse/SprIcon" ).AddComponent<UISprite>();
			foreach( string label in new string[] { "LblItem", "LblNum" } ) {
				Child( win.m_ActiveList[1], label ).AddComponent<UILabel>();
			}
			foreach( string label in new string[] { "LblTicketNum", "LblMission" } ) {
				Child( win.m_ActiveList[2], label ).AddComponent<UILabel>();
			}
			foreach( string label in new string[] { "LblInfoTop", "LblInfoUnder", "LblGold" } ) {
				Child( win.m_ActiveList[3], label ).AddComponent<UILabel>();
			}
			// The editor bound the retry select to its handler; no script names it.
			EventDelegate.Add( win.m_ActiveList[3].transform.Find( "BtnRetrySelect" ).GetComponent<UIButton>().onClick, win.OnTapRetrySelect );
			win.ResultIconBase = plate;
		}

		/// <summary>
		/// The pause window (WinGameOption): resume, give up (a little break), the tutorial list, the move setting,
		/// the mission and the items in use.
		/// </summary>
		private static void Pause( GameObject go )
		{
			WinGameOption win = go.AddComponent<WinGameOption>();
			foreach( string button in new string[] { "BtnResume", "BtnGiveUp", "BtnTutorial", "BtnMove", "close" } ) {
				Button( Child( go, button ) );
			}
			Node( go, "PltMission/ClearMark" );
			Node( go, "PltMission/ClearDe" );
			Child( go, "LblMission" ).AddComponent<UILabel>();
			Child( go, "LblItemUse" ).AddComponent<UILabel>();
			win.Grid = Child( go, "Grid" ).AddComponent<UIGrid>();
			win.ItemBase = Prefab( "GameMain", "PltUseItem" );
			win.ItemBase.AddComponent<UISprite>();
			Node( win.ItemBase, "bg" ).AddComponent<UISprite>();
			Node( win.ItemBase, "bg/Lbl/LblAtTurn" ).AddComponent<UILabel>();
		}

		/// <summary>
		/// The item list (its scroll view, grid and jewel button), the item use window (its use button) and the buy
		/// window (the home's page and the stage's, each with its jewel and gold buttons), all with the item plate that
		/// PltItem fills: the icon with its count, the "not usable" mark, the name, level and text.
		/// </summary>
		private static void Items( GameObject list, GameObject use, GameObject buy )
		{
			GameObject plate = Button( Prefab( "GameMain", "PltItem" ) );
			Node( plate, "BtnItem/SprIcon" ).AddComponent<UISprite>();
			Node( plate, "BtnItem/SprIcon/LblNum" ).AddComponent<UILabel>();
			Node( plate, "BtnItem/SprNotUse" );
			Child( plate, "BtnDummy" );
			foreach( string label in new string[] { "LblName", "LblLv", "LblInfo" } ) {
				Child( plate, label ).AddComponent<UILabel>();
			}

			WinItemList win = list.AddComponent<WinItemList>();
			win.PlatePrefab = plate;
			GameObject scroll = Child( list, "Scroll" );
			scroll.AddComponent<UIPanel>();
			win.Scroll = scroll.AddComponent<UIScrollView>();
			win.Grid = Child( scroll, "Grid" ).AddComponent<UIGrid>();
			Child( list, "LblJewelNum" ).AddComponent<UILabel>();
			Button( Child( list, "BtnJewelAdd" ) );
			Button( Child( list, "close" ) );

			use.AddComponent<WinItemUse>().PlatePrefab = plate;
			Child( use, "LblTitle" ).AddComponent<UILabel>();
			Button( Child( use, "BtnUse" ) );
			Button( Child( use, "close" ) );

			WinItemBuy shop = buy.AddComponent<WinItemBuy>();
			shop.platebaseHome = plate;
			shop.Grid = new List<UIGrid>();
			for( int i = 0; i < 2; i++ ) {
				GameObject page = Child( buy, "Page" + i );
				GameObject grid = Child( page, "Grid" );
				shop.Grid.Add( grid.AddComponent<UIGrid>() );
				Button( Child( grid, "BtnJewel" ) );
				Button( Child( grid, "BtnGold" ) );
				shop.m_ActiveList.Add( page );
			}
			Child( buy, "base" );
			foreach( string label in new string[] { "LblTitle", "LblJewelPrice", "LblGoldPrice", "LblJewelNum", "LblGoldNum" } ) {
				Child( buy, label ).AddComponent<UILabel>();
			}
			Button( Child( buy, "BtnJewelAdd" ) );
			Button( Child( buy, "close" ) );
		}

		/// <summary>
		/// A widget that blinks through an Animator.
		/// </summary>
		private static T Anim<T>( GameObject parent, string path ) where T : Component
		{
			GameObject go = Node( parent, path );
			go.AddComponent<Animator>();
			return go.AddComponent<T>();
		}

		/// <summary>
		/// The named part at the path under the parent ("a/b/c"), made where it is missing.
		/// </summary>
		private static GameObject Node( GameObject parent, string path )
		{
			foreach( string name in path.Split( '/' ) ) {
				Transform child = parent.transform.Find( name );
				parent = child != null ? child.gameObject : Child( parent, name );
			}
			return parent;
		}

		/// <summary>
		/// The scene's EffectManager with its effect parts (placed, moving) and a blank effect for each effect type.
		/// </summary>
		private static void PlaceEffects()
		{
			EffectManager effects = Root<EffectManager>( "EffectManager" );
			effects.m_PrefabEffectParts = Part<EffectParts>( "EffectParts" ).gameObject;
			effects.m_PrefabEffectPartsMove = Part<EffectPartsMove>( "EffectPartsMove" ).gameObject;
			effects.m_PrefabList = Parts( Prefab( "GameMain", "EffectModel" ), System.Enum.GetNames( typeof( GameDef.EffectType ) ).Length );
		}
	}
}
