/*
 * Holds fixed data for a scripted gate-opening scene: an ordered list of action commands and the
 * two camera setups used with them, each read through GameActionManager's ActionCmd and
 * ActionCamera types.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameActionData   {

	/// <summary>
	/// Commands in order: a telop with parameter 1, a camera step, a 3-second wait, a 2-second
	/// CAMERA_LEAP with parameter 1, a 2.5-second wait and a SYNC. The list ends with a command
	/// left at all default values.
	/// </summary>
	public static List<GameActionManager.ActionCmd>	m_CmdGateOpen = new List<GameActionManager.ActionCmd>
	{
		new GameActionManager.ActionCmd { m_Action = GameActionManager.Action.TELOP, m_Param	= 1 },
		new GameActionManager.ActionCmd { m_Action = GameActionManager.Action.CAMERA, },
		new GameActionManager.ActionCmd { m_Action = GameActionManager.Action.WAIT, m_Time = 3.0f },
		new GameActionManager.ActionCmd { m_Action = GameActionManager.Action.CAMERA_LEAP, m_Time = 2.0f, m_Param	= 1 },
		new GameActionManager.ActionCmd { m_Action = GameActionManager.Action.WAIT, m_Time = 2.5f },
		new GameActionManager.ActionCmd { m_Action = GameActionManager.Action.SYNC, },
		new GameActionManager.ActionCmd {  },
	};
	
	/// <summary>
	/// The two setups share offset, distance and ortho size, and differ only in height (2.5 vs 1.5)
	/// and Y-axis rotation (170 vs 190).
	/// </summary>
	public static List<GameActionManager.ActionCamera> m_CamGateOpen = new List<GameActionManager.ActionCamera>
	{
		new GameActionManager.ActionCamera { m_Offset = new Vector3( 0, 2, 0 ), m_Distance = 5, m_Height = 2.5f, m_Ortho = 5, m_RotationYAxis = 170 },
		new GameActionManager.ActionCamera { m_Offset = new Vector3( 0, 2, 0 ), m_Distance = 5, m_Height = 1.5f, m_Ortho = 5, m_RotationYAxis = 190 },
	};
	
}
