// NOTE: 変更したらIssueに一覧化してください。

using UnityEngine;


/// <summary>
/// Applies end-of-turn item effects. It starts the Jishaku action when I_002 is active and reduces
/// item and avatar effect turns. It then waits at least five frames, and until characters stop
/// acting, before returning TURN_START.
/// </summary>
public class GameSubTurnEndItemAffect : GameSubBase
{
  public enum STEP
  {
    INIT,
    WAIT,
  }
  int m_Counter = 0;

  public GameSubTurnEndItemAffect()
  {
  }

  public override GameMain.STEP SubStep( ref GameMainData gmData )
  {
    switch( GetSubStep() )
    {
      //////////////////////////////////////////////////////////////////////
      // [INIT]
      case (int)STEP.INIT:
        DebugCommon.Log( "GameSubTurnEndItemAffect" );

        if( gmData.m_GameWorkItem.GetItemAffect(GameDef.ItemType.I_002) > 0) {
          SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().StartItemJishaku();
        }

        // 効果が持続する「アイテム」「衣装」のターンを減らす
        gmData.m_GameWorkItem.ReduceItemAffectByTurn();
        gmData.m_GameWorkAvatar.ReduceAvatarAffectByTurn();

        m_Counter = 0;
        SetSubStep( (int)STEP.WAIT );
        break;

      //////////////////////////////////////////////////////////////////////
      // [WAIT]
      case (int)STEP.WAIT:
        // 1フレーム追加する
        ++m_Counter;
        // m_Counter is reset in INIT. Frames 1 to 4 just loop, and from the fifth frame on the
        // step waits for IsAct to go false.
        if( m_Counter < 5 ){

        }
        else
        {
          // シーケンスが完了するまでループ
          if( SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().IsAct() == true ){
            break;
          }

          return GameMain.STEP.TURN_START;
        }
        break;
    }

    return GameMain.STEP.LOOP;
  }
}
