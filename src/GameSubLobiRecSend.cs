/*
 * Wraps up the recording after a stage. It stops the recording and waits up to 90 calls for
 * m_LobiRecWrap to report a saved movie, then takes one of three branches. A cleared new game
 * posts the movie and, 15 calls later, sends a TapjoyManager share event if any share flag is set.
 * An uncleared game with the video setting on opens the continue window and may play the movie.
 * Otherwise it goes straight to NEXT, which returns INTERRUPTION for a clear not followed by a
 * retry and DESTROY in every other case.
 */
using UnityEngine;

public class GameSubLobiRecSend : GameSubBase
{
    //ステータス
    public enum STEP
    {
        INIT                = 0,
        WAIT,
        SEND,
        SEND_SYNC,
        WINDOW,
        WINDOW_SYNC,
        PLAY,
        PLAY_SYNC,
        NEXT,
    };

    /// <summary>
    /// Call counter used in turn by the StopRecSync timeout (limit 90) and the SEND_SYNC and
    /// PLAY_SYNC delays (limit 15); INIT, SEND and PLAY reset it so each wait starts from zero.
    /// </summary>
    private int     m_Counter       = 0;

    public override GameMain.STEP SubStep( ref GameMainData gmData )
    {
        switch( GetSubStep() )
        {
        case( int )STEP.INIT:
            {
                DebugCommon.Log( "GameSubLobiRecSend" );
                StopRec( gmData );
                SetSubStep( ( int )STEP.WAIT );
                // Zeroed after StopRec so the 90-call timeout in WAIT counts from this point.
                m_Counter   = 0;
            }
            break;
        case( int )STEP.WAIT:
            {
                // StopRecSync returns false while still waiting; once it returns true, IsSend is
                // tried before IsPlay, so a post request takes precedence over the continue
                // window.
                if( StopRecSync( gmData ))
                {
                    if( IsSend( gmData ))
                    {
                        SetSubStep( ( int )STEP.SEND );
                    }
                    else
                    if( IsPlay( gmData ))
                    {
                        SetSubStep( ( int )STEP.WINDOW );
                    }
                    else
                    {
                        SetSubStep( ( int )STEP.NEXT );
                    }
                }
            }
            break;
        case( int )STEP.SEND:
            {
                // SendDouga fails when no movie was saved, for example after the 90-call timeout,
                // and then the flow skips the wait and ends at NEXT.
                if( SendDouga( gmData ))
                {
                    SetSubStep( ( int )STEP.SEND_SYNC );
                }
                else
                {
                    SetSubStep( ( int )STEP.NEXT );
                }
                m_Counter   = 0;
            }
            break;
        case( int )STEP.SEND_SYNC:
            {
                m_Counter++;
                // With m_Counter reset to 0 in SEND, calls 1 to 14 return LOOP and the 15th runs
                // the share check below.
                if( m_Counter >= 15 )
                {
                    {
                        bool    bSend   = false;
                        // The event is sent only if at least one of the four share flags is set
                        // after the wait; with none set, the step just moves to NEXT.
                        if( gmData.m_LobiRecWrap.IsShareTryPost() == true )
                        {
                            bSend   = true;
                        }
                        if( gmData.m_LobiRecWrap.IsShareFacebook() == true )
                        {
                            bSend   = true;
                        }
                        if( gmData.m_LobiRecWrap.IsShareTwitter() == true )
                        {
                            bSend   = true;
                        }
                        if( gmData.m_LobiRecWrap.IsShareYoutube() == true )
                        {
                            bSend   = true;
                        }
                        if( bSend == true )
                        {
                            //タグ送信待機中処理
                         
                            int	bEvent		= ( GameStageData.Instance.IsEvent == true ) ? 1 : 0;
			                int	iArea		= GameStageData.Instance.AreaID;
			                int iStage		= GameStageData.Instance.StageID;
			                int iLevel		= GameStageData.Instance.StageLevel;

		                    TapjoyManager.EventKind	idEvent	= TapjoyManager.EventKind.GAME_LOBIREC_SHARE;

		                    // Stage events report EVENT_LOBIREC_SHARE instead of
		                    // GAME_LOBIREC_SHARE, with the same area, stage and level values.
		                    if( bEvent != 0 )
		                    {
			                    idEvent	= TapjoyManager.EventKind.EVENT_LOBIREC_SHARE;
		                    }
                            
                            SingletonMonoBehaviour< TapjoyManager >.Instance.SendEventGame( idEvent, iArea, iStage, iLevel );
                        }
                    }

                    SetSubStep( ( int )STEP.NEXT );
                }
            }
            break;
        case( int )STEP.WINDOW:
            {
                GHData.Doc.OverTypeLobiCheck();

                // If MenuOpen returns false for WinContinue, the CONTINUE UI element is created
                // directly instead; either way WINDOW_SYNC then waits for the window to close.
                if( SingletonMonoBehaviour< MenuManager >.Instance.MenuOpen< WinContinue >() == false )
                {
                    gmData.GetGameUIManager().Create( GameUIManager.ELEMENT.CONTINUE );
                }

                SetSubStep( ( int )STEP.WINDOW_SYNC );
            }
            break;
        case( int )STEP.WINDOW_SYNC:
            {
                if( SingletonMonoBehaviour< MenuManager >.Instance.IsWindowActive() == false )
                {
                    // PlayDouga on m_GameWorkUI is read only once no window is active, so the
                    // choice made in the continue window decides between playback and NEXT.
                    if( gmData.m_GameWorkUI.PlayDouga == true )
                    {
                        SetSubStep( ( int )STEP.PLAY );
                    }
                    else
                    {
                        SetSubStep( ( int )STEP.NEXT );
                    }
                }
            }
            break;
        case( int )STEP.PLAY:
            {
                // The return value is ignored; PLAY_SYNC then counts 15 calls the same way
                // SEND_SYNC does.
                PlayDouga( gmData );
                SetSubStep( ( int )STEP.PLAY_SYNC );
                m_Counter   = 0;
            }
            break;
        case( int )STEP.PLAY_SYNC:
            {
                m_Counter++;
                if( m_Counter >= 15 )
                {
                    SetSubStep( ( int )STEP.NEXT );
                }
            }
            break;
        case( int )STEP.NEXT:
            {
                // Reads the status from the GameMainData singleton rather than gmData; a clear
                // with any SelectWay except RetryGame returns INTERRUPTION, while a failure or a
                // retry returns DESTROY.
                if( SingletonMonoBehaviour< GameMainData >.Instance.m_GameWorkGameStatus.GetGameStatus() == GameWorkGameStatus.GameStatus.GameClear &&
                    SingletonMonoBehaviour< GameMainData >.Instance.m_GameWorkUI.SelectWay != GameWorkUI.SelectWayType.RetryGame )
                {
                    return( GameMain.STEP.INTERRUPTION );
                }
                return( GameMain.STEP.DESTROY );
            }
        }
        return( GameMain.STEP.LOOP );
    }

    //録画が終わった事確認
    private bool StopRecSync( GameMainData gmData )
    {
        // Returns true at once when RokugaStart is false. Otherwise each call without a saved
        // movie bumps m_Counter: calls 1 to 89 return false, and the 90th logs a timeout and
        // returns true so the flow continues without a movie.
        if( gmData.RokugaStart == true )
        {
            if( gmData.m_LobiRecWrap.HasSaveMovie() == false )
            {
                m_Counter++;
                if( m_Counter >= 90 )
                {//９０フレーム待っても無理ならあきらめる
                    DebugCommon.LogError( "LobiRecWrap.HasSaveMovie TimeOut" );
                }
                else
                {
                    return( false );
                }
            }
        }

        return( true );
    }

    //Lobi動画送信リクエスト中か
    private bool IsSend( GameMainData gmData )
    {
        // All four conditions must hold: recording was started, NewGame is set, the status is
        // GameClear and no playback was requested; any failure returns false.
        if( gmData.RokugaStart == false )
        {
            return( false );
        }

        if( SingletonMonoBehaviour< GameMainData >.Instance.NewGame == false )
        {
            return( false );
        }

        if( SingletonMonoBehaviour< GameMainData >.Instance.m_GameWorkGameStatus.GetGameStatus() != GameWorkGameStatus.GameStatus.GameClear )
        {
            return( false );
        }

        if( gmData.m_GameWorkUI.PlayDouga == true )
        {
            return( false );
        }

        return( true );
    }

    //Lobi再生リクエスト中か
    private bool IsPlay( GameMainData gmData )
    {
        // Playback is offered only when the video setting is on, the stage was not cleared and the
        // saved GameState is neither GameRetry nor GameTutoRetry.
        if( AppSave.Doc.GetSettingDoga() == false )
        {
            return( false );
        }

        if( gmData.m_GameWorkGameStatus.GetGameStatus() == GameWorkGameStatus.GameStatus.GameClear )
        {
            return( false );
        }

        if( SingletonMonoBehaviour< GameSave >.Instance.GetData.GameState == GameSaveData.GameStateE.GameRetry )
        {
            return( false );
        }

        if( SingletonMonoBehaviour< GameSave >.Instance.GetData.GameState == GameSaveData.GameStateE.GameTutoRetry )
        {
            return( false );
        }

        return( true );
    }

    //Lobi動画送信
    private bool SendDouga( GameMainData gmData )
    {
        // The LobiPost flag in AppData is set to match whether a movie exists: false here, true
        // below, before the post is presented.
        if ( gmData.m_LobiRecWrap.HasSaveMovie() == false)
        {
            AppData.Doc.SetLobiPost( false );
            DebugCommon.Log( "LobiRecWrap.HasSaveMovie NG" );
            return( false );
        }

        AppData.Doc.SetLobiPost( true );
        DebugCommon.Log( "LobiRecWrap.HasSaveMovie OK" );
        gmData.m_LobiRecWrap.PresentLobiPostSEXP( GameStageData.Instance.AreaID, GameStageData.Instance.StageID, 0L );
        return( true );
    }

    //Lobi動画再生
    private bool PlayDouga( GameMainData gmData )
    {
        gmData.m_LobiRecWrap.PresentLobiPlaySEXP( GameStageData.Instance.AreaID, GameStageData.Instance.StageID );
        return( true );
    }
}
