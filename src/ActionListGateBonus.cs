/*
 * When the bonus gate opens, the sequence shows telop 14 (the TELOP_BONUS_TIME value) and pulls
 * the camera out from ortho 13 to 40 over 2.5 seconds around the world origin, then waits for a
 * tap.
 */
using UnityEngine;

/// <summary>
/// ActionListGateBonus : ActionListBase
/// </summary>
public class ActionListGateBonus : ActionListBase
{
    // default constructor
    public ActionListGateBonus()
    {
    }

    public override void Setup()
    {
        INIT();
		CAMERA_FREE(0.0f, 13.0f, 9.0f, 10.0f, 150f, -0.2f);

		TELOP(14, 0);

		// There is no WAIT or SYNC before this line, so the 2.5-second move is queued right after
		// the telop command.
		CAMERA_FREE(2.5f, 40.0f, 9.0f, 10.0f, 120f, -0.2f);

		WAIT(4f);

		// ボーナスタイム会話演出でタップを待つ処理
		CAMERA_TAP();

        END();
    }
    
    public override Vector3 ActionPos()
    {
		return GetActionPos_MapCenter();
	}
}
