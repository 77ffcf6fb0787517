/*
 * Builds the characters over several calls: INIT initialises the character manager, PREPARE
 * repeats until Prepare succeeds, NOP spends one extra call, and SETTING applies the settings and
 * disables player equipping.
 */
using UnityEngine;

public class GameSubBuildChara : GameSubBase {

	public enum STEP
	{
		INIT,
		PREPARE,
		NOP,	//とりあえず確認用に挟んでおきます

		SETTING
	};
	public override GameMain.STEP SubStep(ref GameMainData gmData)
	{
		switch (GetSubStep()) {
			case (int)STEP.INIT :
			DebugCommon.Log("GameSubBuildChara");
			gmData.GetCharaManager().Init();
			SetSubStep((int)STEP.PREPARE);
			break;
			case (int)STEP.PREPARE :
			// A false Prepare leaves the sub-step unchanged, so the next call tries again.
			if (!gmData.GetCharaManager().Prepare(gmData.m_GameWorkChara)) {
				break;
			}
			SetSubStep((int)STEP.NOP);
			break;
			case (int)STEP.NOP :
			SetSubStep((int)STEP.SETTING);
			break;
			case (int)STEP.SETTING :
			gmData.GetCharaManager().Setting(gmData.m_GameWorkChara);
			gmData.GetCharaManager().SetEnableEquipPlayer(false);
			return GameMain.STEP.BUILD_ITEM;
		}
		return GameMain.STEP.LOOP;
	}
}
