// NOTE: 変更したらIssueに一覧化してください。

using UnityEngine;


/// <summary>
/// Ends a turn in one frame. It adds the GainKakinItem menu data, spends one turn, then checks the
/// losing conditions. It returns GAME_END with the matching status, or TURN_END_ITEM_AFFECT when
/// play goes on.
/// </summary>
public class GameSubTurnEnd : GameSubBase
{
  public enum STEP
  {
    INIT,
  }

  public GameSubTurnEnd()
  {
  }

  public override GameMain.STEP SubStep( ref GameMainData gmData )
  {
    switch( GetSubStep() )
    {
      //////////////////////////////////////////////////////////////////////
      // [INIT]
      case (int)STEP.INIT:
        DebugCommon.Log( "GameSubTurnEnd" );

        // 課金アイテムがグレードアップしている可能性があるので、MenuDataを更新する
        SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.AddMenuData_GainKakinItem();

        // The turn is spent before the checks, so with 1 turn left the count reaches 0 and a
        // turn-rule stage ends as GameOverByTurn. Time-limit stages check only time. Both rules
        // are checked before hearts.
        gmData.m_GameWorkGameStatus.DecTurnRemain();
        if( GameStageData.Instance.GameRule == GameDef.GameRuleType.TimeLimit ){
          if( gmData.m_GameWorkGameStatus.GetTimeRemainMSec() < 1  ){
            gmData.m_GameWorkGameStatus.SetGameStatus( GameWorkGameStatus.GameStatus.GameOverByTime );
            return GameMain.STEP.GAME_END;
          }
        }else{
          if( gmData.m_GameWorkGameStatus.GetTurnRemain() < 1 ){
            gmData.m_GameWorkGameStatus.SetGameStatus( GameWorkGameStatus.GameStatus.GameOverByTurn );
            return GameMain.STEP.GAME_END;
          }
        }

        // ゲーム中ハートが0になった時の処理
        if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IsNoHeart() ){
          gmData.m_GameWorkGameStatus.SetGameStatus( GameWorkGameStatus.GameStatus.GameOverByHeart );
          return GameMain.STEP.GAME_END;
        }

        return GameMain.STEP.TURN_END_ITEM_AFFECT;
    }

    return GameMain.STEP.LOOP;
  }
}
