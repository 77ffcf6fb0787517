/*
 * Builds the area's result data: area score, per-stage stars, per-stage scores, gold, and a list
 * of earned items merged by type and number. ImportNW fills it from a server response, and
 * ImportLocal from the current stage's live state. ImportSaveGame and ExportSaveGame move it to
 * and from the save data, packing each item into one int. Every item passes through AddResultItem,
 * which bumps the count of a matching entry or appends a new one.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class GameWorkStageResult
{

	/// <summary>
	/// Integer form of one network capsule record, used only inside ImportNW.
	/// </summary>
	private class CapsuleInfoRecord {
		public int m_CapsuleType;
		public int m_ItemType;
		public int m_ItemParam;
	}

	[SerializeField] private int		m_AreaScore;
	[SerializeField] private int[]		m_AreaStar;

	[SerializeField] private int[]		m_ResultStageScore;
	[SerializeField] private List<GameStageResult.ResultItem>	m_ResultItem;

	[SerializeField] private int		m_ResultAreaGold;
	[SerializeField] private int		m_ResultAreaGoldAll;

	
	public int AreaScore {
		get { return m_AreaScore; }
	}

	public int[] AreaStar {
		get { return m_AreaStar; }
	}

	public int[] ResultStageScore {
		get { return m_ResultStageScore; }
	}

	public System.Collections.Generic.List<GameStageResult.ResultItem> ResultItem {
		get { return m_ResultItem; }
	}

	public int ResultAreaGold {
		get { return m_ResultAreaGold; }
	}

	public int ResultAreaGoldAll {
		get { return m_ResultAreaGoldAll; }
	}

	// エリアのスコアの取得.
	[SerializeField]
	public int GetResultAreaScore(){

		int areaScore = 0;
		// Sums whatever length the score array has. A null array throws here.
		for( int i=0; i<ResultStageScore.Length; i++ ){
			areaScore += ResultStageScore[i];
		}
		return areaScore;
	}

	// エリアで獲得したプティ玉の数の取得.
	public int GetResultAreaTamaPutyNum(){
		
	    int areaTama = 0;
	    foreach( GameStageResult.ResultItem resultItem in m_ResultItem ){
	            // Only SEISHUN entries with number 9 are counted here, and GetResultAreaTamaNum
	            // counts every other SEISHUN entry, so the two together cover all SEISHUN counts.
	            if( resultItem.m_MapItemType != GameDef.MapItemType.SEISHUN ){ continue; }
	            if( resultItem.m_Enum != 9 ){ continue; }	// プティ玉.
	            areaTama += resultItem.m_Num;
	    }
		return areaTama;
	}

	// エリアで獲得した玉の数の取得.
	public int GetResultAreaTamaNum() {
		
		int areaTama = 0;
		foreach( GameStageResult.ResultItem resultItem in m_ResultItem ){
			if( resultItem.m_MapItemType != GameDef.MapItemType.SEISHUN ){ continue; }
			if( resultItem.m_Enum == 9 ){ continue; }	// プティ玉.
			areaTama += resultItem.m_Num;
		}
		return areaTama;
	}


	// 初期化処理.
	public void Init() {
	}
	
	// 解放処理.
	public void Release() {
	}

	//新しいゲームの場合は適当な初期データをぶっこむ
	public void ImportNewGame(){
		m_AreaScore			=  0;
		// Five slots, one per stage. ImportLocal writes at stageID-1, so stage IDs are expected to
		// run from 1 to 5.
		m_AreaStar			=  new int[5];
		m_ResultStageScore	=  new int[5];
		m_ResultAreaGold 	= 0;
		m_ResultAreaGoldAll	= 0;

	}
	
	// ステージ結果をネットワーク結果から取り込む.
	public void ImportNW( NWGameResult _nwGameResult )
	{
		// Takes the totals as the server sent them. Only the bonus loops below add to the stage
		// and area scores.
		m_AreaScore				= StringConvert.GetInt( _nwGameResult.GetRespons.AreaScore );
		m_AreaStar				= ConvertArrayInt( _nwGameResult.GetRespons.AreaStar );
		if( m_AreaStar == null )
		{
			m_AreaStar = new int[5];
		}
		
		//ステージスコアはもともと実加算方式（XMLでは戻り値のみで総和は計算しない方式）のためそのまま使う
		m_ResultStageScore		= ConvertArrayInt( _nwGameResult.GetRespons.ResultStageScore );	// 結果ステージスコア.
		
		m_ResultAreaGoldAll		= StringConvert.GetInt(_nwGameResult.GetRespons.ResultGold); //クライアントはここで加算しない
		m_ResultAreaGold		= 0; //クライアントは計算しない
		
		//カプセルは、情報としてあるだけなのでグローバル側には影響させないようにしよう
		List<CapsuleInfoRecord> resultCapsule	= ConvertListCapsule(_nwGameResult.GetRespons.ResultCapsule);	// 結果カプセル情報.

		//初期化
		m_ResultItem	= new System.Collections.Generic.List<GameStageResult.ResultItem>();
		// Only capsule type 0 counts. Item type 2 adds a SEISHUN item and 3 adds a COLLECTION
		// item, using the capsule's parameter as the number.
		foreach( CapsuleInfoRecord info in resultCapsule ){	// 結果.
			if( info.m_CapsuleType != 0 ){ continue; }	// カプセルの種類がお宝以外ならスルー.
			switch( info.m_ItemType ){							//
			case 2:		//アイテム(タマ)を獲得した.
				AddResultItem(GameDef.MapItemType.SEISHUN, info.m_ItemParam ); break;
			case 3:	//コレクションを獲得した.
				AddResultItem(GameDef.MapItemType.COLLECTION, info.m_ItemParam ); break;
			}
		}
		
		//取り込み（クリア報酬）
		for(int i=0;i<_nwGameResult.GetRespons.ResultBonusScore.Length;++i)
		{
			// Bonus i is added to both stage score i and the area total, so the bonus array must
			// not be longer than the stage-score array.
			int add=StringConvert.GetInt(_nwGameResult.GetRespons.ResultBonusScore[i]);
			m_ResultStageScore[i] += add;
			m_AreaScore += add;
		}


		for(int i=0;i<_nwGameResult.GetRespons.ResultBonusTama.Count;++i)
		{
			string[] bonusTamaList;
			bonusTamaList = _nwGameResult.GetRespons.ResultBonusTama[i] ;
			// Each bonus row holds nine counts. Column j is SEISHUN number j+1, added one unit at
			// a time. For example, "2" in column 0 gives number 1 a count of 2.
			for(int j=0;j<9;++j)
			{
				int num=StringConvert.GetInt(bonusTamaList[j]);
				for(int k=0;k<num;++k )
				{
					AddResultItem(GameDef.MapItemType.SEISHUN, j+1 );
				}
			}
		}
	}

	// ステージ結果をローカルから取り込む.

	public void ImportLocal(){
		// Needs m_AreaStar, m_ResultStageScore and m_ResultItem already set by an earlier import.
		// Items are merged into the existing list, not into a fresh one.
		GameWorkGameStatus	gameStatus   = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus;
		GameWorkMission		gameMission  = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkMission;
		GameWorkMapItem 	gameMapItem  = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkMapItem;

		int stageID = GameStageData.Instance.StageID;

		//エリアスコア
		m_AreaScore				= gameStatus.GetScoreArea();
		m_AreaScore				+= gameStatus.GetAddBonusScore();		// ステージクリアボーナス多加

		//リザルトスター（１ステージずつの結果
		m_AreaStar[stageID-1]	= gameMission.IsMissionClear() ? 1 : 0;

		//ステージスコア取得
		//m_ResultStageScore 内の値を書き換えるのではなく、
		//配列を削除して、m_ResultStageScore のアドレスを変える。
		//releaseビルドでは、値を書き換えるパターンだとResultStageScoreのアドレスが変わらないため値が書き換わった後のスコア配列を元の配列にコピー(表示側がダメだった
		int[] wkStageScore = new int[5];
		// Writes into a fresh five-slot copy and swaps it in at the end, so any holder of the old
		// array keeps the old values.
		for( int i=0; i<m_ResultStageScore.Length; i++ ){
			wkStageScore[i]  = m_ResultStageScore[i];
		}

		//現在表示中のステージのスコアを取得
		wkStageScore[stageID-1]	= gameStatus.GetScoreStage();
		//当該ステージにボーナス格納
		wkStageScore[stageID-1]	+= gameStatus.GetAddBonusScore();	//ステージの終了時にクリアボーナスを加算

		//m_ResultStageScoreの実態を配列ごとコピーする。
		m_ResultStageScore = wkStageScore;

		//獲得金額
		m_ResultAreaGoldAll		= gameStatus.GetGold();
		// Both gold fields get the stage gold, while ImportNW sets the per-area gold to 0.
		m_ResultAreaGold		= gameStatus.GetGold();
		

		//リザルトするアイテム系の取得
		//ステージの獲得アイテムをとってくる
		for( int i=0; i<gameMapItem.GetGWMapItemNum(); i++ ){
			// Only gained items count, and only collection and SEISHUN types. Each one adds one
			// unit under its own parameter.
			GameWorkMapItem.GWMapItem mapItem = gameMapItem.GetGWMapItem(i);
			if( mapItem.m_State != GameDef.MapItemState.GAINED ){ continue; }

			switch( mapItem.m_MapItemType ){
			case GameDef.MapItemType.COLLECTION:	// コレクション.
				AddResultItem( mapItem.m_MapItemType, mapItem.m_Param );
				break;
			// タマの獲得数を
			case GameDef.MapItemType.SEISHUN:	// アイテム(タマ).
				AddResultItem( mapItem.m_MapItemType, mapItem.m_Param );
				break;
			}
		}

		//使用中のステージ中のボーナス報酬にタマGETがあった場合
		AddBonusTama( GameDef.MapItemSeishunType.MIS_RED );
		// Adds each color's bonus count, including the one that GetResultAreaTamaPutyNum reads.
		AddBonusTama( GameDef.MapItemSeishunType.MIS_BLUE );
		AddBonusTama( GameDef.MapItemSeishunType.MIS_GREEN );
		AddBonusTama( GameDef.MapItemSeishunType.MIS_YELLOW );
		AddBonusTama( GameDef.MapItemSeishunType.MIS_PURPLE );
		AddBonusTama( GameDef.MapItemSeishunType.MIS_ORANGE );
		AddBonusTama( GameDef.MapItemSeishunType.MIS_CYAN );
		AddBonusTama( GameDef.MapItemSeishunType.MIS_PUTY );
	}

	private void AddBonusTama( GameDef.MapItemSeishunType _Enum ){

		// The bonus table is read at the enum value minus one, and the result item is stored under
		// the enum value itself.
		int bonusNum = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetAddBonusTama((int)_Enum-1);

		for( int i=0; i<bonusNum; i++ ){
			AddResultItem( GameDef.MapItemType.SEISHUN, (int)_Enum );
		}
	}

	// リザルト用アイテム情報をリストに追加する.
	private void AddResultItem( GameDef.MapItemType _MapItemType, int _Enum ){

	// Merge step: an entry with the same type and number gets its count raised by one, so the list
	// holds at most one entry per pair.
	foreach(GameStageResult.ResultItem resultItem in m_ResultItem){
		if( resultItem.m_MapItemType != _MapItemType ){ continue; }
		if( resultItem.m_Enum        != _Enum        ){ continue; }
		resultItem.m_Num++;
		return;
	
	}
		// The first unit of a new pair starts at count 1.
		GameStageResult.ResultItem	work =  new GameStageResult.ResultItem();
		work.m_MapItemType	= _MapItemType;
		work.m_Enum			= _Enum;
		work.m_Num			= 1;
		m_ResultItem.Add( work );
	}

	#region Save/Load

	// セーブデータから取り込む.
	public void ImportSaveGame(){
		GameSaveData	saveData = SingletonMonoBehaviour<GameSave>.Instance.GetData;
		
		m_AreaScore			=  saveData.ResultAreaScore;
		m_AreaStar			=  new int[5];
		// Always allocates five slots. A saved list longer than five would throw.
		for( int i=0; i<saveData.ResultAreaStarNum(); i++ ){
			m_AreaStar[i]	=  saveData.ResultAreaStarGet( i );
		}
		
		// Sized from the save, unlike the stars, so the stage-score length follows what was saved.
		m_ResultStageScore	=  new int[saveData.ResultStageScoreNum()];
		for( int i=0; i<saveData.ResultStageScoreNum(); i++ ){
			m_ResultStageScore[i]	=  saveData.ResultStageScoreGet( i );
		}
		// リザルトするアイテム系の取得
		m_ResultItem = new System.Collections.Generic.List<GameStageResult.ResultItem>();
		for( int i=0; i<saveData.ResultItemNum(); i++ ){
			int val	= saveData.ResultItemGet( i );
			int wk = 0;
			GameStageResult.ResultItem	work =  new GameStageResult.ResultItem();
			// Unpacks type, number and count with widths 4, 10 and 16, in the same order
			// ExportSaveGame packs them.
			work.m_MapItemType	= (GameDef.MapItemType)SaveDataBase.Bit2Int( val, 4, ref wk );
			work.m_Enum			= SaveDataBase.Bit2Int( val, 10, ref wk );
			work.m_Num			= SaveDataBase.Bit2Int( val, 16, ref wk );
			m_ResultItem.Add( work );
		}
		
		m_ResultAreaGold		= saveData.ResultAreaGold;
		m_ResultAreaGoldAll		= saveData.ResultAreaGoldAll;
	}
	
	// セーブデータへ書き出す.
	public void ExportSaveGame(){
		GameSaveData	saveData = SingletonMonoBehaviour<GameSave>.Instance.GetData;
		
		saveData.ResultAreaScore	= m_AreaScore;
		
		saveData.ResultAreaStarClear();
		if( m_AreaStar != null ){
			for( int i=0; i<m_AreaStar.Length; i++ ){
				saveData.ResultAreaStarAdd( m_AreaStar[i] );
			}
		}
		
		saveData.ResultStageScoreClear();
		if( m_ResultStageScore != null ){
			for( int i=0; i<m_ResultStageScore.Length; i++ ){
				saveData.ResultStageScoreAdd( m_ResultStageScore[i] );
			}
		}
		
		saveData.ResultItemClear();
		if( m_ResultItem != null ){
			foreach( GameStageResult.ResultItem resultItem in m_ResultItem ){
				int val	= 0;
				int wk = 0;
				// Packs one item into a single int. The widths and order must stay in step with
				// Bit2Int in ImportSaveGame.
				val |= SaveDataBase.Int2Bit( (int)resultItem.m_MapItemType, 4, ref wk );
				val |= SaveDataBase.Int2Bit( resultItem.m_Enum, 10, ref wk );
				val |= SaveDataBase.Int2Bit( resultItem.m_Num, 16, ref wk );
				
				saveData.ResultItemAdd( val );
			}
		}
		
		saveData.ResultAreaGold		= m_ResultAreaGold;
		saveData.ResultAreaGoldAll	= m_ResultAreaGoldAll;
	}
	
	#endregion Save/Load
	
	#region private method
	
	// ネットワーク結果の string intに変換する.
	private int[] ConvertArrayInt( string[] _SrcArray ){
		
		// Returns null for null input, and each string is converted with StringConvert.GetInt.
		if( _SrcArray == null ){
			return null;
		}
		
		int[] destArray =  new int[_SrcArray.Length];
		
		for( int i=0; i<_SrcArray.Length; i++ ){
			destArray[i] = StringConvert.GetInt( _SrcArray[i] );
		}
		return destArray;
	}
	
	// ネットワーク結果の string intに変換する.
	private List<CapsuleInfoRecord> ConvertListCapsule( List<NWGameResult.Capsule_info_record> _SrcList ){
		
		// Null input gives null, which ImportNW then loops over directly.
		if( _SrcList == null ){
			return null;
		}
		
		
		List<CapsuleInfoRecord>	destList = new List<CapsuleInfoRecord>();

		foreach( NWGameResult.Capsule_info_record record in _SrcList ){
			CapsuleInfoRecord inf = new CapsuleInfoRecord();
			inf.m_CapsuleType	= StringConvert.GetInt( record.CapsuleType );
			inf.m_ItemType		= StringConvert.GetInt( record.ItemType );
			inf.m_ItemParam		= StringConvert.GetInt( record.ItemParam );
			destList.Add( inf );
		}
		return destList;
	}
	
	#endregion private method
}
