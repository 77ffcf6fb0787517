/*
 * Stores one area's results: a star value and a score for each stage, plus an area total. These
 * are filled from one of four sources: zeroed for a new game, from the stage just played, from a
 * network response, or from save data. Every path except ImportNW fixes both arrays at five
 * entries; ImportNW uses the lengths of the server's arrays. Init, Release and ExportSaveGame do
 * nothing.
 */
using UnityEngine;

[System.Serializable]
public class GameWorkAreaResult
{
	[SerializeField] private int[]		m_AreaStar;			// エリアの星
	[SerializeField] private int[]		m_StageScore;		// ステージクリアの点数(ステージポイント + ボーナス)
	[SerializeField] private int		m_AreaScore;		// エリアのボーナス込みの総得点

	public int[] AreaStar 	{ get { return m_AreaStar;} }		
	public int[] StageScore { get { return m_StageScore;} }		
	public int AreaScore 	{ get { return m_AreaScore;} }		

	public void Init()
	{
	}
	
	public void Release()
	{
	}
	
	public void ImportNewGame()
	{
		m_AreaStar 		= new int[ 5 ];
		m_StageScore 	= new int[ 5 ];
		m_AreaScore = 0;
	}

	public void ImportLocal()
	{
		// リザルトステージ数
		int ResultStageNum = GameStageData.Instance.StageID;

		// ---------------------------------------------
		// エリアの星

		// nullエラーリセット
		if( m_AreaStar == null ) m_AreaStar = new int[ 5 ];

		// StageID is treated as 1-based, so stage 1 writes index 0. The value is 1 if the mission
		// was cleared, otherwise 0.
		m_AreaStar[ ResultStageNum-1 ] = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkMission.IsMissionClear() ? 1 : 0;

		// ---------------------------------------------
		// ステージクリアの得点(ミッション報酬、残機ボーナス等を含む)
		
		// nullエラーリセット
		if( m_StageScore == null ) m_StageScore = new int[ 5 ];
		
		m_StageScore[ ResultStageNum-1 ] = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetScoreStage();

		// ---------------------------------------------
		// エリアのボーナス込みの総得点

		m_AreaScore 	 = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetScoreArea();
	}

	public void ImportNW( NWGameResult _nwGameResult )
	{
		
		m_AreaStar = ConvertArrayInt( _nwGameResult.GetRespons.AreaStar );
		
		// nullエラーリセット
		if( m_AreaStar == null ) m_AreaStar = new int[ 5 ];
		
		
		m_StageScore = ConvertArrayInt( _nwGameResult.GetRespons.ResultStageScore );
		
		// nullエラーリセット
		if( m_StageScore == null ) m_StageScore = new int[ 5 ];
		
		m_AreaScore	 = StringConvert.GetInt(  _nwGameResult.GetRespons.AreaScore, 0 );

		// バイク壊しボーナスを合算する
		for (int i = 0; i < _nwGameResult.GetRespons.ResultBonusScore.Length; i++)
		{
			// Each bonus is added to both the stage at the same index and the area total; for
			// example, a stage score of 3000 with a bonus of 500 becomes 3500, and the total grows
			// by 500. Every bonus index must exist in m_StageScore.
			int bonusScore = StringConvert.GetInt(_nwGameResult.GetRespons.ResultBonusScore[i], 0);
			m_StageScore[i] += bonusScore;
			m_AreaScore	    += bonusScore;
		}
	}

	public void ImportSaveGame()
	{
		//GameSaveDataを取得
		GameSaveData saveData = SingletonMonoBehaviour<GameSave>.Instance.GetData;

		//エリアのボーナス込みの総得点
		m_AreaScore = saveData.ResultAreaScore;

		//エリアの星
		m_AreaStar = new int[5];
		// Entries past the saved count stay 0.
		for (int loopCount = 0; loopCount < saveData.ResultAreaStarNum(); loopCount++)
		{
			m_AreaStar[loopCount] = saveData.ResultAreaStarGet(loopCount);
		}

		//ステージクリアの点数
		m_StageScore = new int[5];
		for (int loopCount = 0; loopCount < saveData.ResultStageScoreNum(); loopCount++)
		{
			m_StageScore[loopCount] = saveData.ResultStageScoreGet(loopCount);
		}
	}

	public void ExportSaveGame()
	{
		// なにもしない
	}

	private int[] ConvertArrayInt(string[] _SrcArray)
	{
		//ソースがnullならreturn
		if (_SrcArray == null)
		{
			// A null source yields null, which each caller then replaces with five zeros.
			return null;
		}

		int[] _DstArray = new int[_SrcArray.Length];

		for (int i = 0; i < _SrcArray.Length; i++)
		{
			_DstArray[i] = StringConvert.GetInt(_SrcArray[i], 0);
		}

		return _DstArray;
	}
}
