/*
 * Saves, then waits a fixed number of calls and for the save to finish. It runs the after-start
 * tutorial if one triggers and waits for the characters to stop, then picks the next main step
 * from the game status.
 */
using UnityEngine;

public class GameSubGameStart : GameSubBase
{
	private int m_Counter = 0;

	public enum STEP
	{
		INIT = 0,
		SAVE_SYNC,
		TUTORIAL_SYNC,
		NEXT,
	}

	public override GameMain.STEP SubStep(ref GameMainData gmData)
	{
		switch(GetSubStep())
		{
		case (int)STEP.INIT:
			// SAVE_SYNC decrements before it tests. Calls 1–9 see 9 down to 1 and wait, and the
			// 10th sees 0 and goes on to the save check.
			m_Counter = 10;
			Save();
			SetSubStep((int)STEP.SAVE_SYNC);
			break;
		case (int)STEP.SAVE_SYNC:
			if(--m_Counter > 0)
			{
				break;
			}
			if(!IsSaveDone())
			{
				break;
			}
			// If the tutorial starts, the wait for character action moves to TUTORIAL_SYNC.
			if(ExecTutorial(GameDef.TutorialTrigger.AfterGameStart))
			{
				SetSubStep((int)STEP.TUTORIAL_SYNC);
				break;
			}
			if(gmData.GetCharaManager().IsAct())
			{
				break;
			}
			SetSubStep((int)STEP.NEXT);
			break;
		case (int)STEP.TUTORIAL_SYNC:
			if(!IsTutorialDone())
			{
				break;
			}
			if(gmData.GetCharaManager().IsAct())
			{
				break;
			}
			SetSubStep((int)STEP.NEXT);
			break;
		case (int)STEP.NEXT:
			// If the status is no longer None at the start, an item that is chosen but not
			// committed resets the status and IsGameEnd and goes to ITEM_USE. Otherwise it goes to
			// GAME_END.
			if(gmData.m_GameWorkGameStatus.GetGameStatus() != GameWorkGameStatus.GameStatus.None)
			{
				if(gmData.m_GameWorkItem.GetUseItemID() > 0
				&& !gmData.m_GameWorkItem.IsCommitUseItem())
				{
					//仕切り直し
					gmData.m_GameWorkGameStatus.SetGameStatus(GameWorkGameStatus.GameStatus.None);
					gmData.m_GameWorkGameStatus.IsGameEnd = false;
					return GameMain.STEP.ITEM_USE;
				}else{
					gmData.m_GameWorkItem.AddMenuData_GainKakinItem();
					return GameMain.STEP.GAME_END;
				}
			}else{
				return GameMain.STEP.TURN_START;
			}
		default:
			break;
		}
		return GameMain.STEP.LOOP;
	}
}
