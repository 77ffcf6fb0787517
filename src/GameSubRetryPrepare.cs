/*
 * Prepares a retry on the server before handing off to RETRY_GAME. Area 1 skips the preparation
 * and returns RETRY_GAME at once. Otherwise INIT starts the ProcRetryPrepare coroutine, and WAIT
 * polls m_SyncRetryPrepare, which the coroutine sets when it finishes. The coroutine sets up the
 * retry type, saves, and stops the recording. It then sends an NWGameContinue request, looping
 * until the request succeeds or the player aborts from the error popup.
 */
using UnityEngine;
using System.Collections;

public class GameSubRetryPrepare : GameSubBase
{
    //ステータス
    public enum STEP
    {
        INIT    = 0,
        WAIT,
        NEXT,
    };

    public override GameMain.STEP SubStep( ref GameMainData gmData )
    {
        switch( GetSubStep() )
        {
        case( int )STEP.INIT:
            {
                DebugCommon.Log( "GameSubRetryPrepare" );
                if( GameStageData.Instance.AreaID == 1 )
                {
                    return( GameMain.STEP.RETRY_GAME );
                }
                StartCoroutine( ProcRetryPrepare() );
                SetSubStep( ( int )STEP.WAIT );
            }
            break;
        case( int )STEP.WAIT:
            {
                if( m_SyncRetryPrepare == true )
                {
                    SetSubStep( ( int )STEP.NEXT );
                }
            }
            break;
        case( int )STEP.NEXT:
            {
                return( GameMain.STEP.RETRY_GAME );
            }
        }

        return( GameMain.STEP.LOOP );
    }

    /// <summary>
    /// Completion flag shared between the coroutine and SubStep: cleared when ProcRetryPrepare
    /// starts and set on its last line. While a maintenance error keeps the coroutine looping
    /// forever, it stays false and SubStep stays in WAIT.
    /// </summary>
    private bool    m_SyncRetryPrepare  = false;

    //リトライ用セーブデータ作成
    IEnumerator ProcRetryPrepare()
    {
        m_SyncRetryPrepare  = false;

        SingletonMonoBehaviour< GameMainData >.Instance.m_GameWorkRetry.SetupRetryType();
        // The ad value and hash are taken once, after SetupRetryType and before saving, so every
        // reconnect attempt below sends the same pair.
        int     _Ad     = SingletonMonoBehaviour< GameMainData >.Instance.m_GameWorkRetry.IsRetryAd();
        uint    _Hash   = SingletonMonoBehaviour< GameMainData >.Instance.m_GameWorkRetry.CreateRetryHash();

        Save();

        yield return( 0 );

        while( !IsSaveDone() )
        {
            yield return( 0 );
        }

        StopRec( SingletonMonoBehaviour< GameMainData >.Instance );

        yield return( 0 );

        // Each pass fetches an NWGameContinue instance, connects and waits; every exit path
        // removes the instance with DelNWClass, so the next pass gets a new one.
        while( true )
        {
            {
                NWGameContinue nw   = SingletonMonoBehaviour< NetWorkHelper >.Instance.GetNWClass< NWGameContinue >();
                nw.Connect( GameStageData.Instance.StageID, _Hash, _Ad );
            
                while( !nw.isDone() )
                {
                    yield return( null );
                }

                NetWorkSysPopStep   NwSysPop    = new NetWorkSysPopStep();
                if( NwSysPop.ShowNetWorkError( nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.RETRY_CLOSE ) == true )
                {//エラー
                    // Tips and the loading indicator are hidden for the error popup, and the
                    // coroutine waits until both this popup and any SysPopManager popup have
                    // closed.
                    SingletonMonoBehaviour< TipsManager >.Instance.SetActive( false );
                    SingletonMonoBehaviour< Nowloading >.Instance.ShowNowLoading( false );
                    while( NwSysPop.IsSysPopShow() == true )
                    {
                        yield return( 0 );
                    }
                    while( SingletonMonoBehaviour< SysPopManager >.Instance.IsShow() )
                    {
                        yield return( 0 );
                    }

                    if( NwSysPop.GetAfterStep == NetWorkSysPopStep.AFTER_STEP.ABORT )
                    {//処理中断
                        SingletonMonoBehaviour< NetWorkHelper >.Instance.DelNWClass< NWGameContinue >();

                        if( IsMaintenance( nw.GetErrorStatus() ) )
                        {//メンテナンス
                            while( true )
                            {
                                yield return( 0 );
                            }
                        }

                        SingletonMonoBehaviour< SceneManager >.Instance.NextScene( "GameTitle" );
                        yield return( 0 );
                        break;
                    }
                    else
                    {//処理再開
                        SingletonMonoBehaviour< NetWorkHelper >.Instance.DelNWClass< NWGameContinue >();
                        yield return( 0 );
                        continue;
                    }
                }
                else
                {//上手くいった
                    SingletonMonoBehaviour< NetWorkHelper >.Instance.DelNWClass< NWGameContinue >();
                    yield return( 0 );
                    break;
                }
            }
        }

        m_SyncRetryPrepare  = true;
    }
}
