// NOTE: 変更したらIssueに一覧化してください。

using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Opens each turn as a state machine that runs once per frame. If the gauge has reached the needed
/// amount, the EXP mode telop and the EXPPaform coroutine run first. The following steps wait for
/// _EXPFlag, the gather action and an optional tutorial. INIT then shows a turn or hurry-up telop,
/// disables tap input, starts a save and updates thunder telops. Later steps wait for the telop
/// animation, the save and another optional tutorial before NEXT chooses the fall step.
/// </summary>
public class GameSubTurnStart : GameSubBase
{
  public enum STEP
  {
    EXP_TELOP,
    SYNC_EXP_TELOP,
    EXP_TUTO,
    SYNC_EXP_TUTO,
    INIT,                   // ステップの初期化
    WAIT,                   // シーケンスが終了するまで待つ
    WAIT2,                   // シーケンスが終了するまで待つ
    SYNC_SAVE,              // 保存の終了同期待ち
    SYNC_TUTO,              // チュートリアルの終了同期待ち
    NEXT,                   //
  }

  private readonly int HURRYUP_TIME_SEC = 15;
  /// <summary>
  /// Set false before EXPPaform starts and true as its last step. SYNC_EXP_TELOP waits on it.
  /// </summary>
  bool _EXPFlag = false;

  public GameSubTurnStart()
  {
  }

  public override GameMain.STEP SubStep( ref GameMainData gmData )
  {
    TelopManager comp = gmData.GetTelopManager();

    switch( GetSubStep() )
    {
      case (int)STEP.EXP_TELOP:
        DebugCommon.Log( "GameSubTurnStart" );

        GameMainFunction.SetTapCamera();

        //青春ゲージが溜まったら、最初に青春（EXP）モードに入る。
        if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetSeishunGauge() >=
            SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.Get_FENBENO_NEED() )
        {
          // Reached when the gauge is at or above Get_FENBENO_NEED. For example, a gauge of 100
          // against a need of 100 enters the mode.
          comp.Create( TelopManager.TYPE.FENBENO_MODE );

          _EXPFlag = false;
          StartCoroutine(EXPPaform());
          SetSubStep( (int)STEP.SYNC_EXP_TELOP );
        }
        else
        {
          SetSubStep( (int)STEP.INIT );
        }
        break;

      //////////////////////////////////////////////////////////////////////
      // [SYNC_EXP_TELOP]
      case (int)STEP.SYNC_EXP_TELOP:
        if (_EXPFlag == false)
        {
          break;
        }
        
        SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().StartEXPGather();
        SetSubStep( (int)STEP.EXP_TUTO );
        break;

      //////////////////////////////////////////////////////////////////////
      // [EXP_TUTO]
      case (int)STEP.EXP_TUTO:
        // Waits until characters finish the EXP gather before a tutorial may start.
        if( gmData.GetCharaManager().IsAct()){
          break;
        }
        
        if( ExecTutorial( GameDef.TutorialTrigger.AfterEXPMode ) ){
          SetSubStep( (int)STEP.SYNC_EXP_TUTO );
        }
        else
        {
          SetSubStep( (int)STEP.INIT );
        }
        break;
        
      //////////////////////////////////////////////////////////////////////
      // [SYNC_EXP_TUTO]
      case (int)STEP.SYNC_EXP_TUTO:
        if( IsTutorialDone() == false ){
          break;
        }
        SetSubStep( (int)STEP.INIT );
        break;

      //////////////////////////////////////////////////////////////////////
      // [INIT]
      case (int)STEP.INIT:
        // Normal turns show Telop01 with the turns remaining. Hurry-up shows TURN_START_HARRY2
        // under the time-limit rule and TURN_START_HARRY otherwise.
        if( IsHurryUp() == false ){
          comp.Create( TelopManager.TYPE.TURN_START );
          Telop01 tele01 = comp.GetClass<Telop01>( TelopManager.TYPE.TURN_START );
          tele01.SetTurnRemain( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetTurnRemain() );
          tele01.SetPlayTween( 0 );
        }else if( GameStageData.Instance.GameRule == GameDef.GameRuleType.TimeLimit ){
          comp.Create( TelopManager.TYPE.TURN_START_HARRY2 );
        }else{
          comp.Create( TelopManager.TYPE.TURN_START_HARRY );
        }

        gmData.GetCharaManager().SetShowAll( true );

        // Tap input and player focus stay off during the turn opening. GameSubTapRoute turns them
        // back on in its INIT.
        gmData.GetTapManager().SetEnable( false );
        gmData.GetTapManager().TapScreen.SetMode( TapScreen.Mode.Disable );
        SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkUI.SetEnableFocusPlayer( false );
        SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTap.FocusPlayer = true;

        // The save starts here. SYNC_SAVE polls IsSaveDone after the telop ends.
        Save();

        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE( "SE_TurnChange" );

        // ユーザーの操作回数リセット
        gmData.m_GameWorkGameStatus.ResetUserFrameCount();

        // サンタのテロップ更新
        List<CharaParts> types = SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().FindCharaAll( GameDef.MapObjChara.C_019 );
        // Each C_019 character with m_param of 0 or more, m_LineOrder above 0 and m_TakeOver false
        // has its thunder telop refreshed with m_param.
        for (int i = 0; i < types.Count; ++i ) {
          if( types[i].GWChara.m_param >= 0 && 
              types[i].GWChara.m_LineOrder > 0 && 
              types[i].GWChara.m_TakeOver == false  ){
            SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().ChangeThunderTelop( types[i], types[i].GWChara.m_param );
          }
        }

        // Hurry-up raises the BGM pitch to 1.5, unless EXP mode is on.
        if( IsHurryUp() == true && SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetFenbeNoFlag() == false ){
          SingletonMonoBehaviour<AudioManager>.Instance.SetBGMPtich( 1.5f, 0.2f );
        }

        // The wait step must match the telop created above: WAIT reads Telop01 and WAIT2 reads
        // TelopHurry.
        if( IsHurryUp() == false ){
          SetSubStep( (int)STEP.WAIT );
        }else{
          SetSubStep( (int)STEP.WAIT2 );
        }
        break;

      //////////////////////////////////////////////////////////////////////
      // [WAIT]
      case (int)STEP.WAIT:
        {
          Telop01 tele01 = comp.GetClass<Telop01>( TelopManager.TYPE.TURN_START );
          if( tele01.IsPlayTween() == true ){
            break;
          }
          comp.Destroy( TelopManager.TYPE.TURN_START );
          SetSubStep( (int)STEP.SYNC_SAVE );
        }
        break;

      //////////////////////////////////////////////////////////////////////
      // [WAIT2]
      case (int)STEP.WAIT2:
        if( GameStageData.Instance.GameRule == GameDef.GameRuleType.TimeLimit ){
          TelopHurry tele02 = comp.GetClass<TelopHurry>( TelopManager.TYPE.TURN_START_HARRY2 );
          if( tele02.IsPlayAnim() == true ){
            break;
          }
          comp.Destroy( TelopManager.TYPE.TURN_START_HARRY2 );
        }else{
          TelopHurry tele02 = comp.GetClass<TelopHurry>( TelopManager.TYPE.TURN_START_HARRY );
          if( tele02.IsPlayAnim() == true ){
            break;
          }
          comp.Destroy( TelopManager.TYPE.TURN_START_HARRY );
        }

        SetSubStep( (int)STEP.SYNC_SAVE );
        break;

      //////////////////////////////////////////////////////////////////////
      // [SYNC_SAVE]
      case (int)STEP.SYNC_SAVE:
        if( IsSaveDone() == false ){
          break;
        }
        
        if( ExecTutorial( GameDef.TutorialTrigger.AfterTurnStart ) ){
          SetSubStep( (int)STEP.SYNC_TUTO );
        }else{
          SetSubStep( (int)STEP.NEXT );
        }
        break;

      //////////////////////////////////////////////////////////////////////
      // [SYNC_TUTO]
      case (int)STEP.SYNC_TUTO:
        if( IsTutorialDone() == false ){
          break;
        }
        SetSubStep( (int)STEP.NEXT );
        break;

      //////////////////////////////////////////////////////////////////////
      // [NEXT]
      case (int)STEP.NEXT:

        // 初めてのターンでは子供はかき集められない
        if( gmData.m_GameWorkGameStatus.GetTurnUsed() == 0 ){
          return GameMain.STEP.KAKINITEM_FALL;
        }else{
          return GameMain.STEP.COLLECTION_FALL;
        }

    }

    return GameMain.STEP.LOOP;
  }

  /// <summary>
  /// 残り時間が少ないか調べる
  /// </summary>
  /// <returns></returns>
  private bool IsHurryUp()
  {
    if( GameStageData.Instance.GameRule == GameDef.GameRuleType.TimeLimit ){
      return SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetTimeRemainSec() <= HURRYUP_TIME_SEC;
    }

    return SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetTurnRemain() <= 3;
  }

  // 青春タイムの演出
  IEnumerator EXPPaform()
  {
    // Waits 1.7 s after the preview. It then sets the FenbeNo flag, starts the mode and the EXP
    // BGM, and runs the FenbeNoStart action list to completion.
    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE( "JG_GameStart" );
    SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().StartFenbeNoPrev();
    
    yield return new WaitForSeconds(1.7f);
    SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().EffectStart( GameDef.EffectType.E_036, 2.0f );
    SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.SetFenbeNoFlag();
    SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().StartFenbeNo();
    SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("BGM_EXP",true);
    yield return StartCoroutine( ProcActionList<ActionListFenbeNoStart>() );

    // Visits every gimmick. Only G_011 gimmicks with a map object get NotifyEvent(0).
    SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGimmick.ForEach(delegate (GameWorkGimmick.GWGimmick gw)
    { 
      if (gw.m_MapGimmick == null)
      {
        return true;
      }
      if (gw.m_Enum == GameDef.MapObjGimmick.G_011)//大砲はこのタイミングでドットを出す(ドット画像押し出し用)
      {
        gw.m_MapGimmick.NotifyEvent( 0 );
      }

      return true;
    });

    SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().StartItemFukiya();

    // Dog food starts only when a dog exists and is not at the dog house. Its wait turn and
    // maximum are both set to 1.
    if( SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().FindDog() != null && 
        SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().IsDogHouse() == false  ){
    SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().StartItemDogFood();
    SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkDog.DogWaitTurnSet(1);
    SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkDog.DogWaitTurnMaxSet(1);
  }
    // If FallItemEXP returns true, the add-character action list runs to completion.
    if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkMapItem.FallItemEXP() == true)
    {
      SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_CapsuleAdvent");
      yield return StartCoroutine(ProcActionList<ActionListItemUseAfter_AddChara>());
    }

    bool _isEnd;
    // Polls each frame until no gimmick has animation 0 playing. The delegate clears _isEnd and
    // returns false at the first one that is playing.
    while(true){
      _isEnd = true;
      SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGimmick.ForEach(delegate (GameWorkGimmick.GWGimmick gw)
      {
        if (gw.m_MapGimmick == null)
        {
          return true;
        }
        if (gw.m_MapGimmick.IsAnimPlaying(0))
        {
          _isEnd = false;
          return false;
        }
        return true;
      });
      if (_isEnd) break;
      yield return 0;
    }
    // Lets SYNC_EXP_TELOP continue to the EXP gather.
    _EXPFlag = true;
  }
}
