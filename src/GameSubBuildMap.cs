/*
 * Builds the fixed map: INIT initialises the map control and tries Prepare once, and if that
 * fails, SETUP retries Prepare on each later call until it succeeds and returns BUILD_GIMMICK.
 */
using UnityEngine;

public class GameSubBuildMap : GameSubBase {

	public enum STEP
	{
		INIT,
		SETUP
	};
	
	public override GameMain.STEP SubStep(ref GameMainData gmData)
	{
		switch (GetSubStep()) {
			case (int)STEP.INIT :
			DebugCommon.Log("GameSubBuildMap");
			gmData.GetMapFixedControl().Init();
			if (gmData.GetMapFixedControl().Prepare()) {
				return GameMain.STEP.BUILD_GIMMICK;
			}
			SetSubStep((int)STEP.SETUP);
			break;
			case (int)STEP.SETUP :
			if (gmData.GetMapFixedControl().Prepare()) {
				return GameMain.STEP.BUILD_GIMMICK;
			}
			break;
		}
		return GameMain.STEP.LOOP;
	}
}
