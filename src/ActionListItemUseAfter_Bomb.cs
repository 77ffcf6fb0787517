/*
 * Frames the map origin, widens to ortho 15, and queues effect 6 (the EFFECT_006 value) three
 * times, 0.3 seconds apart, each with a time of 3.
 */
using UnityEngine;

public class ActionListItemUseAfter_Bomb : ActionListBase
{
    public ActionListItemUseAfter_Bomb()
    {
    }

    public override void Setup()
    {
        INIT();

		CAMERA_FREE(0f, 7.0f, 10.0f, 6.0f, 135, -0.2f);
		SYNC();
		CAMERA_FREE(0.5f, 15.0f, 10.0f, 6.0f, 135, -0.2f);

        EFFECT(6, 3);
		WAIT(0.3f);

        EFFECT(6, 3);
		WAIT(0.3f);

        EFFECT(6, 3);

        // The final 3-second wait matches the time given to the last effect.
        WAIT(3);

        END();
    }

    public override Vector3 ActionPos()
    {
        return GetActionPos_MapCenter();
    }
}
