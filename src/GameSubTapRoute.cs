// NOTE: 変更したらIssueに一覧化してください。

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Drives the route-input phase of a turn as a state machine that runs once per frame. SubStep
/// moves through STEP with SetSubStep and returns LOOP until it hands control to item use, retry,
/// close, destroy or character movement. It starts with the Area 1 tutorial coroutine. INIT then
/// enables the item window, player focus and tap input, and WAIT branches either to the pause
/// window or to route drawing. A finished route is checked by RouteIsValid and is either committed
/// at once or confirmed with a footer button, depending on the move setting. While tap input is on,
/// WatchUserFrame spends play time or EXP time on every frame.
/// </summary>
public class GameSubTapRoute : GameSubBase
{
  public enum STEP
  {
    TUTORIAL_AREA_1,
    TUTORIAL_AREA_1_SYNC,
    INIT,                   // ステップの初期化
    WAIT,                   // 初期化待ち
    WINDOW,                 // アイテムリストの表示
    WINDOW_TUTO_SYNC,
    USEITEM_SYNC,           // アイテム使用待ち
    DRAWROUTE_1,            // ルート指定：ルート待ち
    DRAWROUTE_2,            // ルート指定：ボタン入力待ち
    DRAWROUTE_3,            // ルート指定：キャラ移動待ち
    ROUTEFIXED_1,           // 確定済み：強制アイテム待ち
    ROUTEFIXED_2,           // 確定済み：その他アイテム待ち
    NEXT,                   // 次のキャラ移動ステップへ遷移
  }

  static readonly int DOUBLETAPCNT = 10;

  /// <summary>
  /// Set false when ProcTutorialArea1 starts and true as its last step. TUTORIAL_AREA_1_SYNC polls
  /// it, so the state machine waits for the whole tutorial sequence.
  /// </summary>
  private bool m_TutorialArea1_Sync = false;
  private bool m_IsTap = false;
  private int m_DecideCount = 0;
  /// <summary>
  /// True between RouteEnable and RouteDisable. It gates the per-frame WatchUserFrame call at the
  /// top of SubStep.
  /// </summary>
  private bool m_IsTimeEnable = false;
  /// <summary>
  /// Set in WAIT when the first route tap starts. WatchUserFrame spends EXP time only once this is
  /// true.
  /// </summary>
  private bool m_EXPTimeGoFlag = false; // EXPタイムが動き出しているか

  /// <summary>
  /// Threshold for IsHurryUp under the time-limit rule: 15 seconds or fewer left counts as
  /// hurry-up.
  /// </summary>
  private readonly int HURRYUP_TIME_SEC = 15;

  public GameSubTapRoute()
  {
  }

  public override GameMain.STEP SubStep( ref GameMainData gmData )
  {
    // Runs before the step switch, so time is spent on every frame that has tap input on,
    // including the frame on which the step changes.
    if( m_IsTimeEnable ){
      WatchUserFrame();
    }

    //「青春タイム」が残っていない場合、処理を抜ける。
    if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetFenbeNoTimeMSec() < 1 ){
      // Overrides whatever step is current, so the NEXT case below runs on this same frame and
      // returns CHARA_MOVE.
      SetSubStep( (int)STEP.NEXT );
    }

    switch( GetSubStep() )
    {
      case (int)STEP.TUTORIAL_AREA_1:
        DebugCommon.Log( "GameSubTapRoute" );

        // The coroutine runs across frames. The next step only polls its completion flag.
        StartCoroutine( ProcTutorialArea1() );
        SetSubStep( (int)STEP.TUTORIAL_AREA_1_SYNC );
        break;
      case (int)STEP.TUTORIAL_AREA_1_SYNC:
        if( m_TutorialArea1_Sync == false ){
          break;
        }

        // In stage 3, between tutorial Step_4 and Step_5, item use is switched on after the Area 1
        // sequence finishes.
        if( GameStageData.Instance.StageID == 3 &&
            SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IsTutorialStep( GameDef.TutorialStep.Step_4 ) == true &&
            SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IsTutorialStep( GameDef.TutorialStep.Step_5 ) == false )
        {
          SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.SetUseItemEnable();
        }

        SetSubStep( (int)STEP.INIT );
        break;

      //////////////////////////////////////////////////////////////////////
      // [INIT]
      case (int)STEP.INIT:
        // アイテム使用
        if( ( gmData.m_GameWorkItem.GetUseItemID() > GameDef.ItemType.I_000 ) &&
            ( gmData.m_GameWorkItem.IsCommitUseItem() == false ) ){
          // An item is chosen (ID above I_000) but not yet committed, so control passes to the
          // item-use step before any input is enabled.
          return GameMain.STEP.ITEM_USE;
        }

        // During tutorial Step_4, the TutorialAndroidEscape flag is set each time INIT runs.
        if(AppData.Doc.IsTutorial() && gmData.m_GameWorkGameStatus.IsTutorialStep(GameDef.TutorialStep.Step_4)){
          AppData.Doc.SetTutorialAndroidEscape(true);
        }

        // Window, focus and route are enabled together every time INIT runs. So each return to
        // INIT (invalid route, cancelled confirm, closed menu) restores manual input with an empty
        // AtrID list.
        WindowEnable();

        FocusEnable();
        RouteEnable();

        gmData.m_GameWorkGameStatus.IsGameStart = true;

        gmData.GetCharaManager().ChangeTokkyuFlag( true );

        // Outside hurry-up the BGM pitch goes back to 1.0. In hurry-up the pitch is left
        // unchanged.
        if( IsHurryUp() == false ){
          SingletonMonoBehaviour<AudioManager>.Instance.SetBGMPtich( 1.0f, 0.2f );
        }

        SetSubStep( (int)STEP.WAIT );
        break;

      //////////////////////////////////////////////////////////////////////
      // [WAIT]
      case (int)STEP.WAIT:
        // An open window takes priority over a tap started on the same frame. Recording is paused
        // and tap input turned off while the menu is up.
        if( WindowIsOpen() )
        {
          FocusDisable();

          PauseRec( gmData );

          RouteDisable();

          SetSubStep( (int)STEP.WINDOW );
        }
        else
        {
          if( RouteIsStart() )
          {
            m_EXPTimeGoFlag = true; // 動き始めた
            WindowDisable();

            FocusDisable();

            // The tap screen is in AutoRoute while the route is being drawn. DRAWROUTE_1 waits for
            // the tap to end.
            gmData.GetTapManager().TapScreen.SetMode( TapScreen.Mode.AutoRoute );
            SetSubStep( (int)STEP.DRAWROUTE_1 );
          }
        }
        break;

      //////////////////////////////////////////////////////////////////////
      // [WINDOW]
      case (int)STEP.WINDOW:
        // A tutorial for the item list or item buy window takes precedence. WINDOW_TUTO_SYNC
        // returns here once it is done.
        if( SingletonMonoBehaviour<MenuManager>.Instance.IsMenuClassActive<WinItemList>() && ExecTutorial( GameDef.TutorialTrigger.ItemListWindow ) )
        {
          SetSubStep( (int)STEP.WINDOW_TUTO_SYNC );
        }
        else if( SingletonMonoBehaviour<MenuManager>.Instance.IsMenuClassActive<WinItemBuy>() && ExecTutorial( GameDef.TutorialTrigger.ItemBuyWindow ) )
        {
          SetSubStep( (int)STEP.WINDOW_TUTO_SYNC );
        }
        else if( WindowIsOpen() )
        {
        }
        else
        {
          // Once the window closes, the choice in SelectWay decides the exit. Any other value
          // resumes recording and goes back to INIT.
          switch( gmData.m_GameWorkUI.SelectWay )
          {
            case GameWorkUI.SelectWayType.GiveUp:
              // Give-up and break call StopRec. Retry and use-item return without stopping the
              // recording.
              StopRec( gmData );
              WindowDisable();
              FocusDisable();
              return GameMain.STEP.CLOSE_GAME;

            case GameWorkUI.SelectWayType.RetryGame:
              WindowDisable();
              FocusDisable();
              return GameMain.STEP.RETRY_PREPARE;

            case GameWorkUI.SelectWayType.UseItem:
              WindowDisable();
              FocusDisable();

              // When the item must be bought, m_UseItemSync is set true, so USEITEM_SYNC hands off
              // to ITEM_USE on the next frame without UseItem running here. Otherwise UseItem
              // runs, and USEITEM_SYNC waits until m_UseItemSync becomes true.
              if( gmData.m_GameWorkItem.IsUseItemBuy() ){

                m_UseItemSync = true;
                SetSubStep( (int)STEP.USEITEM_SYNC );
                return GameMain.STEP.LOOP;
              }

              m_UseItemSync = false;
              UseItem( gmData );
              SetSubStep( (int)STEP.USEITEM_SYNC );
              return GameMain.STEP.LOOP;

            case GameWorkUI.SelectWayType.LittleBreak:
              StopRec( gmData );
              WindowDisable();
              FocusDisable();
              return GameMain.STEP.DESTROY;

            default:
              ResumeRec( gmData );

              SetSubStep( (int)STEP.INIT );
              break;
          }
        }
        break;

      case (int)STEP.WINDOW_TUTO_SYNC:
        if( IsTutorialDone() )
        {
          if(GameStageData.Instance.AreaID == 1 && 
            (GameStageData.Instance.StageID == 3 && !SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IsTutorialStep(GameDef.TutorialStep.Step_6)))
          {
            // In Area 1 stage 3 before tutorial Step_6, the coin balance is raised by the level-1
            // CoinPrice of the tutorial's forced item. This happens each time a window tutorial
            // completes under these conditions.
            string forceitem = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.GetForceItem();
            TsvRecItemLevelParam item = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblItemLevelParam, TsvRecItemLevelParam>(false).
                                                                 FindItemIDAndLevel(forceitem, 1);
            SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().SeishunCoin_Add(item.CoinPrice);
          }

          SetSubStep( (int)STEP.WINDOW );
        }
        break;
      //////////////////////////////////////////////////////////////////////
      // [USEITEM_SYNC]
      case (int)STEP.USEITEM_SYNC:
        if( m_UseItemSync == true )
        {
          // Resumes the recording paused in WAIT before leaving for ITEM_USE.
          ResumeRec( gmData );
          return GameMain.STEP.ITEM_USE;
        }
        break;

      //////////////////////////////////////////////////////////////////////
      // [DRAWROUTE_1]
      case (int)STEP.DRAWROUTE_1:
        if( RouteIsEnd() )
        {
          // A route needs at least two AtrID entries (see RouteIsValid). A rejected route goes
          // back to INIT, which re-enables input and empties the list.
          if( RouteIsValid() == false )
          {
            SetSubStep( (int)STEP.INIT );
          }
          else
          {
            // With the move setting off, the route is committed with no confirm button.
            // ROUTEFIXED_1 only checks for a follow-up tutorial.
            if( AppSave.Doc.GetSettingMove() == false )
            {
              SetSubStep( (int)STEP.ROUTEFIXED_1 );
            }
            else
            {
              // If the tap manager reports the route as fixed, no confirm button is shown and a
              // valid route goes straight to NEXT.
              if( RouteIsFixed() == true )
              {
                if( RouteIsValid() == false )
                {
                  SetSubStep( (int)STEP.INIT );
                }
                else
                  SetSubStep( (int)STEP.NEXT );
              }
              else
              {
                // Input returns to Manual mode and retry state is cleared before the confirm
                // button appears.
                SingletonMonoBehaviour<GameMainData>.Instance.GetTapManager().TapScreen.SetMode( TapScreen.Mode.Manual );
                SingletonMonoBehaviour<GameMainData>.Instance.GetTapManager().ClearRetry();

                // TutorialAfterTapRoute starts at most one tutorial. If one started, DRAWROUTE_2
                // shows the button only after it finishes.
                if( TutorialAfterTapRoute() == true )
                {
                  SetSubStep( (int)STEP.DRAWROUTE_2 );
                }
                else
                {
                  ShowOnBtnRoute();
                  FocusEnable();

                  SetSubStep( (int)STEP.DRAWROUTE_3 );
                }
              }
            }
          }
        }
        break;

      //////////////////////////////////////////////////////////////////////
      // [DRAWROUTE_2]
      case (int)STEP.DRAWROUTE_2:
        // Waits for the after-route tutorial started in DRAWROUTE_1 before showing the confirm
        // button.
        if( IsTutorialDone() )
        {
          ShowOnBtnRoute();
          FocusEnable();

          SetSubStep( (int)STEP.DRAWROUTE_3 );
        }
        break;
      //////////////////////////////////////////////////////////////////////
      // [DRAWROUTE_3]
      case (int)STEP.DRAWROUTE_3:
        // A No on the confirm button discards the route: characters are unlocked and INIT
        // re-enables input. Tapping again instead redraws through DRAWROUTE_1.
        if( IsBtnRouteNo() )
        {
          ShowOffBtnRoute();
          gmData.GetCharaManager().UnlockAll();
          SetSubStep( (int)STEP.INIT );
        }
        else if( RouteIsStart() )
        {
          ShowOffBtnRoute();

          FocusDisable();

          gmData.GetTapManager().TapScreen.SetMode( TapScreen.Mode.AutoRoute );
          SetSubStep( (int)STEP.DRAWROUTE_1 );
        }
        break;

      //////////////////////////////////////////////////////////////////////
      // [ROUTEFIXED_1]
      case (int)STEP.ROUTEFIXED_1:
        // Same tutorial check as in DRAWROUTE_1, but here the route is validated (in ROUTEFIXED_2
        // if a tutorial started) instead of a button being shown.
        if( TutorialAfterTapRoute() == true )
        {
          SetSubStep( (int)STEP.ROUTEFIXED_2 );
        }
        else
        {
          if( RouteIsValid() == false )
          {
            SetSubStep( (int)STEP.INIT );
          }
          else
          {
            SetSubStep( (int)STEP.NEXT );
          }
        }
        break;

      //////////////////////////////////////////////////////////////////////
      // [ROUTEFIXED_2]
      case (int)STEP.ROUTEFIXED_2:
        if( IsTutorialDone() )
        {
          if( RouteIsValid() == false )
          {
            SetSubStep( (int)STEP.INIT );
          }
          else
          {
            SetSubStep( (int)STEP.NEXT );
          }
        }
        break;

      //////////////////////////////////////////////////////////////////////
      // [NEXT]
      case (int)STEP.NEXT:  // 一旦抜ける
        // Leaves routing: the tutorial cursor, tap input, window and focus are all cleared before
        // control passes to CHARA_MOVE.
        SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.ClearCursorUI();
        RouteDisable();
        WindowDisable();
        FocusDisable();

        // Tutorial route, AtrID and cursor targets are cleared in Area 1 only.
        if(GameStageData.Instance.AreaID == 1){
          gmData.m_GameWorkTutorial.ClearForceRoute();
          gmData.m_GameWorkTutorial.ClearTutorialAtrID();
          gmData.m_GameWorkTutorial.ClearTutorialCursorAtrID();
        }

        // Resets the user frame count built up by WatchUserFrame and turns the Tokkyu flag off,
        // undoing what INIT set.
        gmData.m_GameWorkGameStatus.ResetUserFrameCount();
        gmData.GetCharaManager().ChangeTokkyuFlag( false );

        return GameMain.STEP.CHARA_MOVE;
    }

    return GameMain.STEP.LOOP;
  }

  /***************************************************************************
   * スクリーンウィンドウ
   **************************************************************************/
  // スクリーンウィンドウを使用可能にする
  private void WindowEnable()
  {
    // Adds the GainKakinItem menu data before the UI is set to its default state.
    SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.AddMenuData_GainKakinItem();
    SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkUI.SetupDefault();
  }

  // スクリーンウィンドウを使用不可能にする
  private void WindowDisable()
  {
    SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkUI.Disable();
  }

  // スクリーンウィンドウが開かれているかチェックする
  private bool WindowIsOpen()
  {
    return SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive();
  }

  /***************************************************************************
   * フォーカス
   **************************************************************************/
  // プレイヤーにフォーカスする
  private void FocusEnable()
  {
    SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkUI.SetEnableFocusPlayer( true );
  }

  // フォーカスを解除する
  private void FocusDisable()
  {
    SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkUI.SetEnableFocusPlayer( false );
  }

  /***************************************************************************
   * ルート（タップ）
   **************************************************************************/
  // ルート（タップ）を使用可能にする
  private void RouteEnable()
  {
    // The tap manager is enabled in Manual mode and cleared, the AtrID list is emptied, and the
    // frame timer is switched on last.
    SingletonMonoBehaviour<GameMainData>.Instance.GetTapManager().SetEnable( true );
    SingletonMonoBehaviour<GameMainData>.Instance.GetTapManager().TapScreen.SetMode( TapScreen.Mode.Manual );
    SingletonMonoBehaviour<GameMainData>.Instance.GetTapManager().Clear();

    SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTap.GetAtrIDList().Clear();

    m_IsTimeEnable = true;
  }

  // ルート（タップ）を使用不可能にする
  private void RouteDisable()
  {
    // Also turns the timer off, so WatchUserFrame stops spending time while input is disabled.
    SingletonMonoBehaviour<GameMainData>.Instance.GetTapManager().SetEnable( false );
    SingletonMonoBehaviour<GameMainData>.Instance.GetTapManager().TapScreen.SetMode( TapScreen.Mode.Disable );

    m_IsTimeEnable = false;
  }

  // ルート（タップ）が開始されたかチェックする
  private bool RouteIsStart()
  {
    return SingletonMonoBehaviour<GameMainData>.Instance.GetTapManager().IsTapStart();;
  }

  // ルート（タップ）が終了したかチェックする
  private bool RouteIsEnd()
  {
    return SingletonMonoBehaviour<GameMainData>.Instance.GetTapManager().IsTapEnd();
  }

  // ルート（タップ）の入力条件が満たされているかチェックする
  private bool RouteIsValid()
  {
    // Example: a one-entry list fails. With [a, b] in Area 1 and a tutorial AtrID of 7, the route
    // passes only if b is 7. A tutorial AtrID of 0 or less enforces no target.
    if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTap.GetAtrIDList().Count < 2 ){
      return false;
    }
    if (GameStageData.Instance.AreaID == 1)
    {
      if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.GetTutorialAtrID() > 0){
        int atrID = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTap.GetAtrIDLast();
        if (atrID != SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.GetTutorialAtrID())
        {
          return false;
        }
      }
    }
    return true;
  }

  // ルート（タップ）が確定済みかチェックする
  // ※ 自動処理に移行しているかのチェック
  private bool RouteIsFixed()
  {
    // Read only after the tap ends in DRAWROUTE_1 with the move setting on. True skips the confirm
    // button.
    return SingletonMonoBehaviour<GameMainData>.Instance.GetTapManager().IsTapRouteTop();
  }

  private void ShowOnBtnRoute()
  {
    GameFooter comp = SingletonMonoBehaviour<GameMainData>.Instance.GetGameUIManager().GetClass<GameFooter>();
    // Returns without a GameFooter, leaving m_DecideCount as it was.
    if( comp == null ){
      return;
    }
    comp.BtnRouteShowOn();
    m_DecideCount = 0;
  }

  private void ShowOffBtnRoute()
  {
    GameFooter comp = SingletonMonoBehaviour<GameMainData>.Instance.GetGameUIManager().GetClass<GameFooter>();
    if( comp == null ){
      return;
    }
    comp.BtnRouteShowOff();
  }

  private bool IsBtnRouteNo()
  {
    return SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTap.BtnRouteNo;
  }

  private IEnumerator ProcTutorialArea1()
  {
    // Cleared first so the sync step cannot pass before this run ends.
    m_TutorialArea1_Sync = false;

    // 門を見る
    if( ExecTutorial( GameDef.TutorialTrigger.FocusGate ) ){
      // The camera pans to the gate over 0.5 s while the tutorial runs. One extra frame passes
      // before the next trigger.
      StartCoroutine( ProcTutorialArea1_CameraFocus( 0.5f, GetPosGate() ) );
      while( IsTutorialDone() == false ){
        yield return 0;
      }
      yield return 0;
    }

    // カメさんを見る
    if( ExecTutorial( GameDef.TutorialTrigger.FocusNakama ) ){
      StartCoroutine( ProcTutorialArea1_CameraFocus( 0.5f, GetPosNakama() ) );
      while( IsTutorialDone() == false ){
        yield return 0;
      }

      // After the C_002 tutorial, the camera pans to the midpoint of player and C_002. It does not
      // wait for the pan to finish.
      StartCoroutine( ProcTutorialArea1_CameraFocus( 0.5f, GetPosPlayer_Nakama() ) );
      yield return 0;
    }

    // ボールを見る
    if( ExecTutorial( GameDef.TutorialTrigger.FocusBall ) ){
      StartCoroutine( ProcTutorialArea1_CameraFocus( 0.5f, GetPosBall() ) );
      while( IsTutorialDone() == false ){
        yield return 0;
      }
      yield return 0;
    }

    // 入力セリフ
    if( ExecTutorial( GameDef.TutorialTrigger.StartTapRoute ) ){
      while( IsTutorialDone() == false ){
        yield return 0;
      }
      yield return 0;
    }

    // 課金アイテムを持っていた場合は、課金アイテム使用を促す
    if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.GetKakinItemID() != GameDef.ItemType.I_000) {
      if( ExecTutorial( GameDef.TutorialTrigger.StartTapRouteKakin ) ){
        while( IsTutorialDone() == false ){
        yield return 0;
      }
      
        SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.SetUseItemEnable();
        yield return 0;
      }
    }

    // お風呂チュートリアル
    if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.ExecOnsenTutorial() ){
      // App data is saved only when the Onsen tutorial ran.
      AppSave.Doc.Save();
      yield return 0;
    }

    // Set last, so TUTORIAL_AREA_1_SYNC moves on only after every optional tutorial above has
    // finished.
    m_TutorialArea1_Sync = true;
  }

  private IEnumerator ProcTutorialArea1_CameraFocus( float timeSpan, Vector3 _PosTo )
  {
    Vector3 _PosFrom = SingletonMonoBehaviour<GameCameraManager>.Instance.GetFocus();

    // Linear pan from the current focus. Example: with timeSpan 0.5, after 0.25 s t is 0.5 and the
    // focus is halfway. Spans of 0.1 s or less jump straight to the target.
    if( timeSpan > 0.1f ){
      float time = 0.0f;
      while( true ){
        time += Time.deltaTime;
        float t = time / timeSpan;
        if( t > 1.0f ){
          break;
        }
        Vector3 _Pos = _PosFrom * ( 1.0f - t ) + _PosTo * ( t );
        SingletonMonoBehaviour<GameCameraManager>.Instance.SetFocus( _Pos );
        yield return 0;
      }
    }
    // Sets the exact target, because the loop exits once t passes 1 without applying that frame's
    // position.
    SingletonMonoBehaviour<GameCameraManager>.Instance.SetFocus( _PosTo );
  }

  private bool TutorialAfterTapRoute()
  {
    // Triggers are tried in order and the first one that starts wins. The caution tutorials are
    // tried only when CautionDamage or CautionCross is set.
    if( ExecTutorial( GameDef.TutorialTrigger.AfterTapRoute ) ){
      return true;
    }

    // 溶岩エリアの注意
    if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTap.CautionDamage ){
      if( ExecTutorial( GameDef.TutorialTrigger.AfterCautionDamage ) ){
        return true;
      }
    }

    // カメさんの注意
    if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTap.CautionCross ){
      if( ExecTutorial( GameDef.TutorialTrigger.AfterCautionCross ) ){
        return true;
      }
    }

    return false;
  }

  private Vector3 GetPosGate()
  {
    int atrID = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGimmick.FindGimmickAtrID( GameDef.MapObjGimmick.G_016 );
    // With no G_016 gimmick, the camera pans to the world origin.
    if( atrID < 0 ){
      return Vector3.zero;
    }

    return GameMapAtr.AtrIDToPos( atrID );
  }

  private Vector3 GetPosNakama()
  {
    return SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().Find( GameDef.MapObjChara.C_002 ).GetPos();
  }

  private Vector3 GetPosPlayer_Nakama()
  {
    // Midpoint of player and C_002: (player + C_002) * 0.5.
    Vector3 vPos = SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().FindPlayer().GetPos();
    vPos += GetPosNakama();
    vPos *= 0.5f;
    return vPos;
  }

  private Vector3 GetPosBall()
  {
    return GameMapAtr.AtrIDToPos( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkMapItem.FindMapItemAtrID( GameDef.MapItemType.SEISHUN ) );
  }

  // ルート選択中の帰宅時間、EXP時間量の変動
  private void WatchUserFrame()
  {
    //ポーズ中は減らさない
    if( WindowIsOpen() ){
      return;
    }

    // Counts one frame of user input time. Outside the mode, the normal remaining time drops each
    // frame. Inside it, EXP time drops only after the first route tap.
    SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IncUserFrameCount();

    if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetFenbeNoFlag() == false ){
      SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.DecTimeRemain();
    }

    // EXPモードが開始されていて、EXP時間変動を始めていたら入力時間を加味して減らす
    if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetFenbeNoFlag() == true && m_EXPTimeGoFlag == true ){
      SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.DecFenbeNoTime();
    }
  }

  /// <summary>
  /// 残り時間が少ないか調べる
  /// </summary>
  /// <returns></returns>
  private bool IsHurryUp()
  {
    // Example: 15 seconds left is hurry-up and 16 is not. Under other rules, 3 or fewer turns left
    // is hurry-up.
    if( GameStageData.Instance.GameRule == GameDef.GameRuleType.TimeLimit ){
      return SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetTimeRemainSec() <= HURRYUP_TIME_SEC;
    }

    return SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetTurnRemain() <= 3;
  }
}
