/*
 * Moves to a wide shot of the player over one second while effect 4 (the EFFECT_004 value) is
 * queued twice, half a second apart.
 */
using UnityEngine;

public class ActionListItemUseAfter_Megaphone : ActionListBase
{
    public ActionListItemUseAfter_Megaphone()
    {
    }

    public override void Setup()
    {
        INIT();

        CAMERA_FREE(1f, 16.0f, 10.0f, 9.0f, 150, -0.2f);

        EFFECT(4, 1.5f);
		WAIT(0.5f);
        EFFECT(4, 1.5f);

        WAIT(1);
        END();
    }

    public override Vector3 ActionPos()
    {
        return GetActionPos_Player();
    }
}
