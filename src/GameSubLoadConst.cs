/*
 * Loads the constant game tables and the stage's map data, then moves to LOAD_STAGEHASH. SubStep
 * registers five TSV tables and requests them, waits until none is left unloaded, then starts
 * ProcLoadMapData and waits on m_SyncLoadMapData. A table load error sends SubStep to ERROR, where
 * it idles while INewWorkError shows a retry or close popup and either restarts at INIT or leaves
 * for the title scene. ProcLoadMapData retries timeouts itself, shows the same popup for other
 * errors, and on success stores the map data in GameMapData.
 */
using UnityEngine;
using System.Collections;

//--------------------------------------------------------------------------------
/// <summary>	
///ゲームフローのサブフロー:マップの切り替え処理	
/// </summary>	
//--------------------------------------------------------------------------------

public class GameSubLoadConst : GameSubBase
{
	public enum STEP
	{
		INIT = 0,
		WAIT,				// 通信待ち
		LOAD_MAPDATA,		// レベルデータロード開始
		LOAD_MAPDATA_SYNC,	// レベルデータロード終了待ち
        ERROR,
	}

	/// <summary>
	/// Cleared at the start of ProcLoadMapData and set only once the map data has arrived;
	/// LOAD_MAPDATA_SYNC waits on it.
	/// </summary>
	bool m_SyncLoadMapData;

	public GameSubLoadConst()
	{
	}

	public override GameMain.STEP SubStep( ref GameMainData gmData )
	{
		switch( GetSubStep() )
		{
		case (int)STEP.INIT:
			DebugCommon.Log("GameSubLoadConst");
			
            SingletonMonoBehaviour<TsvManager>.Instance.Add<TsvTblMapque>(false);
			SingletonMonoBehaviour<TsvManager>.Instance.Add<TsvTblPlacement>(false);
			SingletonMonoBehaviour<TsvManager>.Instance.Add<TsvTblCharacter>(false);
            SingletonMonoBehaviour<TsvManager>.Instance.Add<TsvTblRandomCharacter>(false);
			SingletonMonoBehaviour<TsvManager>.Instance.Add<TsvTblCombo>(false);
			SingletonMonoBehaviour<TsvManager>.Instance.RequestGame();

			SetSubStep((int)STEP.WAIT);
			break;
		case (int)STEP.WAIT:	// データ待ち
			// Waits while any requested table is still unloaded; the error check runs only after
			// all of them have finished.
			if( SingletonMonoBehaviour<TsvManager>.Instance.GetCntNotLoad() > 0 ) break;

            // エラー処理
            if (SingletonMonoBehaviour<TsvManager>.Instance.IsError())
            {
                SetSubStep((int)STEP.ERROR);
                StartCoroutine(INewWorkError());
            }
            else
            {
			    SetSubStep((int)STEP.LOAD_MAPDATA);
            }
			break;

		// レベルデータロード開始
		case (int)STEP.LOAD_MAPDATA:
			StartCoroutine(ProcLoadMapData());
			SetSubStep((int)STEP.LOAD_MAPDATA_SYNC);
			break;

		// レベルデータロード終了待ち
		case (int)STEP.LOAD_MAPDATA_SYNC:
			if (m_SyncLoadMapData == false)break;
			return GameMain.STEP.LOAD_STAGEHASH;

        // Returns LOOP every frame. Only INewWorkError moves the step on, back to INIT on retry.
        case (int)STEP.ERROR:
            // リトライ処理中はここで無限ループ
            break;
		}
		
		return GameMain.STEP.LOOP;
	}

    IEnumerator INewWorkError()
    {
        SingletonMonoBehaviour<TipsManager>.Instance.SetActive(false);
        SingletonMonoBehaviour<Nowloading>.Instance.ShowNowLoading(false);

        NetWorkSysPopStep NwSysPop = new NetWorkSysPopStep();
        // If no popup is shown, the coroutine ends at once and the sub step stays at ERROR.
        if (NwSysPop.ShowNetWorkError(SingletonMonoBehaviour<TsvManager>.Instance.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.RETRY_CLOSE))
        {
            // Waits for this popup, then for any system popup still open, before reading the
            // user's choice.
            while (NwSysPop.IsSysPopShow())
            {
                yield return null;
            }
            while (SingletonMonoBehaviour<SysPopManager>.Instance.IsShow())
            {
                yield return null;
            }
            if (NwSysPop.GetAfterStep == NetWorkSysPopStep.AFTER_STEP.ABORT)
            {
                // レベルデータ.
                SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWMapData>();

                // During maintenance the coroutine yields forever and never changes scene.
                if (IsMaintenance(SingletonMonoBehaviour<TsvManager>.Instance.GetErrorStatus()))
                {
                    while (true)
                    {
                        yield return 0;     // メンテアニメだけ表示する
                    }
                }
                SetSubStep((int)STEP.ERROR);
                SingletonMonoBehaviour<SceneManager>.Instance.NextScene("GameTitle");
                yield break;
            }
            // Retry goes back to INIT, which registers and requests the tables again.
            SetSubStep((int)STEP.INIT);

            SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWGameResult>();	// 不具合(リザルト後)対応

            yield return 0;
        }
    }

	// レベルデータ取得
	IEnumerator ProcLoadMapData()
	{
		m_SyncLoadMapData = false;
		while( true )
		{
			NWMapData nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWMapData>();
			NetWorkSysPopStep nwpop = new NetWorkSysPopStep();

			// タイムアウト時は通信リトライ
			int retryCount = 3;
			// Allows at most three connections per outer pass: retryCount is 3, 2 and 1 on the
			// passing tests and fails at 0. A one second pause follows each timeout, the third one
			// included.
			while( retryCount-- > 0 )
			{
				// A new or just-started game sends revision 0; a resumed game sends the
				// StageRevision from the save.
				switch( SingletonMonoBehaviour<GameSave>.Instance.GetData.GameState )
				{
				case GameSaveData.GameStateE.NoGame :
				case GameSaveData.GameStateE.GameStart :
					// ゲーム開始はリビジョン番号=0で送る
					nw.Connect(GameStageData.Instance.MapCode, 0U );
					break;
				default :
					nw.Connect(GameStageData.Instance.MapCode, (uint)SingletonMonoBehaviour<GameSave>.Instance.GetData.StageRevision );
					break;
				}

				while( nw.isDone() == false )
				{
					yield return null;
				}

				// Any result other than TIMEOUT, success included, ends the retries at once.
				if( nw.GetErrorStatus() != NetWorkError.ErrorStatus.TIMEOUT ) break;

				// 通信リトライ
				yield return new WaitForSeconds(1.0f);
			}

			// A false return from ShowNetWorkError is treated as success; true means an error
			// popup was shown.
			if( nwpop.ShowNetWorkError(nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.RETRY_CLOSE ) )
			{
                // 教えて君

                SingletonMonoBehaviour<TipsManager>.Instance.SetActive(false);
                SingletonMonoBehaviour<Nowloading>.Instance.ShowNowLoading(false);

				while( nwpop.IsSysPopShow() == true )
				{
					yield return null;
				}
				while( SingletonMonoBehaviour<SysPopManager>.Instance.IsShow() == true )
				{
					yield return null;
				}

				if( nwpop.GetAfterStep == NetWorkSysPopStep.AFTER_STEP.ABORT )
				{
					SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWMapData>();

					if(IsMaintenance(nw.GetErrorStatus())){
						while(true){
							yield return 0;		// メンテアニメだけ表示する
						}
					}
					SingletonMonoBehaviour<SceneManager>.Instance.NextSceneFadeOut("GameTitle", 0.3f);
					yield break ;

				}
				else
				{
					// On retry the map data class is released, and the outer loop makes a new pass
					// with a fresh set of three attempts.
					SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWMapData>();

					yield return 0;
				}
			}
			else
			{
				GameMapData.Instance.MapDataDirect = nw.GetRespons.MapData;
				GameMapData.Instance.MapDataRevision = nw.GetRespons.RevisionNo;
				GameMapData.Instance.MapDataSub = nw.GetRespons.TsvDic;

				// Only a resumed game reloads these four tables: Mapque, Mission and
				// RandomCharacter one row each, Tutorial in full.
				switch( SingletonMonoBehaviour<GameSave>.Instance.GetData.GameState )
				{
				case GameSaveData.GameStateE.NoGame :
				case GameSaveData.GameStateE.GameStart :
					break;
				default :
					SingletonMonoBehaviour<TsvManager>.Instance.RetryRowDataOne<TsvTblMapque>();
					SingletonMonoBehaviour<TsvManager>.Instance.RetryRowDataOne<TsvTblMission>();
					SingletonMonoBehaviour<TsvManager>.Instance.RetryRowDataOne<TsvTblRandomCharacter>();
					SingletonMonoBehaviour<TsvManager>.Instance.RetryRowDataAll<TsvTblTutorial>();
					break;
				}
				break;
			}
		}
		// Reached only through the success break; the flag is raised after the network class is
		// released.
		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWMapData>();

		m_SyncLoadMapData = true;
	}
}
