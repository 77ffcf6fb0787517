/*
 * Eases over 2 seconds into a wide shot at ortho 13 around the player's face height, then waits 3
 * seconds before ending.
 */
using UnityEngine;

public class ActionListItemUseAfter_Magnet : ActionListBase
{
    public ActionListItemUseAfter_Magnet()
    {
    }

    public override void Setup()
    {
        INIT();
        
        CAMERA_FREE(2f, 13.0f, 10.0f, 9.0f, 150, -0.2f);
        
        WAIT(3);
        END();
    }

	public override Vector3 ActionPos()
	{
		return GetActionPos_PlayerFace ();
	}
}
