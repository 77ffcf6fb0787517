/*
 * Shows the stage result screen. INIT swaps the header and footer for the animated game wall,
 * creates the RESULT_STAGE window and fades in from white over 0.5. After the fade the recording
 * resumes, the result menu starts once its window reaches Stay, and the screen waits for an end
 * tap. A last stage then fades out to white and returns AREA_RESULT; any other stage returns
 * LOBIREC_SEND at once.
 */
using UnityEngine;

public class GameSubStageResult : GameSubBase
{
    //ステータス
    public enum STEP
    {
        INIT            = 0,
        FADE,
        START,
        WAIT,
        FADEOUT,
        FADEOUT_SYNC,
    };

    /// <summary>
    /// Result window component kept from INIT; if it is null, START and WAIT fall straight through
    /// without waiting.
    /// </summary>
    private WinStageResult  win;

    public override GameMain.STEP SubStep( ref GameMainData gmData )
    {
        switch( GetSubStep() )
        {
        case( int )STEP.INIT:
            {
                DebugCommon.Log( "GameSubStageResult" );

                //不要UIを消す
                gmData.GetGameUIManager().Delete( GameUIManager.ELEMENT.HEADDER );
                gmData.GetGameUIManager().Delete( GameUIManager.ELEMENT.FOOTER );

                GameObject  wall    = gmData.GetGameUIManager().Create( GameUIManager.ELEMENT.GAME_WALL );
                GameWall    _gWall  = wall.GetComponent< GameWall >();
                _gWall.AnimStart();

                {
                    GameObject      objMenu     = gmData.GetGameUIManager().Create( GameUIManager.ELEMENT.RESULT_STAGE );
                    WinStageResult  winStage    = objMenu.GetComponent< WinStageResult >();
                    win = winStage;
                }

                SingletonMonoBehaviour< FadeManager >.Instance.FadeColor_White();
                SingletonMonoBehaviour< FadeManager >.Instance.Fadein( 0.5f );
                SetSubStep( ( int )STEP.FADE );
            }
            break;
        case( int )STEP.FADE:
            {
                if( SingletonMonoBehaviour< FadeManager >.Instance.IsFading() == false )
                {
                    ResumeRec( gmData );
                    SetSubStep( ( int )STEP.START );
                }
            }
            break;
        case( int )STEP.START:
            {
                //リザルトメニュー開始
                if( win != null )
                {
                    if( win.m_MenuWindow.State == MenuListView.WindowState.Stay )
                    {
                        win.ActStart();
                    }
                    else
                    {
                        // This break leaves the switch, not the step, so SubStep returns LOOP and
                        // START is checked again on the next call.
                        break;
                    }
                }
                SetSubStep( ( int )STEP.WAIT );
            }
            break;
        case( int )STEP.WAIT:
            {
                if( win != null )
                {
                    if( win.IsEndTap() )
                    {
                        // The window is destroyed as soon as the end tap is seen, before the
                        // mission reset and the branch below.
                        GameObject.Destroy( win.gameObject );
                    }
                    else
                    {
                        break;
                    }
                }

                // Reached once, on the call that leaves WAIT, since both branches move on from
                // this step.
                SingletonMonoBehaviour<TsvManager>.Instance.Reset_TempTsvMission ();

                //リザルト終了
                if( gmData.m_GameWorkGameStatus.IsLastStage() )
                {
                    //エリア終了
                    SetSubStep( ( int )STEP.FADEOUT );
                }
                else
                {
                    return( GameMain.STEP.LOBIREC_SEND );
                }
            }
            break;
        case( int )STEP.FADEOUT:
            {
                SingletonMonoBehaviour< FadeManager >.Instance.FadeColor_White();
                SingletonMonoBehaviour< FadeManager >.Instance.Fadeout( 0.5f );
                SetSubStep( ( int )STEP.FADEOUT_SYNC );
            }
            break;
        case( int )STEP.FADEOUT_SYNC:
            {
                if( SingletonMonoBehaviour< FadeManager >.Instance.IsFading() == false )
                {
                    // AREA_RESULT is returned only after the 0.5 fade-out has finished.
                    return( GameMain.STEP.AREA_RESULT );
                }
            }
            break;
        }

        return( GameMain.STEP.LOOP );
    }
}
