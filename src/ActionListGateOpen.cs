/*
 * Frames the gate's center at height 2.5, holds for 2.8 seconds, then widens from ortho 5 to 8
 * over half a second before ending.
 */
using UnityEngine;

/// <summary>
/// ActionListGateOpen : ActionListBase
/// </summary>
public class ActionListGateOpen : ActionListBase
{
    // default constructor
    public ActionListGateOpen()
    {
    }

    public override void Setup()
    {
        INIT();
		CAMERA_FREE(0.0f, 5, 15.0f, 6.0f, 180, -0.2f);

		WAIT(2.8f);
		CAMERA_FREE(0.5f, 8, 15.0f, 6.0f, 180, -0.2f);

		WAIT(1.5f);

        END();
    }
    
    public override Vector3 ActionPos()
    {
		return GetActionPos_GimmickGateCenter();
	}
}
