/*
 * Saves the game for a retry, polls IsSaveDone on each call until the save completes, then returns
 * LOBIREC_SEND so the recording wrap-up sub-step runs next.
 */
using UnityEngine;

public class GameSubRetryGame : GameSubBase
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
                DebugCommon.Log( "GameSubRetryGame" );
                SaveGameRetry();
                SetSubStep( ( int )STEP.WAIT );
            }
            break;
        case( int )STEP.WAIT:
            {
                // Stays in WAIT, returning LOOP, for as long as the save is pending.
                if( IsSaveDone() == true )
                {
                    SetSubStep( ( int )STEP.NEXT );
                }
            }
            break;
        case( int )STEP.NEXT:
            {
                return( GameMain.STEP.LOBIREC_SEND );
            }
        }

        return( GameMain.STEP.LOOP );
    }
}
