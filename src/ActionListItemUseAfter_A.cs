/*
 * Eases the camera out to a wide shot around the player's position over one second, then ends.
 */
using UnityEngine;

public class ActionListItemUseAfter_A : ActionListBase
{
    public ActionListItemUseAfter_A()
    {
    }

    public override void Setup()
    {
        INIT();

		CAMERA_FREE(1f, 13f, 10.0f, 9.0f, 150, -0.2f);
		WAIT(1);

        END();
    }

	public override Vector3 ActionPos()
	{
		return GetActionPos_Player();
	}
}
