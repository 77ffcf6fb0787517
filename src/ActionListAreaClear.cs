/*
 * Plays a scripted camera sequence around the player's face height: repeated free-camera moves
 * alternate rotations around the player, with a dance started after the first settle and stopped
 * near the end. The WAIT times in this list total 24.8 seconds.
 */
using UnityEngine;

/// <summary>
/// ActionListAreaClear : ActionListBase
/// </summary>
public class ActionListAreaClear : ActionListBase
{
	// default constructor
    public ActionListAreaClear()
    {
    }

	public override void Setup()
	{
		INIT();

		// A zero-time CAMERA_FREE followed by SYNC sets the starting shot before the 2-second move
		// that comes after it.
		CAMERA_FREE(0.0f, 13.0f, 10.0f, 5.0f, 185, -0.2f);
		SYNC();
		CAMERA_FREE(2f, 3f, 10.0f, 0.5f, 170, -0.2f);

		WAIT(3f);

		CHARA_START_DANCE();

		WAIT(2f);

		CAMERA_FREE(0.0f, 4.0f, 10.0f, 3.0f, 150, -0.2f);
		
		WAIT(4f);

		CAMERA_FREE(0.0f, 4.0f, 10.0f, 3.0f, 210, -0.2f);
		WAIT(4f);


		CAMERA_FREE(0.0f, 3f, 10.0f, 1.0f, 170, -0.2f);
		WAIT(1f);

		CAMERA_FREE(0.0f, 4.0f, 10.0f, 1.0f, 150, -0.2f);
		WAIT(1f);

		CAMERA_FREE(0.0f, 4.0f, 10.0f, 1.0f, 210, -0.2f);
		WAIT(1f);

		CAMERA_FREE(0.0f, 5f, 10.0f, 1.0f, 190, -0.2f);
		WAIT(0.5f);

		CAMERA_FREE(1f, 13.0f, 10.0f, 5.0f, 170, -0.2f);

		WAIT(1f);

		CAMERA_FREE(0.0f, 7.0f, 10.0f, 3.0f, 210, -0.2f);
		SYNC();
		CAMERA_FREE(2f, 7f, 10.0f, 3.0f, 175, -0.2f);

		WAIT(2f);

		CAMERA_FREE(0.0f, 7.0f, 10.0f, 7.0f, 150, -0.2f);
		SYNC();
		CAMERA_FREE(2f, 7f, 10.0f, 7.0f, 190, -0.2f);

		
		WAIT(2f);
		
		// A single wide shot (ortho 15) held for half a second, then a 2-second move closes in to
		// ortho 3 before the dance is stopped.
		CAMERA_FREE(0.0f, 15f, 10.0f, 7.0f, 180, -0.2f);

		WAIT(0.5f);

		CAMERA_FREE(2f, 3f, 10.0f, 1.0f, 170, -0.2f);

		WAIT(1.8f);

		CHARA_STOP_DANCE();

		WAIT(1f);
		
		END();
	}

	public override Vector3 ActionPos()
	{
		return GetActionPos_PlayerFace();
    }
}
