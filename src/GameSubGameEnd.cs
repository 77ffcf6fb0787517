/*
 * Runs the end of a game as a polled state machine. INIT marks the game ended, starts a save and
 * starts the coroutine that plays the clear or game-over performance for the current status. Later
 * steps return LOOP until the save is done and that coroutine has set m_SyncAct. After a game
 * over, a second coroutine settles the continue choice and sets m_SyncUserSelect. The SelectWay
 * left in m_GameWorkUI then picks the GameMain step that follows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameSubGameEnd : GameSubBase
{
	/// <summary>
	/// Each ProcAct coroutine sets this false at its start and true at its end, so the step waiting
	/// for it cannot advance mid-performance.
	/// </summary>
	private bool	m_SyncAct = false;
	/// <summary>
	/// Works the same way for the ProcUserSelect coroutines, so USER_SELECT reads SelectWay only
	/// after the choice has been settled.
	/// </summary>
	private bool	m_SyncUserSelect = false;

	public enum STEP
	{
		INIT = 0,
		GAME_CLEAR,
		GAME_OVER_BY_HEART,
		GAME_OVER_BY_TURN,
		GAME_OVER_BY_TIME,
		/// <summary>
		/// All three game-over kinds share this step; the kind only decides which ProcUserSelect
		/// coroutine was started.
		/// </summary>
		USER_SELECT,
		USEITEM_SYNC,
	}

    /// <summary>
    /// Returning LOOP keeps this sub-state active for the next call; any other value hands control
    /// to that GameMain step.
    /// </summary>
    public override GameMain.STEP SubStep(ref GameMainData gmData)
    {
        switch (GetSubStep())
        {
        case (int)STEP.INIT:
			DebugCommon.Log("GameSubGameEnd");
			gmData.m_GameWorkGameStatus.IsGameEnd = true;
			gmData.GetCharaManager().ChangeTokkyuFlag(false);
			// Only starts the save; every branch below polls IsSaveDone before it moves on.
			Save();
            // A status not listed here leaves the sub-step at INIT, so the next call repeats the
            // flags and the Save.
            switch (gmData.m_GameWorkGameStatus.GetGameStatus())
            {
			case GameWorkGameStatus.GameStatus.GameClear:
				StartCoroutine(ProcActClear(gmData));
                SetSubStep((int)STEP.GAME_CLEAR);
                break;
            case GameWorkGameStatus.GameStatus.GameOverByHeart:
				// Only the game-over branches call StopRec; the clear branch does not.
				StopRec(gmData);
				StartCoroutine(ProcActGameOverByHeart(gmData));
				SetSubStep((int)STEP.GAME_OVER_BY_HEART);
                break;
			case GameWorkGameStatus.GameStatus.GameOverByTurn:
				StopRec(gmData);
				StartCoroutine(ProcActGameOverByTurn(gmData));
				SetSubStep((int)STEP.GAME_OVER_BY_TURN);
                break;
			case GameWorkGameStatus.GameStatus.GameOverByTime:
                StopRec(gmData);
                StartCoroutine(ProcActGameOverByTime(gmData));
                SetSubStep((int)STEP.GAME_OVER_BY_TIME);
                break;
            }
            break;
        case (int)STEP.GAME_CLEAR:
			// This check comes before the save and performance waits, so a RetryGame selection
			// returns RETRY_TICKET without waiting for either.
			if(gmData.m_GameWorkUI.SelectWay == GameWorkUI.SelectWayType.RetryGame)
			{
				//リトライなら
				return GameMain.STEP.RETRY_TICKET;
			}
			if(!IsSaveDone())
			{
				break;
			}
			if(!m_SyncAct)
			{
				break;
			}
			return GameMain.STEP.CLOSE_GAME;
        case (int)STEP.GAME_OVER_BY_HEART:
			if(!IsSaveDone())
			{
				break;
			}
			if(!m_SyncAct)
			{
				break;
			}
			// The coroutine starts once, because the sub-step changes in this same call.
			StartCoroutine(ProcUserSelectByHeart(gmData));
            SetSubStep((int)STEP.USER_SELECT);
            break;
		case (int)STEP.GAME_OVER_BY_TURN:
			if(!IsSaveDone())
			{
				break;
			}
			if(!m_SyncAct)
			{
				break;
			}
			StartCoroutine(ProcUserSelectByTurn(gmData));
			SetSubStep((int)STEP.USER_SELECT);
			break;
		case (int)STEP.GAME_OVER_BY_TIME:
			if(!IsSaveDone())
			{
				break;
			}
			if(!m_SyncAct)
			{
				break;
			}
			StartCoroutine(ProcUserSelectByTime(gmData));
			SetSubStep((int)STEP.USER_SELECT);
			break;
		case (int)STEP.USER_SELECT:
			if(!m_SyncUserSelect)
			{
				break;
			}
			// Any SelectWay other than the three listed falls to default and closes the game.
			switch(gmData.m_GameWorkUI.SelectWay)
			{
			case GameWorkUI.SelectWayType.GiveUp:
				return GameMain.STEP.CLOSE_GAME;
			case GameWorkUI.SelectWayType.RetryGame:
				return GameMain.STEP.RETRY_PREPARE;
			case GameWorkUI.SelectWayType.UseItem:
				// If IsUseItemBuy is true, USEITEM_SYNC passes on its next call. Otherwise the
				// flag starts false and UseItem runs, and USEITEM_SYNC returns LOOP until
				// m_UseItemSync becomes true.
				if(gmData.m_GameWorkItem.IsUseItemBuy())
				{
					m_UseItemSync = true;
					SetSubStep((int)STEP.USEITEM_SYNC);
				}else{
					m_UseItemSync = false;
					UseItem(gmData);
					SetSubStep((int)STEP.USEITEM_SYNC);
				}
				// LOOP is returned explicitly: the move to ITEM_USE happens later from
				// USEITEM_SYNC.
				return GameMain.STEP.LOOP;
			default:
				return GameMain.STEP.CLOSE_GAME;
			}
		case (int)STEP.USEITEM_SYNC:
			if(!m_UseItemSync)
			{
				break;
			}
			// Reads the item store through the GameMainData singleton rather than gmData, casting
			// UseItemID to GameDef.ItemType.
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.UseItem((GameDef.ItemType)gmData.m_GameWorkUI.UseItemID);
			return GameMain.STEP.ITEM_USE;
        }
        return GameMain.STEP.LOOP;
    }

	/// <summary>
	/// Plays the clear performance in a fixed order: BGM and jingle, then the optional PERFECT
	/// telop, then the stage-clear action list, then a wait for the characters.
	/// </summary>
	private IEnumerator ProcActClear(GameMainData gmData)
	{
		m_SyncAct = false;
		gmData.GetCharaManager().StartGameClear();
		// The event check comes first. If IsEvent and IsSunset are both true, BGM_EventArea plays.
		string	BgmName = "BGM_Game1";
		if(GameStageData.Instance.IsEvent == true)
		{
			BgmName = "BGM_EventArea";
		}
		else if(GameStageData.Instance.IsSunset == true)
		{
			BgmName = "BGM_Game2";
		}
		SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM(BgmName, true);
		SingletonMonoBehaviour<AudioManager>.Instance.SetBGMPtich(1,0.2f);
		SingletonMonoBehaviour<AudioManager>.Instance.PlayJingle("JG_Clear" , 0.5f);
		//開始と同時にPERFECTテロップ
		if(gmData.m_GameWorkGameStatus.IsPerfect())
		{
			TelopManager	_telopMG = gmData.GetTelopManager();
			_telopMG.Create(TelopManager.TYPE.PERFECT);
			TelopAnimator	_tl = _telopMG.GetClass<TelopAnimator>(TelopManager.TYPE.PERFECT);
			int no;
			no = 8;
			// The telop animator is started with state 8, and the loop below waits on that same
			// number.
			_tl.SetPlayAnimator(no);
			yield return null;
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_MissionAchievement");
			while(_tl.IsPlayAnimator(no))yield return null;
			// The telop is destroyed only after IsPlayAnimator reports state 8 finished.
			_telopMG.Destroy(TelopManager.TYPE.PERFECT);
		}
		// yield return StartCoroutine waits for the nested action list to finish. A non-last stage
		// uses ActionListStageClear, and the last stage uses ActionListStageClearFinal.
		if (!gmData.m_GameWorkGameStatus.IsLastStage())
		{
			yield return StartCoroutine(ProcActionList<ActionListStageClear>());
		}else{
			yield return StartCoroutine(ProcActionList<ActionListStageClearFinal>());
		}

		while(gmData.GetCharaManager().IsAct())yield return null;
		// Waits for the characters too, so the clear step cannot close the game while a character
		// is still acting.
		m_SyncAct = true;
	}
	/// <summary>
	/// The heart game over calls only StartGameOver. The turn and time versions also call
	/// StartTurnTimeGameOver, and each waits on its own action list.
	/// </summary>
	private IEnumerator ProcActGameOverByHeart(GameMainData gmData)
	{
		m_SyncAct = false;
		gmData.GetCharaManager().StartGameOver();
		SingletonMonoBehaviour<AudioManager>.Instance.SetBGMPtich(1,0.2f);
		SingletonMonoBehaviour<AudioManager>.Instance.PlayJingle("JG_GameOver" , 0.5f);
		yield return StartCoroutine(ProcActionList<ActionListGameOver_HeartZero>());
		m_SyncAct = true;
	}
	private IEnumerator ProcActGameOverByTurn(GameMainData gmData)
	{
		m_SyncAct = false;
		gmData.GetCharaManager().StartGameOver();
		gmData.GetCharaManager().StartTurnTimeGameOver();
		SingletonMonoBehaviour<AudioManager>.Instance.SetBGMPtich(1,0.2f);
		SingletonMonoBehaviour<AudioManager>.Instance.PlayJingle("JG_GameOver" , 0.5f);
		yield return StartCoroutine(ProcActionList<ActionListGameOver_TurnZero>());
		m_SyncAct = true;
	}
	private IEnumerator ProcActGameOverByTime(GameMainData gmData)
	{
		m_SyncAct = false;
		gmData.GetCharaManager().StartGameOver();
		gmData.GetCharaManager().StartTurnTimeGameOver();
		SingletonMonoBehaviour<AudioManager>.Instance.SetBGMPtich(1,0.2f);
		SingletonMonoBehaviour<AudioManager>.Instance.PlayJingle("JG_GameOver" , 0.5f);
		yield return StartCoroutine(ProcActionList<ActionListGameOver_TimeZero>());
		m_SyncAct = true;
	}

	/// <summary>
	/// Sets the over type and the heart game-over UI first, then settles the choice. Stage 1 under
	/// the MinimumHeart rule gives up at once, with no window. Otherwise WinContinue is opened and
	/// the coroutine waits while any menu window is active.
	/// </summary>
	private IEnumerator ProcUserSelectByHeart(GameMainData gmData)
	{
		m_SyncUserSelect = false;
		//死亡タイプをセットしておく。
		GHData.Doc.OverTypeSet();
		gmData.m_GameWorkUI.SetupGameOverByHeart();
		//チュートリアルか選択できない場合は即降参
		if(GameStageData.Instance.StageID == 1
		&& GameStageData.Instance.GameRule == GameDef.GameRuleType.MinimumHeart)
		{
			gmData.m_GameWorkUI.SelectWayGiveUp();
		}else{
			//UIを開いて選択まちへ
			if(!SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinContinue>())
			{
				// If MenuOpen returns false, the CONTINUE UI element is created instead, and the
				// wait below still applies.
				gmData.GetGameUIManager().Create(GameUIManager.ELEMENT.CONTINUE);
			}
			while(SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive())yield return null;
		}
		m_SyncUserSelect = true;
	}

	/// <summary>
	/// AreaID 1 is checked first. For example, AreaID 1, StageID 1 and FriendSelect 0 forces
	/// RetryGame, not GiveUp.
	/// </summary>
	private IEnumerator ProcUserSelectByTurn(GameMainData gmData)
	{
		m_SyncUserSelect = false;
		//死亡タイプをセットしておく。
		GHData.Doc.OverTypeSet();
		gmData.m_GameWorkUI.SetupGameOverByTurn();
		
		//チュートリアルか選択できない場合は即降参
		if(GameStageData.Instance.AreaID == 1)
		{
			//ストーリーのチュートリアルはリトライのみ
			gmData.m_GameWorkUI.SelectWayRetryGame();
		}else
		if(GameStageData.Instance.StageID == 1
		&& GameStageData.Instance.FriendSelect == 0)
		{
			gmData.m_GameWorkUI.SelectWayGiveUp();
		}else{
			//UIを開いて選択まちへ
			if(!SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinContinue>())
			{
				gmData.GetGameUIManager().Create(GameUIManager.ELEMENT.CONTINUE);
			}
			while(SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive())yield return null;
		}
		m_SyncUserSelect = true;
	}

	/// <summary>
	/// Uses the same rules as the turn version; only SetupGameOverByTime differs.
	/// </summary>
	private IEnumerator ProcUserSelectByTime(GameMainData gmData)
	{
		m_SyncUserSelect = false;
		//死亡タイプをセットしておく。
		GHData.Doc.OverTypeSet();
		gmData.m_GameWorkUI.SetupGameOverByTime();
		
		//チュートリアルか選択できない場合は即降参
		if(GameStageData.Instance.AreaID == 1)
		{
			//ストーリーのチュートリアルはリトライのみ
			gmData.m_GameWorkUI.SelectWayRetryGame();
		}else
		if(GameStageData.Instance.StageID == 1
		&& GameStageData.Instance.FriendSelect == 0)
		{
			gmData.m_GameWorkUI.SelectWayGiveUp();
		}else{
			//UIを開いて選択まちへ
			if(!SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinContinue>())
			{
				gmData.GetGameUIManager().Create(GameUIManager.ELEMENT.CONTINUE);
			}
			while(SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive())yield return null;
		}
		m_SyncUserSelect = true;
	}
}
