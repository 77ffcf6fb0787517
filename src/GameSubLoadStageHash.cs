/*
 * Fetches the stage hash from the server, uses it to choose between resuming a saved game as a
 * retry and starting a new game, then moves to LOAD. Area 1 skips both the request and the choice.
 * ProcStageHash connects with the saved StageID, stores the response in m_GameWorkStageHash and
 * raises m_StageHashSync. SubStep then imports the saved retry data. If its hash is valid, it
 * saves again in retry mode and waits for the save; otherwise it imports a new game.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// ステージハッシュ取得.
/// </summary>
public class GameSubLoadStageHash : GameSubBase
{
	/// <summary>
	/// ステップ
	/// </summary>
	public enum STEP
	{
		INIT = 0,
		STAGEHASH_SYNC,
        SAVE_SYNC,
        END,
	}

	private bool m_StageHashSync;

	public GameSubLoadStageHash()
	{
	}

	public override GameMain.STEP SubStep( ref GameMainData gmData )
	{
		switch( GetSubStep() )
		{
        case (int)STEP.INIT:
        // Area 1 returns LOAD at once, without fetching a hash or importing retry or new game
        // data.
        if(GameStageData.Instance.AreaID == 1)  {
            return GameMain.STEP.LOAD;
        }
        StartCoroutine( ProcStageHash() );

        SetSubStep((int)STEP.STAGEHASH_SYNC);
		break;

		case (int)STEP.STAGEHASH_SYNC:
			if( m_StageHashSync == false ) break;

			gmData.m_GameWorkRetry.ImportSaveGame( );
			// With a valid retry hash, the game is saved again and SAVE_SYNC waits for it;
			// otherwise ImportNewGame runs and the step goes to END.
			if( gmData.m_GameWorkRetry.IsRetryHashValid() == true )
			{
				DebugCommon.LogWarning( "RetryHash is valid. change GameMode [Retry]") ;

				// モードがずれているから、セーブしなおす
				SaveGameRetry();

				SetSubStep( (int)STEP.SAVE_SYNC );
				break;
			}

			// 本番なのでやりなおさない
			gmData.m_GameWorkRetry.ImportNewGame( );
			SetSubStep( (int)STEP.END );

			break;
        case (int)STEP.SAVE_SYNC:

			if( IsSaveDone() == false ) break;

			SetSubStep( (int)STEP.END );
            // The step is also set to END, which likewise returns LOAD if SubStep is called again.
            return GameMain.STEP.LOAD;

		case (int)STEP.END:
			return GameMain.STEP.LOAD;
		}
		
		return GameMain.STEP.LOOP;
	}
	IEnumerator ProcStageHash()
	{
		m_StageHashSync = false;

		// Unlike the map data load, timeouts get no automatic retry here: each failure goes
		// straight to the popup, and choosing retry starts a new pass.
		while( true )
		{
			NWStageHash nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWStageHash>();
			// システムメンテ対応
			nw.Connect(SingletonMonoBehaviour<GameSave>.Instance.GetData.StageID);

			while( nw.isDone() == false )
			{
				yield return null;
			}
			
			NetWorkSysPopStep NwSysPop = new NetWorkSysPopStep();
			if( NwSysPop.ShowNetWorkError(nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.RETRY_CLOSE ) )
			{
                // 教えて君

				SingletonMonoBehaviour<TipsManager>.Instance.SetActive( false );
				SingletonMonoBehaviour<Nowloading>.Instance.ShowNowLoading( false );

				while( NwSysPop.IsSysPopShow() == true )
				{
					yield return 0;
				}
				while( SingletonMonoBehaviour<SysPopManager>.Instance.IsShow() == true )
				{
					yield return 0;
				}
				
				if( NwSysPop.GetAfterStep == NetWorkSysPopStep.AFTER_STEP.ABORT )
				{
					SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWStageHash>();

					// During maintenance the coroutine yields forever; otherwise it leaves for the
					// title scene without a fade.
					if(IsMaintenance(nw.GetErrorStatus())){
						while(true){
							yield return 0;		// メンテアニメだけ表示する
						}
					}
                  		
					SingletonMonoBehaviour<SceneManager>.Instance.NextScene("GameTitle");
					yield break ;
				}
				else
				{
					SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWStageHash>();
					yield return 0;
				}
			}
			else
			{
				// ShowNetWorkError returned false, so the response is imported into the shared
				// game data and the loop ends.
				SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkStageHash.ImportNW(nw);
				break;
			}
		}
		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWStageHash>();

		m_StageHashSync = true;
	}
}
