/*
 * When a collection item appears, this shows its telop (6, matching TELOP_COLLECTION_APR), then
 * swings a wide camera from rotation 200 to 150 over 2 seconds around the item's position.
 */
using UnityEngine;

/// <summary>
/// スペシャルポイント登場演出
/// </summary>
public class ActionListCollectionApr : ActionListBase
{
    public ActionListCollectionApr()
    {
    }

	public override void Setup()
	{
		INIT();

		TELOP(6,0);
		CAMERA_FREE(0f, 15, 20f, 15f, 200, -0.2f);
		
		SYNC();

		// The 2-second move starts after the SYNC that follows the instant starting shot.
		CAMERA_FREE(2, 5, 20f, 15, 150, -0.2f);
		
		WAIT(2.5f);
		SYNC();

		END();

	}
    

	public override Vector3 ActionPos()
	{
		return GetActionPos_CollectionFall();
	}
}
