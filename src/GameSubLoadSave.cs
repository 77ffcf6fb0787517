/*
 * Loads the save file, or creates it when none exists, then copies the stage selection from the
 * save into GameStageData and moves to LOAD_CONST. If no GameSave instance exists yet, one is
 * added to a new GameObject. Both the load path and the create path wait for GameSave to report
 * completion before ImportStageID runs.
 */
using UnityEngine;

/// <summary>
/// 本編：データロード.
/// </summary>
public class GameSubLoadSave : GameSubBase
{
	public enum STEP
	{
		LOAD = 0,
		LOAD_SYNC,
        CREATE_SYNC
	}
	
	public GameSubLoadSave()
	{
	}
	
	public override GameMain.STEP SubStep( ref GameMainData gmData )
	{
		switch( GetSubStep() )
		{
		case (int)STEP.LOAD:
		
			DebugCommon.Log("GameSubLoadSave");
			
            if (SingletonMonoBehaviour<GameSave>.Instance == null)
            {
                new UnityEngine.GameObject("GameSave").AddComponent<GameSave>();
            }
            if (SingletonMonoBehaviour<GameSave>.Instance.IsFileExist == true)
            {
				SingletonMonoBehaviour<GameSave>.Instance.RequestLoad();
				
				SetSubStep((int)STEP.LOAD_SYNC);
			}
			else
			{
				SingletonMonoBehaviour<GameSave>.Instance.RequestSave();
				SetSubStep((int)STEP.CREATE_SYNC);
			}
			
			break;
		
    case (int)STEP.LOAD_SYNC:
				if (SingletonMonoBehaviour<GameSave>.Instance.IsDoneLoad == false ) break;

        // Only the load path replaces an AreaID or StageID of 0 with 1; the create path imports
        // the values unchanged.
        if (SingletonMonoBehaviour<GameSave>.Instance.GetData.AreaID == 0)
        {
          SingletonMonoBehaviour<GameSave>.Instance.GetData.AreaID = 1;
        }
        if (SingletonMonoBehaviour<GameSave>.Instance.GetData.StageID == 0)
        {
          SingletonMonoBehaviour<GameSave>.Instance.GetData.StageID = 1;
        }

			ImportStageID();

			return GameMain.STEP.LOAD_CONST;

        case (int) STEP.CREATE_SYNC:
            if (SingletonMonoBehaviour<GameSave>.Instance.IsDoneSave == false) break;

			ImportStageID();

			return GameMain.STEP.LOAD_CONST;
		}


		return GameMain.STEP.LOOP;
	}


	void ImportStageID()
	{
        // MapCode pads AreaID to four digits and StageID to two: AreaID 3 and StageID 7 give
        // map_0003_07.
        GameStageData.Instance.MapCode = "map_" + string.Format("{0:0000}", SingletonMonoBehaviour<GameSave>.Instance.GetData.AreaID) + "_"
            + string.Format("{0:00}", SingletonMonoBehaviour<GameSave>.Instance.GetData.StageID);
        GameStageData.Instance.AreaID = SingletonMonoBehaviour<GameSave>.Instance.GetData.AreaID;
        GameStageData.Instance.StageID = SingletonMonoBehaviour<GameSave>.Instance.GetData.StageID;
		GameStageData.Instance.StageLevel = SingletonMonoBehaviour<GameSave>.Instance.GetData.StageLevel;
        GameStageData.Instance.FriendSelect = SingletonMonoBehaviour<GameSave>.Instance.GetData.FriendSelect;    
	}
}
