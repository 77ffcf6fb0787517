/*
 * Same sequence as ActionListStageClear, but telop 11 (the TELOP_AREA_CLEAR value) replaces the
 * stage-clear telop and the first shot uses the default near clip.
 */
using UnityEngine;

public class ActionListStageClearFinal : ActionListBase
{
	public override void Setup()
	{
		INIT();
		
		CAMERA_FREE(0f, 2.5f, 2.0f, 0.5f, 0 + FACEDIR(), -0.2f);
		
		WAIT(1f);
		
		CAMERA_FREE(1.25f, 6.0f, 1.5f, 1.25f, 170, -0.2f);

		WAIT(1.5f);
		TELOP(11, 0);

		
		// The character leaves the stage after the telop is queued, then the fade follows.
		CHARA_LEAVESTAGE();
		
		WAIT(3.5f);
		FADEOUT_WHITE(1.5f);
		
		WAIT(2.0f);
		
		END();
	}
	
	public override Vector3 ActionPos()
	{
		return GetActionPos_PlayerBast();
	}
}
