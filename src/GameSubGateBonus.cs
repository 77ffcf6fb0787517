/*
 * Runs the bonus phase after the gate opens. A closed gate or a tutorial skips straight to NEXT.
 * Otherwise it starts ActionListGateBonus, sets up the board for insertion, and waits for the
 * action list, map items and characters before GIMMICK_PROGRESS.
 */
using UnityEngine;

public class GameSubGateBonus : GameSubBase
{
	/// <summary>
	/// Created in INIT_ITEM and cleared once its action ends; WAIT treats null as finished.
	/// </summary>
	ActionListGateBonus	m_ALGateBonus = null;

	public enum STEP
	{
		INIT_ITEM = 0,
		INIT_INSERT = 1,
		WAIT = 2,
		NEXT,
	}
    public override GameMain.STEP SubStep(ref GameMainData gmData)
    {
        switch (GetSubStep())
        {
		case (int)STEP.INIT_ITEM:
			if(!gmData.m_GameWorkGameStatus.IsGateOpened())
			{
				SetSubStep((int)STEP.NEXT);
			}else
			if(SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.IsTutorial())
			{
				SetSubStep((int)STEP.NEXT);
			}else{
				//投入枠を表示する
				m_ALGateBonus = new ActionListGateBonus();
				m_ALGateBonus.StartAction();
				//キャラクター全表示
				gmData.GetCharaManager().SetShowAll(true);
				//もう地形は表示しない。
                SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.SetupEmpty();
				//投入枠を表示しておく
				gmData.GetCharaManager().StartInsert(GameDef.INSERT_CHARANUM);
				//もうアイテムは復活しない。
				gmData.m_GameWorkMapItem.FallItemBonus();
				//効果音をならす。
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_CapsuleAdvent");
				SetSubStep((int)STEP.WAIT);
			}
			break;
		case (int)STEP.WAIT:
            // Waits in order for the action list, then map items, then characters. Once the list
            // has ended, later calls check only the two managers.
            if (m_ALGateBonus != null && m_ALGateBonus.IsAction())
			{
				break;
			}
			m_ALGateBonus = null;
            DebugCommon.Log("GateBonusWait end.");
			if(gmData.GetMapItemManager().IsAct())
			{
				break;
			}
			if(gmData.GetCharaManager().IsAct())
			{
				break;
			}
            DebugCommon.Log("Bouns Act end.");
            SetSubStep((int)STEP.NEXT);
			break;
		case (int)STEP.NEXT:
			// The skip paths also end here, so GIMMICK_PROGRESS always follows.
			return GameMain.STEP.GIMMICK_PROGRESS;
        }
        return GameMain.STEP.LOOP;
    }
}
