/*
 * Tracks per-game counters (gimmick uses, best combo, lost rails, laid rails, best simultaneous
 * rails, capsules) and checks them against the mission record chosen for the current map.
 * ImportNewGame resets the counters through Init and loads the mission record; ImportSaveGame runs
 * that and then restores the counters; ExportSaveGame writes them back. IsMissionState turns the
 * record's MissionCategoryID into one tracked value, then compares the record's Num against it
 * using the operator named by Fugo. IsMissionClear adds the after-game-clear condition, and
 * IsMissionClearTelop also suppresses the result when the stage was already cleared before.
 * ImportMenuData must run after either import, because Init clears the already-cleared flag.
 */
using UnityEngine;

[System.Serializable]
public class GameWorkMission
{
	[System.Serializable]
	private class GWGameMission
	{
		/// <summary>
		/// Use counts indexed by the integer value of GameDef.MapObjGimmick. Init sizes the array
		/// to 31, and IsMissionState reads fixed slots from it.
		/// </summary>
		public int[] m_UseGmkCnt;
		/// <summary>
		/// High-water mark. SetComboMax only ever raises it.
		/// </summary>
		public int m_ComboMax;
		public int m_LineLostCnt;
		public int m_LineCnt;
		public int m_LineMax;
		public int m_CapsuleCnt;
	}

	[SerializeField] private GWGameMission		m_GWGameMission;

	[SerializeField] private TsvRecMission		m_TsvRecMission;	// ミッションテーブル

	[SerializeField] private bool				m_IsMissionClearAlready;	//すでに達成済みではないか

	/// <summary>
	/// Shared by every instance. IsMissionState fills it on its first call and reuses it after
	/// that.
	/// </summary>
	private static System.Collections.Generic.Dictionary<string, int> Fugo2Int;


//メソッド-----------------------------------------------------------------------------
	// 初期化処理.

	public void Init(){
		// Every gimmick index used with this array must be below 31. Init has to run before any
		// Get or Add call, or the array is null.
		m_GWGameMission.m_UseGmkCnt = new int[31];
		m_GWGameMission.m_ComboMax = 0;
		m_GWGameMission.m_LineLostCnt = 0;
		m_GWGameMission.m_LineCnt = 0;
		m_GWGameMission.m_LineMax = 0;

		m_IsMissionClearAlready = false;
	}

	// 解放処理.
	public void Release(){}

	// 使用したギミック数.

	public int GetUseGimmickCnt( GameDef.MapObjGimmick mapObjGmk ){
		// Throws if the gimmick's integer value is 31 or more.
		return m_GWGameMission.m_UseGmkCnt[(int)mapObjGmk];
	}

	public void AddUseGimmikCnt( GameDef.MapObjGimmick mapObjGmk, int add = 1 ){
		// Some gimmicks are not counted while the listed item affect is above zero, so an
		// item-blocked gimmick never advances its mission. G_011 has no item check and is always
		// counted, like any gimmick that has no case here.
		switch(mapObjGmk){
		case GameDef.MapObjGimmick.G_004: // レッドチェンジ.
			if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.GetItemAffect(GameDef.ItemType.I_009)>0 ){
				return;
			}
			break;
		case GameDef.MapObjGimmick.G_006: // 拡張号車.
			if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.GetItemAffect(GameDef.ItemType.I_008)>0 ){
				return;
			}
			break;
		case GameDef.MapObjGimmick.G_007: // ロストレール.
			if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.GetItemAffect(GameDef.ItemType.I_010)>0 ){
				return;
			}
		break;
		case GameDef.MapObjGimmick.G_011: // 強制停車.
			break;
		case GameDef.MapObjGimmick.G_024: // ミラールート.
			if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.GetItemAffect(GameDef.ItemType.I_019)>0 ){
				return;
			}
			break;
		case GameDef.MapObjGimmick.G_025: // ウィザードモード.
			if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.GetItemAffect(GameDef.ItemType.I_020)>0 ){
				return;
			}
			break;

		}
		// Adds the amount as given. A negative add lowers the count.
		m_GWGameMission.m_UseGmkCnt[(int)mapObjGmk] += add;
	}

	// コンボ数.
	public void InitComboMax(){
		m_GWGameMission.m_ComboMax = 0;
	}

	public int GetComboMax(){
		return m_GWGameMission.m_ComboMax;
	}

	public void SetComboMax( int max ){
		// Keeps the largest value seen. For example, after SetComboMax(5), a later SetComboMax(3)
		// leaves 5. InitComboMax is the only way to lower it.
		if( m_GWGameMission.m_ComboMax < max ){
			m_GWGameMission.m_ComboMax = max;
		}
	}

	// レールを失った数.
	public int GetLineLostCnt(){
		return m_GWGameMission.m_LineLostCnt;
	}

	public void AddLineLostCnt( int add=1 ){
		m_GWGameMission.m_LineLostCnt += add;
	}

	// 敷いた線路の数.
	public int GetLineCnt(){
		return m_GWGameMission.m_LineCnt;
	}

	public void SetLineCnt( int num ){
		// Overwrites the value rather than keeping a maximum, unlike SetLineMax.
		m_GWGameMission.m_LineCnt = num;
	}

	// 同時に敷いた線路の最大数.
	public void InitLineMax(){
		m_GWGameMission.m_LineMax = 0;
	}

	public int GetLineMax(){
		return m_GWGameMission.m_LineMax;
	}

	public void SetLineMax( int max ){
		// Same high-water rule as SetComboMax. Nothing in IsMissionState reads this value.
		if( m_GWGameMission.m_LineMax < max ){
			m_GWGameMission.m_LineMax = max;
		}
	}


	public void InitCapsuleCnt(){
		m_GWGameMission.m_CapsuleCnt = 0;
	}

	public int GetCapsuleCnt(){
		return m_GWGameMission.m_CapsuleCnt;
	}

	public void AddCapsuleCnt( int add=1 ){
		// IsMissionState does not read the capsule count.
		m_GWGameMission.m_CapsuleCnt += add;
	}


	// ミッション達成判定.

	//演出を発生させないための帰結を見る
	public bool IsMissionClearTelop()
	{
		//もうすでに達成しているならtrueにしない
		if(m_IsMissionClearAlready==true)return false;

		// Returns true only for a clear that was not already recorded through ImportMenuData, so
		// the clear effect is not shown twice.
		return IsMissionClear();
	}

	//達成済みを見る
	public bool IsMissionClearAlready()
	{
		return m_IsMissionClearAlready;
	}

	public bool IsMissionClear()
	{
		// Missions flagged AfterGameClear fail until the game status is GameClear. Other missions
		// go straight to the state check.
		if( m_TsvRecMission.AfterGameClear ){	//ゲームクリア後のミッション
			if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetGameStatus() != GameWorkGameStatus.GameStatus.GameClear ){	//ゲームクリア状態でない
				return false;
			}
		}

		return IsMissionState();
	}

	public bool IsMissionState()
	{
		// Pulls the number out of the category ID. For example, "MC_12" gives 12, which selects
		// the laid-rail count.
		int	a		= StringConvert.GetSym2Int( m_TsvRecMission.MissionCategoryID, "MC_" , 0);	// MC_1　数値部分のみ抽出
		int		b		= -1;
		
		switch( a ){
		case 1:		// 駅に到着する
			// Category 1 is decided by game status alone. It returns before the Fugo and Num
			// comparison below.
			if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetGameStatus() == GameWorkGameStatus.GameStatus.GameClear ){
				return true;
			}
			return false;
			
		case 2:	// xタ－ン以内にクリア. とき
		case 3:	// x～yタ－ン以内にクリア. とき
		case 4:	// x～yタ－ン
			//経過ターン
			b = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetTurnUsed();
			break;
			
		case 5:	// x残しでクリア. とき
		case 6:	// x～y残しでクリア. とき
		case 7:	// x～y残し
			b = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetTurnRemain();
			break;

		// ギミック実行回数
		case 8:		// コンボ 
		case 9:		// 連鎖 
		case 10:	// 大連鎖 
			b = m_GWGameMission.m_ComboMax;
			break;

		case 11:	
		case 12:	
		case 13:	
		case 14:	
		case 15:	
			b = m_GWGameMission.m_LineLostCnt;	// レールを連続して失った数
			break;
			
		case 16:	
		case 17:	
		case 18:	
			b = m_GWGameMission.m_LineCnt;		// 線路を敷いた数 
			break;

		case 19:	
		case 20:	
		case 21:	
		case 22:		
		case 23:		
			// Each block of five categories reads one fixed gimmick slot, and the slots are not in
			// order. For example, 39 to 43 read slot 6, 44 to 48 read slot 5, and 84 to 85 read
			// slot 11.
			b = m_GWGameMission.m_UseGmkCnt[1];
			break;

		case 24:	
		case 25:	
		case 26:	
		case 27:	
		case 28:	
			b = m_GWGameMission.m_UseGmkCnt[2];
			break;

		case 29:	
		case 30:	
		case 31:	
		case 32:	
		case 33:	
			b = m_GWGameMission.m_UseGmkCnt[3];
			break;

		case 34:	
		case 35:	
		case 36:	
		case 37:	
		case 38:	
			b = m_GWGameMission.m_UseGmkCnt[4];
			break;

		case 39:	
		case 40:	
		case 41:	
		case 42:	
		case 43:	
			b = m_GWGameMission.m_UseGmkCnt[6];
			break;

		case 44:	
		case 45:	
		case 46:	
		case 47:	
		case 48:	
			b = m_GWGameMission.m_UseGmkCnt[5];
			break;
		case 49:	
		case 50:	
		case 51:	
		case 52:	
		case 53:	
			b = m_GWGameMission.m_UseGmkCnt[10];
			break;

		case 54:	
		case 55:	
		case 56:	
		case 57:	
		case 58:	
			b = m_GWGameMission.m_UseGmkCnt[7];
			break;
		case 59:	
		case 60:	
		case 61:	
		case 62:	
		case 63:	
			b = m_GWGameMission.m_UseGmkCnt[9];
			break;

		case 64:	
		case 65:	
		case 66:	
		case 67:	
		case 68:	
			b = m_GWGameMission.m_UseGmkCnt[14];
			break;
		case 69:	
		case 70:	
		case 71:	
		case 72:	
		case 73:	
			b = m_GWGameMission.m_UseGmkCnt[13];
			break;

		case 74:	
		case 75:	
		case 76:	
		case 77:	
		case 78:	
			b = m_GWGameMission.m_UseGmkCnt[15];
			break;
		case 79:	
		case 80:	
		case 81:	
		case 82:	
		case 83:	
			b = m_GWGameMission.m_UseGmkCnt[12];
			break;

		// ロストレール
		case 84:	
		case 85:	
			b = m_GWGameMission.m_UseGmkCnt[11];	
			break;
		default:
			// An unknown category logs an error and fails the mission instead of comparing against
			// -1.
			DebugCommon.LogError("MC_"+a+"Mission Not Found");
			return false;
		}


		// The record's Num is the left operand and the tracked value b is the right. For example,
		// Fugo "<" with Num 3 passes when b is 4 or more. With "≧" and Num 10, it passes when b is
		// 10 or less.
		string fugo = m_TsvRecMission.Fugo;
		if (fugo != null)
		{
			if (Fugo2Int == null)
			{
				// Half-width and full-width forms map to the same operator code, so table entries
				// can use either.
				Fugo2Int = new System.Collections.Generic.Dictionary<string, int>(8);
				Fugo2Int.Add("=", 0);
				Fugo2Int.Add("＝", 0);
				Fugo2Int.Add("<", 1);
				Fugo2Int.Add("＜", 1);
				Fugo2Int.Add("≦", 2);
				Fugo2Int.Add(">", 3);
				Fugo2Int.Add("＞", 3);
				Fugo2Int.Add("≧", 4);
			}

			// The variable a is reused here for the operator code. A null Fugo or an unmapped
			// symbol leaves the result false.
			if (Fugo2Int.TryGetValue(fugo, out a))
			{
				switch (a)
				{
					case 0:	if( m_TsvRecMission.Num == b ){	return true;	}	break;
					case 1:	if( m_TsvRecMission.Num <  b ){	return true;	}	break;
					case 2:	if( m_TsvRecMission.Num <= b ){	return true;	}	break;
					case 3:	if( m_TsvRecMission.Num >  b ){	return true;	}	break;
					case 4:	if( m_TsvRecMission.Num >= b ){	return true;	}	break;
				}
			}
		}

		return false;



	}

	#region Save/Load

	//"新規"ゲームの時の処理.
	public void ImportNewGame(){

		Init();	// 初期化しておく.

		// The map-queue row for the current MapCode supplies the MissionID. It is looked up in the
		// regular mission table and then again, so the final record comes from the temporary
		// mission table when TsvManager has one.
		TsvTblMapque	mapq	= SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblMapque, TsvRecMapque>( false );
		TsvRecMapque	mapqRec	= mapq.Find( GameStageData.Instance.MapCode );

		TsvTblMission	tblMis	= SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblMission, TsvRecMission>( false );
		m_TsvRecMission	= tblMis.Find( mapqRec.MissionID );

		if( SingletonMonoBehaviour<TsvManager>.Instance.Get_TempTsvMission() != null ){
			tblMis = SingletonMonoBehaviour<TsvManager>.Instance.Get_TempTsvMission();
		}
		//Tempがあればミッション上書きする
		m_TsvRecMission	= tblMis.Find( mapqRec.MissionID );

	}

	//セーブデータからの復帰
	public void ImportSaveGame(){

		// Runs the new-game path first, so the mission record is loaded and every counter starts
		// at zero before saved values are copied in.
		ImportNewGame();	// 初期化しておく.

		GameSaveData	saveData = SingletonMonoBehaviour<GameSave>.Instance.GetData;

		// Copies at most 31 saved gimmick counts. Extra saved entries are dropped after an error
		// log, and if fewer were saved, the remaining slots stay zero.
		for( int i=0; i<saveData.MissionUseGmkCntNum(); i++ ){
			// 要素数が合わなないとき.
			if( i>=m_GWGameMission.m_UseGmkCnt.Length ){
				DebugCommon.LogError("セーブデータのミッション情報がアプリ側の定義と食い違っている.");
				break;
			}
			m_GWGameMission.m_UseGmkCnt[i] = saveData.MissionUseGmkCntGet(i);
		}
		// The scalar counters are restored as saved, with no high-water check.
		m_GWGameMission.m_ComboMax		= saveData.MissionComboMax;
		m_GWGameMission.m_LineLostCnt	= saveData.MissionLineLostCnt;
		m_GWGameMission.m_LineCnt		= saveData.MissionLineCnt;
		m_GWGameMission.m_LineMax		= saveData.MissionLineMax;
		m_GWGameMission.m_CapsuleCnt	= saveData.MissionCapsuleCnt;

	}


	//メニューデータの取得
	public void ImportMenuData()
	{

		// Sets the already-cleared flag from the menu's star state for this area and stage. Init
		// resets the flag, so this call must come after ImportNewGame or ImportSaveGame.
		int AreaID = GameStageData.Instance.AreaID;
		int StageID = GameStageData.Instance.StageID;

		//メニューデータから星状況の確認を取得
		m_IsMissionClearAlready = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataArea>().StageStar(AreaID,StageID);

	}


	//セーブデータへの決済
	public void ExportSaveGame(){

		GameSaveData	saveData = SingletonMonoBehaviour<GameSave>.Instance.GetData;

		// Clears the saved list first and then appends all 31 counts, so ImportSaveGame finds the
		// same order and length.
		saveData.MissionUseGmkCntClear();
		for( int i=0; i<m_GWGameMission.m_UseGmkCnt.Length; i++ ){
			saveData.MissionUseGmkCntAdd( m_GWGameMission.m_UseGmkCnt[i] );
		}
		saveData.MissionComboMax	= m_GWGameMission.m_ComboMax;
		saveData.MissionLineLostCnt	= m_GWGameMission.m_LineLostCnt;
		saveData.MissionLineCnt		= m_GWGameMission.m_LineCnt;
		saveData.MissionLineMax		= m_GWGameMission.m_LineMax;
		saveData.MissionCapsuleCnt	= m_GWGameMission.m_CapsuleCnt;


	}

	#endregion Save/Load
}
