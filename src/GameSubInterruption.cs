/*
 * Starts _SelectResume on entry, which moves straight to NEXT; NEXT then returns DESTROY.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameSubInterruption : GameSubBase
{
    public enum STEP
    {
        INIT = 0,
        WAIT,
		NEXT,
	}

    public override GameMain.STEP SubStep(ref GameMainData gmData)
    {
        switch (GetSubStep())
        {
        case (int)STEP.INIT:
            SetSubStep((int)STEP.WAIT);
			// WAIT is set first because Unity runs the coroutine up to its first yield inside
			// StartCoroutine, so NEXT overwrites it in this call.
			StartCoroutine("_SelectResume");
            break;
        case (int)STEP.WAIT:
            break;
		case (int)STEP.NEXT:
			return GameMain.STEP.DESTROY;
        }
        return GameMain.STEP.LOOP;
    }

    private IEnumerator _SelectResume()
    {
        SetSubStep((int)STEP.NEXT);
        yield return null;
    }
}
