/*
 * Stage clear: a tight shot on the player's facing, an ease to rotation 170, then the
 * TELOP_STAGE_CLEAR telop, the leave-stage command and a 1.5-second white fade.
 */
using UnityEngine;

public class ActionListStageClear : ActionListBase
{
	public override void Setup()
	{
		INIT();
		
		CAMERA_FREE(0f, 2.5f, 2.0f, 0.5f, 0 + FACEDIR(), 95);
		
		WAIT(1f);
		
		CAMERA_FREE(1.25f, 6.0f, 1.5f, 1.25f, 170, -0.2f);
		
		WAIT(1.5f);
		TELOP(TELOP_STAGE_CLEAR, 0f);

		CHARA_LEAVESTAGE();
	
		WAIT(3.5f);
		// The 2-second wait after the 1.5-second fade leaves time for the fade to finish before
		// END.
		FADEOUT_WHITE(1.5f);
		
		WAIT(2.0f);
		
		END();
	}
	
	public override Vector3 ActionPos()
	{
		return GetActionPos_PlayerBast();
	}
}
