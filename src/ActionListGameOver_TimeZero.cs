/*
 * Game-over sequence for time running out: a one-second move near the player's face, then telops 8
 * and 20, matching TELOP_GAMEOVER and TELOP_GAMEOVER_TIME.
 */
using UnityEngine;

public class ActionListGameOver_TimeZero : ActionListBase
{
    public ActionListGameOver_TimeZero()
    {
    }

    public override void Setup()
    {
				float Cam = FACEDIR();
				// For example, a facing of -90 becomes 270 here, giving a camera rotation of 260.
				if (Cam < 0) Cam += 360;

        INIT();
		
        CAMERA_FREE(1f, 2f, 3f, 0.5f, -10 + Cam, -0.2f);

        WAIT(1.5f);

        TELOP(8, 5f);
		TELOP(20, 5f);

        WAIT(3f);
                
        END();
    }

    public override Vector3 ActionPos()
    {
        return GetActionPos_PlayerFace();
    }
}
