/*
 * Runs the area-clear dance that follows the last stage, then hands control to the stage result.
 * SubStep is polled once per call and returns LOOP until it is finished. On the first pass it
 * jumps straight to STAGE_RESULT during a tutorial or before the last stage. Otherwise it starts
 * ProcAct and moves to NEXT. ProcAct swaps the UI bars, hides the map, prepares and plays the
 * dance with an action list and fades, and tears down. It sets m_Sync as its final step, which
 * releases the NEXT case.
 */
using System.Collections;
using UnityEngine;

public class GameSubActClear : GameSubBase
{
	public enum STEP
	{
		INIT,
		NEXT
	}

	/// <summary>
	/// Completion signal shared with the coroutine: cleared when ProcAct starts and set only after
	/// its teardown, so SubStep cannot leave NEXT early.
	/// </summary>
	private bool m_Sync;

	public override GameMain.STEP SubStep(ref GameMainData gmData)
	{
		switch (GetSubStep())
		{
		case 0:
			DebugCommon.Log("GameSubActClear");
			if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.IsTutorial() || !gmData.m_GameWorkGameStatus.IsLastStage())
			{
				return GameMain.STEP.STAGE_RESULT;
			}
			// The coroutine runs over many frames while SubStep keeps returning LOOP from the NEXT
			// case.
			StartCoroutine(ProcAct(gmData));
			SetSubStep((int)STEP.NEXT);
			break;
		case 1:
			if (!m_Sync)
			{
				break;
			}
			return GameMain.STEP.STAGE_RESULT;
		}
		return GameMain.STEP.LOOP;
	}

	private IEnumerator ProcAct(GameMainData gmData)
	{
		m_Sync = false;
		gmData.m_GameWorkGameStatus.ResetPlusGauge();
		gmData.m_GameWorkGameStatus.ResetSeishunGauge();
		gmData.GetGameUIManager().Delete(GameUIManager.ELEMENT.HEADDER);
		gmData.GetGameUIManager().Delete(GameUIManager.ELEMENT.FOOTER);
		// Each yield return 0 waits one frame, so the header and footer are deleted a frame before
		// the dance bars are created.
		yield return 0;
		gmData.GetGameUIManager().Create(GameUIManager.ELEMENT.DANCE_TOP_BAR);
		gmData.GetGameUIManager().Create(GameUIManager.ELEMENT.DANCE_BOTTOM_BAR);
		yield return 0;
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.TermOnsenTutorial();
		gmData.m_GameWorkItem.ImportNewGame();
		gmData.m_GameWorkAvatar.ImportNewGame();
		yield return new WaitForSeconds(0.5f);
		gmData.GetMapFixedControl().m_MapGround.gameObject.SetActive(false);
		gmData.GetMapFixedControl().m_MapBorder.gameObject.SetActive(false);
		gmData.GetMapFixedControl().m_MapObjectManager.gameObject.SetActive(false);
		gmData.GetMapFixedControl().m_MapGroundOutOne.gameObject.SetActive(false);
		gmData.GetMapItemManager().gameObject.SetActive(false);
		gmData.GetMapGimmickManager().gameObject.SetActive(false);
		gmData.GetTapManager().gameObject.SetActive(false);
		SingletonMonoBehaviour<SceneManager>.Instance.ReleaseMemory();
		gmData.GetCharaManager().PrepareDance();
		yield return 0;
		// Polls every frame with no timeout; SettingDance and SetupDance run only once
		// SyncPrepareDance reports true.
		while (!gmData.GetCharaManager().SyncPrepareDance())
		{
			yield return 0;
		}
		gmData.GetCharaManager().SettingDance(gmData.m_GameWorkChara);
		gmData.GetCharaManager().SetupDance();
		yield return 0;
		ActionListBase _AL = null;
		// The action list depends on GetNakamaNum: any count above zero plays ActionListAreaClear,
		// zero plays ActionListAreaClearNakamaZero.
		if (gmData.m_GameWorkGameStatus.GetNakamaNum() > 0)
		{
			_AL = new ActionListAreaClear();
		}
		else
		{
			_AL = new ActionListAreaClearNakamaZero();
		}
		_AL.StartAction();
		gmData.GetCharaManager().SetEnableEquipPlayer(true);
		ResumeRec(gmData);
		SingletonMonoBehaviour<FadeManager>.Instance.FadeColor_White();
		SingletonMonoBehaviour<FadeManager>.Instance.Fadein(0.5f);
		yield return 0;
		while (SingletonMonoBehaviour<FadeManager>.Instance.IsFading())
		{
			yield return 0;
		}
		// Holding mouse button 0 cuts the action short; otherwise this waits until IsAction turns
		// false.
		while (_AL.IsAction())
		{
			if (Input.GetMouseButton(0))
			{
				break;
			}
			yield return 0;
		}
		_AL = null;
		gmData.GetCharaManager().StopDance();
		SingletonMonoBehaviour<FadeManager>.Instance.FadeColor_White();
		SingletonMonoBehaviour<FadeManager>.Instance.Fadeout(0.5f);
		yield return 0;
		while (SingletonMonoBehaviour<FadeManager>.Instance.IsFading())
		{
			yield return 0;
		}
		PauseRec(gmData);
		yield return 0;
		gmData.GetGameUIManager().Delete(GameUIManager.ELEMENT.DANCE_TOP_BAR);
		gmData.GetGameUIManager().Delete(GameUIManager.ELEMENT.DANCE_BOTTOM_BAR);
		SingletonMonoBehaviour<SceneManager>.Instance.ReleaseMemory();
		// Set last, after the bars are deleted and memory is released, so STAGE_RESULT starts from
		// a torn-down scene.
		m_Sync = true;
	}
}
