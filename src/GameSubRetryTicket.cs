/*
 * Handles a ticket retry: INIT starts ProcRetryTicket, and WAIT polls m_SyncRetryTicket until it
 * is set, then returns RETRY_GAME. The coroutine stops the recording and sends an NWGameRetry
 * request for the current stage, retrying after recoverable errors. On an abort it either loops
 * forever for maintenance or fades to the GameTitle scene and ends with yield break. In both cases
 * the flag stays false and SubStep stays in WAIT.
 */
using UnityEngine;
using System.Collections;

public class GameSubRetryTicket : GameSubBase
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
                DebugCommon.Log( "GameSubRetryTicket" );
                StartCoroutine( ProcRetryTicket() );
                SetSubStep( ( int )STEP.WAIT );
            }
            break;
        case( int )STEP.WAIT:
            {
                if( m_SyncRetryTicket == true )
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

    private bool    m_SyncRetryTicket   = false;

    IEnumerator ProcRetryTicket()
    {
        StopRec( SingletonMonoBehaviour< GameMainData >.Instance );
        m_SyncRetryTicket   = false;

        // The stage ID is read once, so every attempt targets the same stage; the other two
        // Connect arguments are always zero.
        int     _StageID    = GameStageData.Instance.StageID;

        while( true )
        {
            NWGameRetry         nw      = SingletonMonoBehaviour< NetWorkHelper >.Instance.GetNWClass< NWGameRetry >();
            NetWorkSysPopStep   nwpop   = new NetWorkSysPopStep();

            {
                nw.Connect( _StageID, 0, 0 );
            }

            while( !nw.isDone() )
            {
                yield return( 0 );
            }

            // Unlike the retry-prepare path, this waits only for the NetWorkSysPopStep popup, not
            // for SysPopManager, and leaves tips and the loading indicator as they are.
            if( nwpop.ShowNetWorkError( nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.RETRY_CLOSE ) == true )
            {//エラー
                while( nwpop.IsSysPopShow() == true )
                {
                    yield return( 0 );
                }

                if( nwpop.GetAfterStep == NetWorkSysPopStep.AFTER_STEP.ABORT )
                {//処理中断
                    SingletonMonoBehaviour< NetWorkHelper >.Instance.DelNWClass< NWGameRetry >();

                    if( IsMaintenance( nw.GetErrorStatus() ) )
                    {//メンテナンス
                        while( true )
                        {
                            yield return( 0 );
                        }
                    }

                    SingletonMonoBehaviour< SceneManager >.Instance.NextSceneFadeOut( "GameTitle", 0.3f );
                    yield return( 0 );
                    yield break;
                }
                else
                {//処理再開
                    SingletonMonoBehaviour< NetWorkHelper >.Instance.DelNWClass< NWGameRetry >();
                    yield return( 0 );
                    continue;
                }
            }
            else
            {//上手くいった
                // Success removes the request object and breaks out without yielding, so the flag
                // is set in the same resume.
                SingletonMonoBehaviour< NetWorkHelper >.Instance.DelNWClass< NWGameRetry >();
                break;
            }
        }

        m_SyncRetryTicket   = true;
    }
}
