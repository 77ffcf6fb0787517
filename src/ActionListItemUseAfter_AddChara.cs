/*
 * Starts an instant wide shot of the world origin, pulls out from ortho 13 to 40 over 2.5 seconds,
 * then waits for a tap.
 */
using UnityEngine;

public class ActionListItemUseAfter_AddChara : ActionListBase
{
    public ActionListItemUseAfter_AddChara()
    {
    }

    public override void Setup()
    {
        INIT();

		// The instant shot and the 2.5-second move are queued back to back with no wait between
		// them.
		CAMERA_FREE(0.0f, 13.0f, 9.0f, 10.0f, 150f, -0.2f);

		CAMERA_FREE(2.5f, 40.0f, 9.0f, 10.0f, 120f, -0.2f);

		WAIT(4f);

		// 会話演出でタップを待つ処理
		CAMERA_TAP();

        END();
    }
    
    public override Vector3 ActionPos()
    {
        return GetActionPos_MapCenter();
    }
}
