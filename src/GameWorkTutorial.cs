/*
 * Drives the in-game tutorials: scripted guide messages for the stages of area 1, and tutorial
 * pages chosen from a TSV table. SetupMessage builds a list of step-tagged message entries for the
 * current stage, skips entries whose steps the game status already records as cleared, and may
 * mark an L-shaped forced route on the map toward a target cell. Callers then poll by trigger:
 * IsExistMessage or IsExistWindow checks for a pending entry, OpenTutorialMessage shows one line
 * per call, and ProgressNext records the step and moves on. Shared fields also hold the
 * highlighted cell, the cursor cells, the item permissions and the on-screen arrow button.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GameWorkTutorial {
	// 必要なデータ
	[SerializeField] List<TutoData>		m_TutoMessageList;	// メッセージリスト
	/// <summary>
	/// Index of the entry in m_TutoMessageList that is waiting to be shown; once it equals the list
	/// count, GetCurrentMessage yields null.
	/// </summary>
	[SerializeField] int				m_CurrentIndex;		// メッセージ再生位置
	/// <summary>
	/// Index of the next line within the current entry's Message list; OpenTutorialMessage advances
	/// it and ProgressNext resets it to 0.
	/// </summary>
	[SerializeField] int				m_SubStep;		// メッセージ再生位置
	/// <summary>
	/// Tutorial page entries built by SetupWindow, one per trigger, whose Message lists hold
	/// tutorial IDs rather than display text.
	/// </summary>
	[SerializeField] List<TutoData>		m_TutoWindowList;	// メッセージリスト

	[SerializeField] GameDef.TutorialType m_TutorialType;
	/// <summary>
	/// Map attribute ID of the cell the tutorial points at; 0 means none, and SetForceRoute then
	/// builds no route.
	/// </summary>
	[SerializeField] int				m_TutorialAtrID;
	/// <summary>
	/// Up to eight cursor cells; the stage setups fill slots from 0 upward, and 0 marks an empty
	/// slot.
	/// </summary>
	[SerializeField] int[]				m_TutorialCursorAtrID = new int[ 8 ];
	[SerializeField] float				m_TutorialY;
	[SerializeField] bool				m_UseItem;					// 強制アイテム表示をするかどうか
	[SerializeField] bool				m_PermitItem;				// アイテム使用許可
	[SerializeField] GameDef.ItemType	m_TutorialItemID;			// チュートリアル アイテムID

	[SerializeField] bool				m_CursorUIVisible;
	[SerializeField] ButtonBase			m_CursorUIBtn;

	[SerializeField] bool				m_ForceRoute;
	[SerializeField] List<int>			m_ForceRouteList;

	[SerializeField] bool				m_ClearArea_1;

	[SerializeField] int				m_MessageNum;

	/// <summary>
	/// Area 1 is the tutorial area; SetupMessage makes the same test before it builds any messages.
	/// </summary>
	public bool IsTutorial() {
		return( GameStageData.Instance.AreaID == 1 );
	}

	public int GetTutorialAtrID() {
		return m_TutorialAtrID;
	}

	public void ClearTutorialAtrID() {
		m_TutorialAtrID = 0;
	}

	/// <summary>
	/// i must lie in 0..7, because the array has a fixed length of 8 and no bounds check is made
	/// here.
	/// </summary>
	public int GetTutorialCursorAtrID( int i ) {
		return m_TutorialCursorAtrID[ i ];
	}

	public void SetTutorialCursorAtrID( int i, int _AtrID ) {
		m_TutorialCursorAtrID[ i ] = _AtrID;
	}

	public void ClearTutorialCursorAtrID() {
		for( int i = 0; i < m_TutorialCursorAtrID.Length; i++ ) {
			m_TutorialCursorAtrID[ i ] = 0;
		}
	}

	public float GetTutorialY() {
		return m_TutorialY;
	}

	public void SetTutorialY( float f ) {
		m_TutorialY = f;
	}

	// アイテム表示が有効な状態かどうか ( チュートリアルステップによって一人でに有効化される状態なのでチュートリアル用アイテムによって明示的に有効化されているわけじゃないから注意 ( ※ IsPermitItem() ) )
	public bool IsUseItem() {
		// With no tutorial item assigned, item display is off no matter what m_UseItem holds.
		if( m_TutorialItemID == GameDef.ItemType.I_000 ) {
			return false;
		}

		return m_UseItem;
	}

	public void SetUseItemEnable() {
		m_UseItem = true;
	}

	public void SetUseItemDisable() {
		m_UseItem = false;
	}

	// アイテム使用許可が明示的に下りているかどうか ( ※ IsUseItem() )
	public bool IsPermitItem() {
		return m_PermitItem;
	}

	public void SetPermitItemEnable() {
		m_PermitItem = true;
	}

	public void SetPermitItemDisable() {
		m_PermitItem = false;
	}

	// 指定されているアイテムのアトリビュートID
	public string GetForceItem() {
		if( m_TutorialItemID == GameDef.ItemType.I_000 ) {
			return null;
		}

		// The item enum's integer is padded to two digits, so an integer of 2 gives "I_02" and 12
		// gives "I_12".
		return "I_" + string.Format( "{0:00}", ( int )m_TutorialItemID );
	}

	/// <summary>
	/// The button is stored before CursorUIInit runs, because CursorUIInit returns early while
	/// m_CursorUIBtn is null.
	/// </summary>
	public void SetCursorUI( ButtonBase _BB ) {
		m_CursorUIVisible = true;
		m_CursorUIBtn = _BB;

		CursorUIInit( _BB );
	}

	public void ClearCursorUI() {
		m_CursorUIVisible = false;
		
		CursorUIClear();
	}

	// 経路を強制するかどうか
	public bool IsForceRoute() {
		return m_ForceRoute;
	}

	public void ClearForceRoute() {
		m_ForceRoute = false;
	}

	public List<int> ForceRouteList {
		get{
			return m_ForceRouteList;
		}
	}

	public bool ClearArea_1 {
		set{
			m_ClearArea_1 = value;
		}
		get{
			return m_ClearArea_1;
		}
	}

	public int MessageNum {
		set{
			m_MessageNum = value;
		}
		get{
			return m_MessageNum;
		}
	}

	/// <summary>
	/// Returns true at most once per save: only when the save flag is unset, a G_012 gimmick exists
	/// on the map and the game status reports damage. The flag is written before returning, so
	/// later calls return false.
	/// </summary>
	public bool ExecOnsenTutorial() {
		if( AppSave.Doc.GetOnsenTutorial() == true ) {
			return false;
		}

		int AtrID = SingletonMonoBehaviour <GameMainData>.Instance.m_GameWorkGimmick.FindGimmickAtrID( GameDef.MapObjGimmick.G_012 );
		if( AtrID <= 0 ) {
			return false;
		}

		if( SingletonMonoBehaviour <GameMainData>.Instance.m_GameWorkGameStatus.IsDamage() == false ) {
			return false;
		}

		// The gimmick cell becomes both the pointed-at cell and cursor slot 0, with a fixed Y of
		// 2.0.
		m_TutorialAtrID		= AtrID;
		m_TutorialCursorAtrID[ 0 ] = AtrID;
		m_TutorialY			= 2.0f;

		AppSave.Doc.SetOnsenTutorial( true );

		return true;
	}

	/// <summary>
	/// Undoes only the three values ExecOnsenTutorial set; the save flag stays set.
	/// </summary>
	public void TermOnsenTutorial() {
		m_TutorialAtrID	= 0;
		m_TutorialCursorAtrID[ 0 ] = 0;
		m_TutorialY		= 0.0f;
	}

	// 初期化
	public void Init() {
		// Puts the tutorial back to no type, no item (I_000), no target cell and no forced route,
		// with fresh empty message and route lists for the setup methods to fill.
		m_TutorialType = GameDef.TutorialType.None;
		m_TutoMessageList = new List<TutoData>();

		m_TutorialAtrID		= 0;
		m_TutorialY			= 0.0f;

		m_UseItem = false;
		m_PermitItem = false;

		m_CursorUIVisible = false;
		m_CursorUIBtn = null;

		m_ForceRoute		= false;
		m_ForceRouteList	= new List<int>();

		m_TutorialAtrID		= 0;
		m_TutorialY			= 0.0f;

		m_TutorialItemID	= GameDef.ItemType.I_000;

		m_MessageNum		= 0;
	}

	public void Release() {

	}

	public void Clear() {
		
	}

	public void SetupMessage() {
		// Only area 1 has scripted messages; in other areas the list stays as it was before this
		// call.
		if( GameStageData.Instance.AreaID == 1 ) {
			GameSaveData saveData = SingletonMonoBehaviour <GameSave>.Instance.GetData;

			switch( GameStageData.Instance.StageID ) {
			case 1:
				SetupStage_1();
				break;
			case 2:
				SetupStage_2();
				break;
			case 3:
				// On stage 3 the first attempt (RetryNum 0) gets the dead-end version, and any
				// retry gets the item version.
				if( saveData.RetryNum == 0 ) {
					SetupStage_3_1();
				} else {
					SetupStage_3_2();
				}
				break;
			case 4:
				SetupStage_4();
				break;
			case 5:
				SetupStage_5();
				break;
			}
			
			// Counts the leading entries whose steps are already cleared. For example, with
			// entries for steps 1 to 6 and steps 1 and 2 recorded as cleared, m_CurrentIndex ends
			// at 2, the step-3 entry.
			m_CurrentIndex = 0;
			
			// 今回の再生位置を計算
			foreach( var tutoData in m_TutoMessageList ) {
				// メッセージに対応する必要のないステップならスルー
				if( tutoData.Step == 0 ) {
					// An entry with step 0 ends the scan and leaves m_CurrentIndex on that entry.
					break;
				}
				
				// まだクリアしてない所が現在位置
				if( SingletonMonoBehaviour <GameMainData>.Instance.m_GameWorkGameStatus.IsTutorialStep( ( GameDef.TutorialStep )tutoData.Step ) == false ) {
					break;
				}
				m_CurrentIndex++;
			}
			
			// Runs after the stage setup, so the m_TutorialAtrID set there decides whether a route
			// is marked.
			SetForceRoute();
		}
	}

	private void SetupStage_1() {
		AppData.Doc.SetTutorial( true );
		AppData.Doc.SetTutorialAndroidEscape( false );

		m_TutorialType = GameDef.TutorialType.Tutorial_1;
		// The target and cursor are set only until step 1 is cleared; after that m_TutorialAtrID
		// keeps its earlier value.
		if( SingletonMonoBehaviour <GameMainData>.Instance.m_GameWorkGameStatus.IsTutorialStep( GameDef.TutorialStep.Step_1 ) == false ) {
			m_TutorialAtrID	= GameMapAtr.CellXYToAtrID( 0, 1 );
			m_TutorialCursorAtrID[ 0 ] = GameMapAtr.CellXYToAtrID( 0, 1 );
			m_TutorialY		= 1.0f;
		}
		
		// Each AddTuto opens an entry for a step and trigger, and the AddTutoMessage calls after
		// it append lines to that entry.
		AddTuto( m_TutoMessageList, 1, GameDef.TutorialTrigger.StartTapRoute );
		AddTutoMessage( m_TutoMessageList, "まずは移動してみよう！\nボクから矢印のマスまで\n指をスライドさせてね！" );

		AddTuto( m_TutoMessageList, 2, GameDef.TutorialTrigger.AfterTapRoute );
		AddTutoMessage( m_TutoMessageList, "引いた線の先端を\nタップすると移動するよ！" );
		
		AddTuto( m_TutoMessageList, 3, GameDef.TutorialTrigger.FocusGate );
		AddTutoMessage( m_TutoMessageList, "OK！ よくできました！\n次はゲートを開けてみよう！" );
		AddTutoMessage( m_TutoMessageList, "ゲートを開けるには\n青春仲間を集めるのさ！" );

		AddTuto( m_TutoMessageList, 4, GameDef.TutorialTrigger.FocusNakama );
		AddTutoMessage( m_TutoMessageList, "あそこにいる\n青春仲間をつかまえてみて！" );

		AddTuto( m_TutoMessageList, 5, GameDef.TutorialTrigger.AfterTapRoute );
		AddTutoMessage( m_TutoMessageList, "ここに示された人数、\n青春仲間をつかまえると\nゲートが開くんだ！" );

		AddTuto( m_TutoMessageList, 6, GameDef.TutorialTrigger.AfterCharaMove );
		AddTutoMessage( m_TutoMessageList, "OK！ よくできました！\nこれでゲートが開いてゴールさ！\nターンがあるうちに次に進もう！" );
	}

	private void SetupStage_2() {
		AppData.Doc.SetTutorial( true );
		AppData.Doc.SetTutorialAndroidEscape( false );

		m_TutorialType = GameDef.TutorialType.Tutorial_2;
		if( SingletonMonoBehaviour <GameMainData>.Instance.m_GameWorkGameStatus.IsTutorialStep( GameDef.TutorialStep.Step_1 ) == false ) {
			// Three cursor cells mark a path through slots 0 to 2, and the pointed-at cell is the
			// first of them.
			m_TutorialAtrID			= GameMapAtr.CellXYToAtrID( 2, -1 );
			m_TutorialCursorAtrID[ 0 ]		= GameMapAtr.CellXYToAtrID( 2, -1 );
			m_TutorialCursorAtrID[ 1 ]		= GameMapAtr.CellXYToAtrID( 2, -3 );
			m_TutorialCursorAtrID[ 2 ]		= GameMapAtr.CellXYToAtrID( 1, -4 );
			m_TutorialY		= 4.0f;
		}
		
		AddTuto( m_TutoMessageList, 1, GameDef.TutorialTrigger.StartTapRoute );
		AddTutoMessage( m_TutoMessageList, "列が長くなるとパワーアップ！\n青春仲間が3人増えるたびに\n僕の歩数が1歩アップするよ！" );
		
		AddTuto( m_TutoMessageList, 2, GameDef.TutorialTrigger.AfterCharaMove );
		AddTutoMessage( m_TutoMessageList, "これで歩数が1歩増えたよ！\n残りの仲間も列に加えて\nゴールを目指そう！" );
		AddTutoMessage( m_TutoMessageList, "でも自分の列に突っ込むような\n移動をすると列が途中で\n切れてしまうから注意！" );
	}

	private void SetupStage_3_1() {
		AppData.Doc.SetTutorial( true );
		AppData.Doc.SetTutorialAndroidEscape( false );
		
		m_TutorialType = GameDef.TutorialType.Tutorial_3;
		
		AddTuto( m_TutoMessageList, 1, GameDef.TutorialTrigger.StartTapRoute );
		AddTutoMessage( m_TutoMessageList, "それじゃあ\nゲートを開けるために\n青春仲間を集めてみよう！" );
		
		AddTuto( m_TutoMessageList, 2, GameDef.TutorialTrigger.StartTapRoute );
		AddTutoMessage( m_TutoMessageList, "しまった！行き止まりだ！\nこのままじゃ列を切るしか\n脱出する方法がないぞ……！" );
		AddTutoMessage( m_TutoMessageList, "しかたがない！\nここはいったん列を切って\n脱出しよう……" );

		AddTuto( m_TutoMessageList, 3, GameDef.TutorialTrigger.AfterCharaMove );
		AddTutoMessage( m_TutoMessageList, "列が切れると、せっかく増やした\n青春仲間がいなくなり、\n歩数も減ってしまうんだ……" );
		AddTutoMessage( m_TutoMessageList, "でも今回は\nトクベツにノーカウント！\nもういっかいチャレンジだ！" );
	}

	private void SetupStage_3_2() {
		AppData.Doc.SetTutorial( true );
		AppData.Doc.SetTutorialAndroidEscape( false );
		
		m_TutorialType = GameDef.TutorialType.Tutorial_3;

		// Item use is permitted up front only when step 5 is already cleared.
		if( SingletonMonoBehaviour <GameMainData>.Instance.m_GameWorkGameStatus.IsTutorialStep( GameDef.TutorialStep.Step_5 ) == true ) {
			m_PermitItem = true;
		}

		// Assigning I_002 makes IsUseItem able to return true and makes GetForceItem return an ID
		// for this stage.
		m_TutorialItemID = GameDef.ItemType.I_002;
		
		AddTuto( m_TutoMessageList, 1, GameDef.TutorialTrigger.StartTapRoute );
		AddTutoMessage( m_TutoMessageList, "もう一度、\nゲートを開けるために\n青春仲間を集めてみよう！" );
		
		// Steps jump from 1 to 4 here, so the scan in SetupMessage walks entries tagged 1, 4, 5, 6
		// and 7.
		AddTuto( m_TutoMessageList, 4, GameDef.TutorialTrigger.StartTapRoute );
		AddTutoMessage( m_TutoMessageList, "さっきみたいに困ったとき、\n頼りになるのがアイテムさ！\nアイテムの使い方を紹介するよ！" );
		AddTutoMessage( m_TutoMessageList, "左下にある\nアイテムボタンを押そう！" );

		AddTuto( m_TutoMessageList, 5, GameDef.TutorialTrigger.ItemListWindow );
		AddTutoMessage( m_TutoMessageList, "行き止まりに入ってしまったら\n『磁石』を使うといいんだ！\n『磁石』を押してね！" );

		AddTuto( m_TutoMessageList, 6, GameDef.TutorialTrigger.ItemBuyWindow );
		AddTutoMessage( m_TutoMessageList, "今回は特別に\n購入用の宝石をプレゼント！\nこれで『磁石』を買ってみよう！" );

		AddTuto( m_TutoMessageList, 7, GameDef.TutorialTrigger.AfterItemUse );
		AddTutoMessage( m_TutoMessageList, "これで引き返しても\n列を切る心配がなくなったよ！\n行き止まりから脱出しよう！" );
		AddTutoMessage( m_TutoMessageList, "ほかにもベンリな\nアイテムがもりだくさん！\n困った時は使ってみてね！" );
	}
	
	private void SetupStage_4() {
		AppData.Doc.SetTutorial( true );
		// Stages 4 and 5 pass true here, while stages 1 to 3 pass false.
		AppData.Doc.SetTutorialAndroidEscape( true );
		
		m_TutorialType = GameDef.TutorialType.Tutorial_4;
		
		m_PermitItem = true;
		
		AddTuto( m_TutoMessageList, 1, GameDef.TutorialTrigger.FocusBall );
		AddTutoMessage( m_TutoMessageList, "あ、あれは青春玉だ！\n取ってみよう！" );
		
		AddTuto( m_TutoMessageList, 2, GameDef.TutorialTrigger.AfterTapRoute );
		AddTutoMessage( m_TutoMessageList, "青春玉を取ると、\nこの青春ゲージがたまるよ！" );
		AddTutoMessage( m_TutoMessageList, "そして青春ゲージが満タンに\nなるとスゴイことがおこるんだ！\nためしてみよう！" );

		AddTuto( m_TutoMessageList, 3, GameDef.TutorialTrigger.AfterEXPMode );
		AddTutoMessage( m_TutoMessageList, "青春エキスプレスモード発動！\n今なら無敵で、さらに好きなだけ\n歩くことができるんだ！" );
		AddTutoMessage( m_TutoMessageList, "でも効果は1ターンだけで\nタイムリミットもあるから\nあわてず急いでルートを引こう！" );
		
		AddTuto( m_TutoMessageList, 4, GameDef.TutorialTrigger.AfterGateOpen );
		AddTutoMessage( m_TutoMessageList, "青春玉はアイテムを\n強化する材料にもなるから\n忘れずに集めよう！" );
	}
	
	private void SetupStage_5() {
		AppData.Doc.SetTutorial( true );
		AppData.Doc.SetTutorialAndroidEscape( true );
		
		m_TutorialType = GameDef.TutorialType.Tutorial_5;

		m_PermitItem = true;
		
		AddTuto( m_TutoMessageList, 1, GameDef.TutorialTrigger.StartTapRoute );
		AddTutoMessage( m_TutoMessageList, "さあ！ここまでのアドバイスを元に\n自由にプレイしてみよう！\nレッツ！ エキスプレス！" );
	}

	/// <summary>
	/// Entries are appended in call order, which is the order that SetupMessage scans and
	/// ProgressNext walks.
	/// </summary>
	private void AddTuto( List<TutoData> _List, int _Step, GameDef.TutorialTrigger _Trigger ) {
		TutoData tutoData = new TutoData();
		tutoData.Step = _Step;
		tutoData.Trigger = _Trigger;
		
		_List.Add( tutoData );
	}

	private void AddTutoMessage( List<TutoData> _List, string _Message ) {
		// A line added before any AddTuto call has no entry to join and is dropped.
		if( _List.Count == 0 ) {
			return;
		}
		
		_List[ _List.Count - 1 ].Message.Add( _Message );
	}

	/// <summary>
	/// Builds an L-shaped path from the first C_001 character to m_TutorialAtrID: along the
	/// character's row to the target column, then along that column to the target row. Each cell is
	/// added to m_ForceRouteList and flagged ForceRoute on the map.
	/// </summary>
	private void SetForceRoute() {
		m_ForceRouteList.Clear();

		if( m_TutorialAtrID == 0 ) {
			return;
		}

		int TargetCellX;
		int TargetCellY;
		GameMapAtr.AtrIDToCellXY( m_TutorialAtrID, out TargetCellX, out TargetCellY );

		int HitAtrID = 0;
		// Only the first character of type C_001 gives the starting cell; if there is none,
		// HitAtrID stays 0 and no route is made.
		for( int i = 0; i < SingletonMonoBehaviour <GameMainData>.Instance.m_GameWorkChara.GetGWCharaNum(); i++ ) {
			GameWorkChara.GWChara gwChara = SingletonMonoBehaviour <GameMainData>.Instance.m_GameWorkChara.GetGWChara( i );
			if( gwChara.m_Enum != GameDef.MapObjChara.C_001 ) {
				continue;
			}
			
			HitAtrID = gwChara.m_AtrID;
			break;
		}
		
		if( HitAtrID == 0 ) {
			return;
		}

		int BaseCellX;
		int BaseCellY;
		GameMapAtr.AtrIDToCellXY( HitAtrID, out BaseCellX, out BaseCellY );
		
		// Each step is +1 or -1 toward the target, so both loops reach the target coordinate
		// exactly.
		int xDir = 1;
		if( BaseCellX > TargetCellX ) {
			xDir = -1;
		}

		int yDir = 1;
		if( BaseCellY > TargetCellY ) {
			yDir = -1;
		}
		
		// The starting cell is included. For example, from (0,0) to (2,-1) the row pass adds
		// (0,0), (1,0) and (2,0), and the column pass adds (2,-1).
		for( int x = BaseCellX; ; x += xDir ) {
			int AtrID = GameMapAtr.CellXYToAtrID( x, BaseCellY );
			m_ForceRouteList.Add( AtrID );
			SingletonMonoBehaviour <GameMainData>.Instance.m_GameMapAtr.SetMapAtrFlagsOn( AtrID, GameMapAtr.AtrFlags.ForceRoute );
			if( x == TargetCellX ) {
				break;
			}
		}
		
		if( BaseCellY != TargetCellY ) {
			// Starts one past the base row because the row pass already added the corner cell.
			for( int y = BaseCellY + yDir; ; y += yDir ) {
				int AtrID = GameMapAtr.CellXYToAtrID( TargetCellX, y );
				m_ForceRouteList.Add( AtrID );
				SingletonMonoBehaviour <GameMainData>.Instance.m_GameMapAtr.SetMapAtrFlagsOn( AtrID, GameMapAtr.AtrFlags.ForceRoute );
				if( y == TargetCellY ) {
					break;
				}
			}
		}
		
		// Set only when a path was actually built; the early returns leave the flag unchanged.
		m_ForceRoute = true;
	}

	/// <summary>
	/// Called after the current entry has been shown. It records the entry's step in the game
	/// status so a later SetupMessage skips it, then moves to the next entry and its first line.
	/// </summary>
	public void ProgressNext() {
		TutoData tutoData = GetCurrentMessage();
		if( tutoData == null ) {
			return;
		}
		
		if( tutoData.Step != 0 ) {
			// チュートリアルステップを進めてあげる
			SingletonMonoBehaviour <GameMainData>.Instance.m_GameWorkGameStatus.SetTutorialStep( ( GameDef.TutorialStep )tutoData.Step );
		}
		
		m_CurrentIndex++;
		m_SubStep = 0;
	}

	/// <summary>
	/// Only the current entry is checked, so messages play strictly in list order even if a later
	/// entry's trigger fires first.
	/// </summary>
	public bool IsExistMessage( GameDef.TutorialTrigger _Trigger ) {
		TutoData tutoData = GetCurrentMessage();
		if( tutoData == null ) {
			return false;
		}
		
		return( tutoData.Trigger == _Trigger );
	}

	private TutoData GetCurrentMessage() {
		if( m_CurrentIndex >= m_TutoMessageList.Count ) {
			return null;
		}
		
		return m_TutoMessageList[ m_CurrentIndex ];
	}

	/// <summary>
	/// Shows the next line of the current entry and returns true. It returns false when there is no
	/// entry or all of its lines were shown, which leaves ProgressNext to the caller.
	/// </summary>
	public bool OpenTutorialMessage() {
		TutoData tutoData = GetCurrentMessage();
		if( tutoData == null ) {
			return false;
		}

		if( m_SubStep >= tutoData.Message.Count ) {
			return false;
		}
		
		WinTutorialMessage winTutorialMessage = SingletonMonoBehaviour <GameMainData>.Instance.GetGameUIManager().GetClass <WinTutorialMessage>();
		if( winTutorialMessage == null ) {
			// A newly created window gets its text with false; only a window that already exists
			// can receive true.
			GameObject obj = SingletonMonoBehaviour <GameMainData>.Instance.GetGameUIManager().Create( GameUIManager.ELEMENT.TUTORIAL_MESSAGE );
			winTutorialMessage = obj.AddComponent <WinTutorialMessage>();
			winTutorialMessage.SetText( tutoData.Message[ m_SubStep ], false );
		} else {
			winTutorialMessage.Open();
			// The second SetText argument is true in three cases only: stage 2 after step 1 with
			// MessageNum 1; stage 3 with retry count 0, step 1 cleared, step 2 not cleared and
			// MessageNum 0; and stage 4 between steps 2 and 3 with MessageNum 1. MessageNum is
			// read through GameMainData's m_GameWorkTutorial.
			if( ( GameStageData.Instance.StageID == 2 &&
			     SingletonMonoBehaviour <GameMainData>.Instance.m_GameWorkGameStatus.IsTutorialStep( GameDef.TutorialStep.Step_1 ) == true &&
			     SingletonMonoBehaviour <GameMainData>.Instance.m_GameWorkTutorial.MessageNum == 1 ) ||
			    ( GameStageData.Instance.StageID == 3 &&
			     SingletonMonoBehaviour <GameMainData>.Instance.m_GameWorkGameStatus.GetRetryNum() == 0 &&
			     SingletonMonoBehaviour <GameMainData>.Instance.m_GameWorkGameStatus.IsTutorialStep( GameDef.TutorialStep.Step_1 ) == true &&
			     SingletonMonoBehaviour <GameMainData>.Instance.m_GameWorkGameStatus.IsTutorialStep( GameDef.TutorialStep.Step_2 ) == false &&
			     SingletonMonoBehaviour <GameMainData>.Instance.m_GameWorkTutorial.MessageNum == 0 ) ||
			    ( GameStageData.Instance.StageID == 4 &&
			     SingletonMonoBehaviour <GameMainData>.Instance.m_GameWorkGameStatus.IsTutorialStep( GameDef.TutorialStep.Step_2 ) == true &&
			     SingletonMonoBehaviour <GameMainData>.Instance.m_GameWorkGameStatus.IsTutorialStep( GameDef.TutorialStep.Step_3 ) == false &&
			     SingletonMonoBehaviour <GameMainData>.Instance.m_GameWorkTutorial.MessageNum == 1 ) ) {
				winTutorialMessage.SetText( tutoData.Message[ m_SubStep ], true );
			} else {
				winTutorialMessage.SetText( tutoData.Message[ m_SubStep ], false );
			}
		}
		
		m_SubStep++;
		return true;
	}
	
	/// <summary>
	/// Returns false when no message window exists yet.
	/// </summary>
	public bool IsOpenTutorialMessage() {
		WinTutorialMessage winTutorialMessage = SingletonMonoBehaviour <GameMainData>.Instance.GetGameUIManager().GetClass <WinTutorialMessage>();
		if( winTutorialMessage == null ) {
			return false;
		}

		return winTutorialMessage.IsActive();
	}


	/// <summary>
	/// Creates the arrow UI the first time it is needed and otherwise re-initialises the existing
	/// arrow on the given button.
	/// </summary>
	public void CursorUIInit( ButtonBase bb ) {
		if( m_CursorUIBtn == null ) return;

		GameArrow gameArrow = SingletonMonoBehaviour <GameMainData>.Instance.GetGameUIManager().GetClass <GameArrow>();
		if( gameArrow == null ) {
			GameObject obj = SingletonMonoBehaviour <GameMainData>.Instance.GetGameUIManager().Create( GameUIManager.ELEMENT.TUTORIAL_ARROW );
			gameArrow = obj.AddComponent <GameArrow>();
			gameArrow.ArrowInit( bb );
		} else {
			gameArrow.ArrowInit( bb );
		}
	}

	/// <summary>
	/// Only hides an existing arrow and creates nothing.
	/// </summary>
	public void CursorUIClear() {

		GameArrow gameArrow = SingletonMonoBehaviour <GameMainData>.Instance.GetGameUIManager().GetClass <GameArrow>();
		if( gameArrow == null ) {
			return;
		}
		gameArrow.ArrowActive( false );
	}

	/// <summary>
	/// Collects the unseen tutorial pages for this map from the tutorial TSV, sorts them and groups
	/// them by trigger into m_TutoWindowList.
	/// </summary>
	public void SetupWindow() {
		
		List<TutoInfo> tutoList = new List<TutoInfo>();
		{
			TsvTblTutorial tsv = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblTutorial, TsvRecTutorial>( false );
			foreach( var rec in tsv.m_data ) {
				// Records without a StageID are skipped; an empty or "-" StageID applies to every
				// stage, and any other value must equal the current MapCode.
				if( rec.StageID == null ) continue;
				if( string.Empty == rec.StageID || "-" == rec.StageID ) {
				} else {
					if( GameStageData.Instance.MapCode.Equals( rec.StageID ) == false ) {
						continue;
					}
				}
				// The number after "TU_" (0 if it cannot be read) is the key for the saved
				// already-seen flag.
				int Num = StringConvert.GetSym2Int( rec.TutorialID, "TU_", 0 );
				if( AppSave.Doc.IsTutorial( Num ) == true ) {
					continue;
				}
				// Trigger labels not listed below fall back to AfterGameStart.
				GameDef.TutorialTrigger timing = GameDef.TutorialTrigger.AfterGameStart;
				switch( rec.Trigger ) {
					case "交差に注意テロップ表示直後":	timing = GameDef.TutorialTrigger.AfterCautionCross;	break;
					case "ステージ開始直後":			timing = GameDef.TutorialTrigger.AfterGameStart;	break;
					case "ゲートオープン直後":			timing = GameDef.TutorialTrigger.AfterGateOpen;		break;
					case "コレクション演出直後":		timing = GameDef.TutorialTrigger.AfterCollection;	break;
					case "課金アイテムエントリー演出直後":	timing = GameDef.TutorialTrigger.AfterKakinItem; break;
					case "ハートが減る経路を引いた直後":timing = GameDef.TutorialTrigger.AfterCautionDamage;break;
					case "ターン開始直後":				timing = GameDef.TutorialTrigger.AfterTurnStart;	break;
				}
				TutoInfo info = new TutoInfo();
				info.TuID = rec.TutorialID;
				info.Trigger = timing;
				info.Order = rec.Order;
				tutoList.Add( info );
			}
		}
		if( tutoList.Count > 1 ) {
			// Sorts by trigger enum value, then by Order, so pages under one trigger follow the
			// table's Order; for example, Orders 3 and 1 under the same trigger end up as 1, 3.
			tutoList.Sort( delegate( TutoInfo a, TutoInfo b )
               {
					int comp = a.Trigger - b.Trigger;
					if( comp != 0 ) return comp;
					return a.Order - b.Order;
				});
		}
		if( tutoList.Count > 0 ) {

			foreach( var info in tutoList ) {
				EntryTutoWindow( m_TutoWindowList, info.Trigger, info.TuID );
			}
		}
	}

	/// <summary>
	/// Keeps one entry per trigger: an ID joins the existing entry for its trigger, or else goes
	/// into a new step-0 entry.
	/// </summary>
	private void EntryTutoWindow( List<TutoData> _List, GameDef.TutorialTrigger _Trigger, string _ID ) {
		foreach( var tutoData in _List ) {
			if( tutoData.Trigger == _Trigger ) {
				tutoData.Message.Add( _ID );
				return;
			}
		}
		
		{
			TutoData tutoData = new TutoData();
			tutoData.Step    = 0;
			tutoData.Trigger = _Trigger;
			tutoData.Message.Add( _ID );	
			_List.Add( tutoData );
		}
	}

	/// <summary>
	/// True when at least one ID under the trigger has not been seen, using the same save check as
	/// SetupWindow.
	/// </summary>
	public bool IsExistWindow( GameDef.TutorialTrigger _Trigger ) {
		TutoData tutoData = FindWindow( _Trigger );
		if( tutoData == null ) {
			return false;
		}
		int valid = 0;
		foreach( var msg in tutoData.Message ) {
			int Num = StringConvert.GetSym2Int( msg, "TU_", 0 );
			if( AppSave.Doc.IsTutorial( Num ) == true ) continue;
			valid++;
		}
		return ( valid > 0 );
	}
	
	/// <summary>
	/// Returns the first entry for the trigger that holds IDs; EntryTutoWindow keeps only one entry
	/// per trigger.
	/// </summary>
	private TutoData FindWindow( GameDef.TutorialTrigger _Trigger ) {
		foreach( var tutoData in m_TutoWindowList ) {
			if( tutoData.Trigger != _Trigger ) continue;
			if( tutoData.Message.Count == 0 ) continue;
			return tutoData;
		}
		return null;
	}
	/// <summary>
	/// Resets GHData's tutorial list, then registers each unseen ID in stored order. With no unseen
	/// IDs it returns false without opening anything; otherwise it creates or reopens the page
	/// window.
	/// </summary>
	public bool OpenTutorialWindow( GameDef.TutorialTrigger _Trigger ) {
		TutoData tutoData = FindWindow( _Trigger );
		if( tutoData == null ) {
			return false;
		}
		int valid = 0;
		GHData.Doc.TutoReset();
		foreach( var msg in tutoData.Message ) {
			int Num = StringConvert.GetSym2Int( msg, "TU_", 0 );
			if( AppSave.Doc.IsTutorial( Num ) == true ) continue;
			GHData.Doc.TutoSet( msg );
			valid++;
		}
		if( valid == 0 ) {
			return false;
		}

		WinTuto winTuto = SingletonMonoBehaviour <GameMainData>.Instance.GetGameUIManager().GetClass <WinTuto>();
		if( winTuto == null ) {
			SingletonMonoBehaviour <GameMainData>.Instance.GetGameUIManager().Create( GameUIManager.ELEMENT.TUTORIAL_PAGE );
		} else {
			winTuto.Open();
		}
		return true;
	}
	
	public bool IsOpenTutorialWindow() {
		WinTuto winTuto = SingletonMonoBehaviour <GameMainData>.Instance.GetGameUIManager().GetClass <WinTuto>();
		if( winTuto == null ) {
			return false;
		}
		return winTuto.IsActive();
	}

	// メッセージデータ
	[System.Serializable]
	private class TutoData {
		/// <summary>
		/// Step 0 marks entries that are not tied to a tutorial step, such as the page entries made
		/// by EntryTutoWindow.
		/// </summary>
		[SerializeField] public int				Step;			// 見ることが出来るチュートリアルステップ ※ ほんとうに今回再生するのかどうかの判断に使う
		[SerializeField] public GameDef.TutorialTrigger	Trigger;		// 再生タイミング
		/// <summary>
		/// Holds display text for scripted messages and tutorial IDs for page entries.
		/// </summary>
		[SerializeField] public List<string>	Message;		// メッセージ
		
		public TutoData() {
			Step = 0;
			Trigger = GameDef.TutorialTrigger.None;
			Message = new List<string>();
		}
	}
	// メッセージデータ
	private class TutoInfo {
		/// <summary>
		/// The tutorial ID string from the table; Trigger and Order are the sort keys used in
		/// SetupWindow.
		/// </summary>
		public string TuID;
		public GameDef.TutorialTrigger Trigger;
		public int Order;
	}
}
