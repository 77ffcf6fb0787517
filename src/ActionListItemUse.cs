/*
 * Cuts instantly to a shot of the player's hip from 10 degrees off their facing and holds it for
 * one second.
 */
using UnityEngine;

public class ActionListItemUse : ActionListBase
{
    public ActionListItemUse()
    {
    }

    public override void Setup()
    {
        INIT();

		CAMERA_FREE(0.0f, 3f, 5.0f, 0.5f, -10 + FACEDIR(), -0.2f);

		WAIT(1f);

        END();
    }
    
    public override Vector3 ActionPos()
    {
		return GetActionPos_PlayerHip();
	}
}
