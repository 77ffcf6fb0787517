/*
 * Game-over sequence for hearts reaching zero: the camera moves in over one second near the
 * player's facing, then telops 8 and 10 are queued (TELOP_GAMEOVER and TELOP_GAMEOVER_HEART by
 * value).
 */
using UnityEngine;

public class ActionListGameOver_HeartZero : ActionListBase
{
    public ActionListGameOver_HeartZero()
    {
    }

    public override void Setup()
    {
				float Cam = FACEDIR();
				// Negative facing is shifted into a non-negative range; for example -90 becomes
				// 270, so the rotation below is 240. FACEDIR only reads the player, so it can run
				// before INIT.
				if (Cam < 0) Cam += 360;

        INIT();
        
        CAMERA_FREE(1f, 2.5f, 5f, 1f, -30 + Cam, -0.2f);

        WAIT(1.5f);

        TELOP(8, 0f);
        TELOP(10, 0f);

        WAIT(3f);
        END();
    }

    public override Vector3 ActionPos()
    {
        return GetActionPos_PlayerDown();
    }
};
