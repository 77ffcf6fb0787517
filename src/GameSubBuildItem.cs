/// <summary>
/// Initialises the map item manager and calls Prepare once; if that fails, SETUP calls Prepare
/// again on each later call until it returns true, then moves on to BUILD_CAMERA.
/// </summary>
public class GameSubBuildItem : GameSubBase {

	public enum STEP
	{
		INIT,
		SETUP
	};

	public override GameMain.STEP SubStep(ref GameMainData gmData)
	{
		switch (GetSubStep()) {
			case (int)STEP.INIT :
			DebugCommon.Log("GameSubBuildItem");
			gmData.GetMapItemManager().Init();
			if (gmData.GetMapItemManager().Prepare(gmData.m_GameWorkMapItem)) {
				return GameMain.STEP.BUILD_CAMERA;
			}
			SetSubStep((int)STEP.SETUP);
			break;
			case (int)STEP.SETUP :
			if (gmData.GetMapItemManager().Prepare(gmData.m_GameWorkMapItem)) {
				return GameMain.STEP.BUILD_CAMERA;
			}
			break;
		}
		return GameMain.STEP.LOOP;
	}
}
