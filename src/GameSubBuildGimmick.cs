/// <summary>
/// Returns LOOP until the gimmick manager's Prepare succeeds, then applies gimmick activity to the
/// item work data and moves on to BUILD_CHARA.
/// </summary>
public class GameSubBuildGimmick : GameSubBase {

	public enum STEP
	{
		SETUP
	};

	public override GameMain.STEP SubStep(ref GameMainData gmData)
	{
		switch (GetSubStep()) {
			case (int)STEP.SETUP :
			if (!gmData.GetMapGimmickManager().Prepare(gmData.m_GameWorkGimmick)) {
				break;
			}
			DebugCommon.Log("GameSubBuildGimmick");
			gmData.m_GameWorkItem.ApplyGimmickActive();
			return GameMain.STEP.BUILD_CHARA;
		}
		return GameMain.STEP.LOOP;
	}
}
