/*
 * Centers on the dog, or on the world origin if there is no dog, then widens from ortho 13 to 99
 * over one second.
 */
using UnityEngine;

public class ActionListItemUseAfter_DogFood : ActionListBase
{
    public ActionListItemUseAfter_DogFood()
    {
    }

    public override void Setup()
    {
        INIT();

		CAMERA_FREE(0f, 13.0f, 10.0f, 9.0f, 150, -0.2f);
		SYNC();
		CAMERA_FREE(1f, 99.0f, 10.0f, 9.0f, 150, -0.2f);
      
        WAIT(1.5f);
        END();
    }
    
    public override Vector3 ActionPos()
    {
		return GetActionPos_Dog();
	}
}
