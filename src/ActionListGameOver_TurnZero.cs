/*
 * Game-over sequence for running out of turns: the same camera move as the time-out case, followed
 * by telops 8 and 9, matching TELOP_GAMEOVER and TELOP_GAMEOVER_TURN.
 */
using UnityEngine;

public class ActionListGameOver_TurnZero : ActionListBase
{
    public ActionListGameOver_TurnZero()
    {
    }

    public override void Setup()
    {
				float Cam = FACEDIR();
				// A negative facing gains 360, so -45 becomes 315 and the rotation below is 305.
				if (Cam < 0) Cam += 360;

        INIT();

        CAMERA_FREE(1f, 2f, 3f, 0.5f, -10 + Cam, -0.2f);

        WAIT(1.5f);

        TELOP(8, 5f);
				TELOP(9, 5f);

        WAIT(3f);

        END();
    }

    public override Vector3 ActionPos()
    {
        return GetActionPos_PlayerFace();
    }
}
