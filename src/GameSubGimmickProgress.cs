/*
 * Ends the turn's gimmick phase. It forces the tap camera and, when the EXP-mode flag is set,
 * closes that mode: gather, event log and BGM restore. It then waits for the characters, runs the
 * gimmick Progress, and waits for both before TURN_END.
 */
using UnityEngine;

public class GameSubGimmickProgress : GameSubBase
{
	public enum STEP
	{
		EXP_END = 0,
		INIT,
		WAIT,
		NEXT,
	}

	public override GameMain.STEP SubStep(ref GameMainData gmData)
	{
		switch(GetSubStep())
		{
		case (int)STEP.EXP_END:
			//カメラを無効にして必ずタップさせる
			GameMainFunction.SetTapCamera();
			//青春EXP終了なら
			if(SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetFenbeNoFlag())
			{
				// Runs only when GetFenbeNoFlag is true; the order is gather, SetFenbeNoFlag, then
				// EndFenbeNo.
				SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().StartEXPGather();
				SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.SetFenbeNoFlag();
				//青春EXP終了イベント
				SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().EndFenbeNo();
				//イベントログ送信「EXP MODE」
				TapjoyManager.EventKind	eventKind = TapjoyManager.EventKind.GAME_FENBENO_MODE;
				// Event stages log EVENT_FENBENO_MODE instead of GAME_FENBENO_MODE, along with
				// area, stage and level.
				if( GameStageData.Instance.IsEvent == true ){
					eventKind = TapjoyManager.EventKind.EVENT_FENBENO_MODE;
				}
				SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventGame(
					eventKind,
					GameStageData.Instance.AreaID,
					GameStageData.Instance.StageID,
					GameStageData.Instance.StageLevel);
				//BGM変更
				string	BgmName = "BGM_Game1";
				// Same BGM precedence as the clear performance: event, then sunset, then
				// BGM_Game1.
				if(GameStageData.Instance.IsEvent == true)
				{
					BgmName = "BGM_EventArea";
				}
				else if(GameStageData.Instance.IsSunset == true)
				{
					BgmName = "BGM_Game2";
				}
				SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM(BgmName, true);
			}
            SetSubStep((int)STEP.INIT);
			break;
		case (int)STEP.INIT:
			// Progress starts only after the characters stop, and WAIT checks the characters again
			// with the gimmick progress.
			if(gmData.GetCharaManager().IsAct())
			{
				break;
			}
			gmData.GetMapGimmickManager().Progress();
			SetSubStep((int)STEP.WAIT);
			break;
		case (int)STEP.WAIT:
			if(gmData.GetCharaManager().IsAct())
			{
				break;
			}
			if(gmData.GetMapGimmickManager().IsActProgress())
			{
				break;
			}
			SetSubStep((int)STEP.NEXT);
			break;
		case (int)STEP.NEXT:
			return GameMain.STEP.TURN_END;
		}
        return GameMain.STEP.LOOP;
	}
}
