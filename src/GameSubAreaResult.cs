/*
 * Shows the area result window and advances to LOBIREC_SEND once it has been tapped through. The
 * steps run in order: create the RESULT_AREA element and attach WinAreaResult with a white
 * fade-in, wait for the fade, call ActStart, then wait for IsEndTap and destroy the window. Each
 * pass before the end returns LOOP.
 */
using UnityEngine;

public class GameSubAreaResult : GameSubBase
{
	public enum STEP
	{
		INIT,
		FADE,
		START,
		WAIT
	}

	private WinAreaResult win;

	public override GameMain.STEP SubStep(ref GameMainData gmData)
	{
		switch (GetSubStep())
		{
		case 0:
		{
			DebugCommon.Log("GameSubAreaResult");
			GameObject gameObject = gmData.GetGameUIManager().Create(GameUIManager.ELEMENT.RESULT_AREA);
			win = gameObject.AddComponent<WinAreaResult>();
			SingletonMonoBehaviour<FadeManager>.Instance.FadeColor_White();
			SingletonMonoBehaviour<FadeManager>.Instance.Fadein(0.5f);
			SetSubStep((int)STEP.FADE);
			break;
		}
		case 1:
			if (SingletonMonoBehaviour<FadeManager>.Instance.IsFading())
			{
				break;
			}
			SetSubStep((int)STEP.START);
			break;
		case 2:
			if (win != null)
			{
				win.ActStart();
			}
			SetSubStep((int)STEP.WAIT);
			break;
		// If win is null the wait is skipped and control moves on at once.
		case 3:
			if (win != null)
			{
				if (!win.IsEndTap())
				{
					break;
				}
				Object.Destroy(win.gameObject);
			}
			return GameMain.STEP.LOBIREC_SEND;
		}
		return GameMain.STEP.LOOP;
	}
}
