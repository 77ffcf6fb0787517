/*
 * Presents the end-of-stage result as read-only properties over shared singletons: mission stars,
 * bonus counts and scores, grade, stage and area totals, gold and won items. The class keeps no
 * state of its own, so each getter reads `GameMainData` or `GameStageData` at the moment it is
 * called. While the tutorial is active, the score and gold getters return 0.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GameStageResult
{
	public GameStageResult()
	{
	}

	/// <summary>
	/// Returns 2 when `StageStar` reports true for the current area and stage. Otherwise it reads
	/// the 1-based `AreaStar` entry. Example: StageID 3 reads `AreaStar[2]`, but with an array of
	/// length 2 the length check (2 &lt; 3) returns 0. A null array or a StageID below 1 also
	/// returns 0 after logging a warning.
	/// </summary>
	public int Mission
	{
		get{
			int _StageID = GameStageData.Instance.StageID;
			int _AreaID  = GameStageData.Instance.AreaID;

			if (SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataArea>().StageStar(_AreaID,_StageID ) ){ return 2; }

			if(SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkStageResult.AreaStar == null){
				DebugCommon.LogWarning("GameMainData.Instance.m_GameWorkStageResult.AreaStar is null.");
				return 0;
			}

			if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkStageResult.AreaStar.Length < _StageID ){
				DebugCommon.LogWarning("GameMainData.Instance.m_GameWorkStageResult.AreaStar is not enough length.");
				return 0;
			}

			if( _StageID<1 ){ DebugCommon.LogWarning("invalid _StageID "); return 0;}
			return SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkStageResult.AreaStar[_StageID-1];
		}
	}

	public int BonusNakamaNum{
		get{ return SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.BonusNakamaNum; }
	}
	public int BonusNakamaScoreUnit{
		get{ return SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.BonusNakamaScoreUnit; }
	}
	public int BonusNakamaScoreTotal{
		get{ return SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.BonusNakamaScoreTotal; }
	}
	public int BonusTimeNum{
		get{ return SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.BonusTimeNum; }
	}
	public int BonusTimeScoreUnit{
		get{ return SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.BonusTimeScoreUnit; }
	}
	public int BonusTimeScoreTotal{
		get{ return SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.BonusTimeScoreTotal; }
	}
	public int BonusTurnNum{
		get{ return SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.BonusTurnNum; }
	}
	public int BonusTurnScoreUnit{
		get{ return SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.BonusTurnScoreUnit; }
	}
	public int BonusTurnScoreTotal{
		get{ return SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.BonusTurnScoreTotal; }
	}

	public GameDef.GradeType Grade{
		get{ return SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.Grade; }
	}

	public int BonusGradeScore{
		get{ return SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.BonusGradeScore; }
	}

	public int BonusPerfectScore{
		get{ return SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.BonusPerfectScore; }
	}

	/// <summary>
	/// Stage score plus the added bonus score; always 0 in the tutorial.
	/// </summary>
	public int StageScore{
		get
		{
			int ScoreSum=0;

			if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.IsTutorial() ){
				return ScoreSum;
			}

			ScoreSum += SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetScoreStage();
			ScoreSum += SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetAddBonusScore();

			return ScoreSum;
		}
	}

	/// <summary>
	/// Same as `StageScore`, but starts from the area total instead of the stage total, and adds
	/// the same bonus score.
	/// </summary>
	public int AreaScore{
		get
		{
			int ScoreSum=0;

			if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.IsTutorial() ){
				return ScoreSum;
			}

			ScoreSum = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetScoreArea();
			ScoreSum += SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetAddBonusScore();

			return ScoreSum;
		}
	}

	public int GainGold
	{
		get
		{
			if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.IsTutorial() ){
				return 0;
			}
			return SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetGold();
		}
	}

	/// <summary>
	/// One won item: map item type, an enum value stored as int, and a count.
	/// </summary>
	[System.Serializable]
	public class ResultItem
	{
		public GameDef.MapItemType	m_MapItemType;
		public int		m_Enum;
		public int		m_Num;
	}

	/// <summary>
	/// Hands back the stored list object itself, so changes made through it alter the game's result
	/// data.
	/// </summary>
	public List<ResultItem> ResultItemList{
		get{ return SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkStageResult.ResultItem; }
	}
	public void Init()
	{
		if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.IsTutorial() )
		{
			return;
		}
	}

}
