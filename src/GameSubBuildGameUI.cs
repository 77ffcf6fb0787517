/// <summary>
/// Sets up the game UI in one call: it initialises the UI manager, creates the header and footer
/// elements, then hands over to BUILD_TAP.
/// </summary>
public class GameSubBuildGameUI : GameSubBase {

	public enum STEP
	{
		SETUP
	};

	public override GameMain.STEP SubStep(ref GameMainData gmData)
	{
		switch (GetSubStep()) {
			case (int)STEP.SETUP :
			DebugCommon.Log("GameSubBuildGameUI");
			gmData.GetGameUIManager().Init();
			gmData.GetGameUIManager().Create(GameUIManager.ELEMENT.HEADDER);
			gmData.GetGameUIManager().Create(GameUIManager.ELEMENT.FOOTER);
			return GameMain.STEP.BUILD_TAP;
		}
		return GameMain.STEP.LOOP;
	}
}
