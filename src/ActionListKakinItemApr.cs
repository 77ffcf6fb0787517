/*
 * Shows telop 16 (the TELOP_KAKIN_ITEM_APR value), then moves the camera over half a second to
 * frame the ITEM map item.
 */
using UnityEngine;

/// <summary>
/// 課金アイテム登場演出
/// </summary>
public class ActionListKakinItemApr : ActionListBase
{
    public ActionListKakinItemApr()
    {
    }

	public override void Setup()
	{
		INIT();
		
		TELOP(16,0);

		// The camera move is queued after the telop and a SYNC, so it follows them in the list.
		SYNC();
		
		CAMERA_FREE(0.5f, 5.0f, 10.0f, 5.0f, 150, -0.2f);
		
		WAIT(2f);
		SYNC();

		END();
	}
    

	public override Vector3 ActionPos()
	{
		return GetActionPos_KakinItemFall();
	}
}
