/*
 * A shorter clear sequence: a close shot on the player's face, a dance start, then one 5-second
 * pull-back to a wide angle before END.
 */
using UnityEngine;

/// <summary>
/// ActionListAreaClearNakamaZero : ActionListBase
/// </summary>
public class ActionListAreaClearNakamaZero : ActionListBase
{
	// default constructor
    public ActionListAreaClearNakamaZero()
    {
    }

	public override void Setup()
	{
		INIT();

		CAMERA_FREE(0.0f, 2.5f, 10.0f, 0.5f, 175, -0.2f);
		SYNC();
		
		WAIT(1f);

		CHARA_START_DANCE();

		// Because there is no WAIT before it, this move is queued directly after the dance
		// command.
		CAMERA_FREE(5f, 15f, 10.0f, 8.0f, 200, -0.2f);
	
		WAIT(5f);
		
		END();
	}

	public override Vector3 ActionPos()
	{
		return GetActionPos_PlayerFace();
	}
}
