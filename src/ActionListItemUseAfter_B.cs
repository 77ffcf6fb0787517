/*
 * Cuts to a shot of the map origin at ortho 5, then opens to ortho 99 over 0.3 seconds and holds
 * for 2 seconds.
 */
using UnityEngine;

public class ActionListItemUseAfter_B : ActionListBase
{
    public ActionListItemUseAfter_B()
    {
    }

    public override void Setup()
    {
        INIT();


		 CAMERA_FREE(0, 5, 20f, 15f, 200, -0.2f);
		 SYNC();
		CAMERA_FREE(0.3f, 99, 20f, 15f, 190, -0.2f);
		WAIT(2);

        END();
    }

    public override Vector3 ActionPos()
    {
        return GetActionPos_MapCenter();
    }
}
