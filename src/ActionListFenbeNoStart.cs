/*
 * Frames the player's face from their current facing, tightens the shot over 2 seconds, waits,
 * then queues a tap wait before END.
 */
using UnityEngine;

// 青春エキサイティングモードのアクション演出
/// <summary>
/// ActionListFenbeNoStart : ActionListBase
/// </summary>
public class ActionListFenbeNoStart : ActionListBase
{
	// default constructor
	public ActionListFenbeNoStart()
	{
	}

	public override void Setup()
	{
		INIT();

		// Both rotations add FACEDIR(), read once while Setup runs, so the shot is framed relative
		// to where the player is facing.
		CAMERA_FREE(0.0f, 2.5f, 9.0f, 4.5f, 0 + FACEDIR(), 95.0f);
		
		WAIT(0.1f);

		CAMERA_FREE(2.0f, 1.5f, 4.0f, 0.5f, 0 + FACEDIR(), -0.2f);

		// テロップ.アクションの待ち処理
		WAIT(3.5f);
		
		CAMERA_TAP();

		END();
	}
	
	public override Vector3 ActionPos()
	{
		return GetActionPos_PlayerFace();
	}
}
