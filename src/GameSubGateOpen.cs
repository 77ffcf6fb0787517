/*
 * Opens the gate when the total count reaches the gate quota and the gate is not already open. It
 * plays ActionListGateOpen together with the ProcGateOpen animation coroutine, marks the gate
 * opened once the list ends, and runs any after-open tutorial before GATE_BONUS. When the
 * condition fails, control goes straight to GIMMICK_PROGRESS.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameSubGateOpen : GameSubBase
{
	ActionListGateOpen	m_ALGateOpen = null;

	public enum STEP
	{
		INIT = 0,
		START,
		APR_017,
		WAIT,
		TUTORIAL_SYNC,
		NEXT,
	}
    public override GameMain.STEP SubStep(ref GameMainData gmData)
    {
        switch (GetSubStep())
        {
		case (int)STEP.INIT:
			//置かれたボールが投入数に達していたら
			//ただし、既にオープン状態であってはならない
			if( (!gmData.m_GameWorkGameStatus.IsGateOpened())
			 && (gmData.m_GameWorkGameStatus.GetNakamaNumTotal() >= gmData.m_GameWorkGameStatus.GetGateQueNum()))
			{
				// For example, a total of 5 against a quota of 5 opens the gate, while 4 returns
				// GIMMICK_PROGRESS.
				DebugCommon.Log("Gate open!");
				SetSubStep((int)STEP.START);
			}else{
				return GameMain.STEP.GIMMICK_PROGRESS;
			}
			break;
		case (int)STEP.START:
			m_ALGateOpen = new ActionListGateOpen();
			m_ALGateOpen.StartAction();
			// WAIT polls only the action list, so this three-second coroutine can still be running
			// when the step moves on.
			StartCoroutine(ProcGateOpen(gmData));
			SetSubStep((int)STEP.WAIT);
			break;
		case (int)STEP.WAIT:
            if (m_ALGateOpen != null && m_ALGateOpen.IsAction())
			{
				break;
			}
            // Set only after the action list ends, so IsGateOpened stays false during the open
            // performance.
            gmData.m_GameWorkGameStatus.SetGateOpened();
			m_ALGateOpen = null;
            DebugCommon.Log("GateOpenWait end.");
			if(ExecTutorial(GameDef.TutorialTrigger.AfterGateOpen))
			{
				SetSubStep((int)STEP.TUTORIAL_SYNC);
			}else{
				SetSubStep((int)STEP.NEXT);
				break;
			}
			break;
		case (int)STEP.TUTORIAL_SYNC:
			if(!IsTutorialDone())
			{
				break;
			}
			SetSubStep((int)STEP.NEXT);
			break;
        case (int)STEP.NEXT:
			//ボーナスゲート実行
			return GameMain.STEP.GATE_BONUS;
        }
        return GameMain.STEP.LOOP;
    }

	/// <summary>
	/// Plays animation 0 on every G_016 gimmick, waits three seconds, then plays animation 0 on
	/// every G_017 gimmick.
	/// </summary>
	private IEnumerator ProcGateOpen(GameMainData gmData)
	{
		//開くフラグ
		gmData.m_GameWorkGimmick.ForEach
		(
			(GameWorkGimmick.GWGimmick gw) =>
			{
				if (gw.m_Enum == GameDef.MapObjGimmick.G_016)
				{
					gw.m_MapGimmick.AnimPlay(0);
				}
				return true;
			}
		);

		yield return new WaitForSeconds(3.0f);

		//中の水受け皿
		gmData.m_GameWorkGimmick.ForEach
		(
			(GameWorkGimmick.GWGimmick gw) =>
			{
				if (gw.m_Enum == GameDef.MapObjGimmick.G_017)
				{
					gw.m_MapGimmick.AnimPlay(0);
				}
				return true;
			}
		);
	}
}
