/*
 * Runs a nine-capsule prize pick after an event play: the player opens up to m_atnum capsules,
 * then the server decides the prizes and the window plays them out and closes. OnEnable starts the
 * CapsuleSelect coroutine, which waits for the pick count to reach zero. It then runs
 * CommCapsuleSelect, which sends a request ID and maps the returned hit and miss prizes onto the
 * selected and unselected capsules, animates the rest and sets IsEnd. Capsule callbacks adjust
 * m_atnum and clear IsAnimPlay, and ValCapsule gates taps on the flags and the count. After IsEnd,
 * Update closes the window on a countdown, a click or the back key, and OnTapClose picks the
 * follow-up window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WinCapsule : MenuBase
{
    /// <summary>
    /// One entry per capsule; CapsuleNo is the capsule index and IsSet marks that a result was
    /// assigned.
    /// </summary>
    [System.Serializable]
    class Prize
    {
        /**
         * int CopsuleNo カプセルのインデックス
         * int PrizeIndex 抽選結果のインデックス
         * bool IsSet ボール取得済みフラグ
         */
	    public Prize (int _c, int _p, bool _i) {
	        CapsuleNo = _c;
	        PrizeIndex = _p;
	        IsSet = _i;
	    }
        public int CapsuleNo;
        public int PrizeIndex;
        public bool IsSet;

    }

    /// <summary>
    /// Invoked by OnTapClose when GHData reports a capsule reward; OpenListEventNormal is used
    /// instead, and only after a successful server pick.
    /// </summary>
    public EventDelegate.Callback OpenEventAward;
    public EventDelegate.Callback OpenListEventNormal;

    public GameObject CapsuleBase; // カプセルベース
    public UIGrid     Grid;        // グリッド

    private List<PltCapsule> m_CapsuleList;    // カプセルプレートリスト

    /// <summary>
    /// Frame countdown, used both for the 30-frame fanfare wait in CapsuleSelect and for the
    /// 90-frame auto close in Update.
    /// </summary>
    int time;           // クローズまでのタイマー
    /// <summary>
    /// Picks still allowed, clamped to 0..9 by DataSet; CapsuleSelect moves on when it reaches 0.
    /// </summary>
    int m_atnum = 0;    // 選択可能数
    /// <summary>
    /// True while CapsuleSelect runs; it stops a second run from starting and is required for
    /// capsule taps.
    /// </summary>
    bool IsPlay     = false;    // 可能中か
    bool IsAnimPlay = false;    // アニメーション中か
    bool IsEnd      = false;    // 終了したか
    /// <summary>
    /// Set only after the server pick succeeds, and it decides whether OnTapClose opens the event
    /// list.
    /// </summary>
    bool IsAward    = false;    // ゲットモードか

    /// <summary>
    /// Request ID built in CommCapsuleSelect; resets return it to 0.
    /// </summary>
    uint m_HashID = 0;

    private int m_EventAreaID;

    private int m_EventLevel;

    private MenuDataEvent.Event m_EventData;

    /// <summary>
    /// Nine entries; its Length sets how many capsules CapsuleInit builds and how many are scanned
    /// after the draw.
    /// </summary>
    Prize[] m_Prize;

    bool[] m_UsePrize = new bool[9];

    /// <summary>
    /// Resets all state before the first OnEnable can start a run.
    /// </summary>
    protected override void Awake ()
    {
        base.Awake ();

        // カプセル選択リセット
        CapsuleSelectReset();
    }

    protected override void Start ()
    {
        base.Start ();

        // Start runs after OnEnable, so the selection coroutine is already waiting when OnOpen
        // builds the capsules.
        OnOpen ();
        BtnInitEnd ();
    }

    protected override void OnOpen ()
    {
        // カプセル選択モードへ
        GHData.Doc.CapsuleSelectStart();

        // カプセルの初期化
        CapsuleInit ();

        if( m_EventData != null )
        {
            SetLabelText( "title" , m_EventData.BoxName );
        }

        // The count label shows the remaining picks.
        SetLabelText( "LblNum",   m_atnum.ToString() );
        SetLabelActive( true );
    }

    /// <summary>
    /// Each enable tries to start a run; the IsPlay guard in CapsuleSelectStart makes this do
    /// nothing while a run is already active.
    /// </summary>
    void OnEnable ()
    {
        // カプセル選択開始
        CapsuleSelectStart();
    }
        
    void Update ()
    {
        // Nothing happens until IsEnable holds and the draw has finished, so neither the timer, a
        // click nor the back key can close the window during the draw.
        if( !IsEnable () )
        {
            return;
        }
        if( !IsEnd )
        {
            return;
        }

        // 時間経過で終了へ
        if( time >= 0 )
        {
            // Counts down one per frame from 90 and closes the window at zero, about 90 frames
            // after the draw ends unless a click comes first.
            time--;
            if( time <= 0 )
            {
                OnTapClose();
            }
        }

        // どこかをマウスで押すと終了へ
        if( Input.GetMouseButtonDown( 0 ) )
        {
            OnTapClose();
        }
        
        // Androidの戻るキー対応
        AndroidEscape();
    }
    
    /// <summary>
    /// Called only from Update after IsEnd is set, and further blocked while an error popup shows
    /// or communication runs.
    /// </summary>
    protected override void AndroidEscape()
    {
        // エスケープ押されていない
        if( !SystemInput.IsAndroidEscape() )
        {
            return;
        }
        
        // エラーポップ
        if( SingletonMonoBehaviour <SysPopManager>.Instance.IsShow() )
        {
            return;
        }
        
        // 通信中は戻れない
        if( IsComm() )
        {
            return;
        }
        
        OnTapClose();
    }

    void DataSet()
    {
        MenuDataUser MenuUser = SingletonMonoBehaviour <MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>();
        var data = MenuUser.GetData();

        // The area and level of the previous play select the event, and the area also goes into
        // the request ID.
        m_EventAreaID = data.Before_Area_Flag;
        m_EventLevel  = data.Before_Play_Level;

        m_atnum = data.EvReawrd_Select;
        // A stored value of 12 becomes 9 and -1 becomes 0, which keeps the count within the nine
        // capsules.
        if( m_atnum < 0 )
        {
            m_atnum = 0;
        }
        else if( m_atnum > 9 )
        {
            m_atnum = 9;
        }

        MenuDataEvent MenuEvent = SingletonMonoBehaviour <MenuDataManager>.Instance.GetMenuDataClass<MenuDataEvent>();

        // 本線
        m_EventData = MenuEvent.FindData_Lv( m_EventAreaID , m_EventLevel , false );
        
        // When the first lookup with false finds nothing, the same area and level are tried again
        // with true; m_EventData can still end up null.
        if( m_EventData == null )
        {
            // 支線
            m_EventData = MenuEvent.FindData_Lv( m_EventAreaID , m_EventLevel , true );
        }
    }

    // カプセル開始
    void CapsuleSelectStart()
    {
        // Returns at once while a run is active, so only one selection coroutine runs at a time.
        if( IsPlay )
        {
            return;
        }
        
        StartCoroutine( "CapsuleSelect" );
    }

    // カプセル選択処理
    IEnumerator CapsuleSelect()
    {
        IsPlay = true;
        
        // 選択し終わるまで待つ
        do
        {
            // Polls each frame; if m_atnum is already 0, the loop still yields once and then goes
            // straight to the draw.
            yield return 0;
        } while ( m_atnum > 0 );
        
        // 数字消す
        SetLabelActive(false);

        // 当たり抽選
        yield return StartCoroutine( "CommCapsuleSelect" );
        
        // アニメーション待ち
        do
        {
            // Waits out the hit animations that the nested CommCapsuleSelect started; the wait
            // ends as soon as any capsule reports the end of its animation.
            yield return 0;
        } while ( IsAnimPlay );
        
        // サウンド再生
        SingletonMonoBehaviour <AudioManager>.Instance.PlaySE( "JG_Fanfare" );
        // Holds for 30 frames after the fanfare before the remaining capsules open.
        time = 30;
        while( time > 0 )
        {
            time--;
            yield return 0;
        }
        // The flag is set only when a capsule animation starts, so the wait below ends on the
        // first capsule animation to finish, or at once when none starts.
        IsAnimPlay = false;
        for( int i=0 ; i<m_Prize.Length ; ++i )
        {
            if( !m_CapsuleList[i].IsSelect )
            {
                IsAnimPlay = true;
                m_CapsuleList[i].PlayAnimStart();
            }
        }
        
        // サウンド再生
        SingletonMonoBehaviour <AudioManager>.Instance.PlaySE( "SE_Gimmick_Cannon" );
        
        // アニメーション待ち
        do
        {
            yield return 0;
        } while ( IsAnimPlay );
        // Arms the auto-close countdown that Update runs once IsEnd is set just below.
        time = 90;
        
        IsPlay = false;
        IsEnd = true;
        yield break;
    }
    void SetLabelActive( bool vis )
    {
        foreach(var label in m_LabelList)
        {
            // Only labels whose names start with Lbl are toggled, so the title label stays
            // visible.
            if (label.name.StartsWith("Lbl"))
            {
                label.gameObject.SetActive( vis );
            }
        }
    }
    
    /// <summary>
    /// Capsule select reset.
    /// </summary>
    public void CapsuleSelectReset()
    {
        // Reloads the pick count and the event data, so a reset reflects the latest user data.
        DataSet();

        // くじの当たり外れ設定
        m_Prize = null;
        // One entry per capsule, indices 0 to 8, with no result assigned.
        m_Prize = new Prize[]{ new Prize(0, 0, false), new Prize(1, 0, false), new Prize(2, 0, false),
                               new Prize(3, 0, false), new Prize(4, 0, false), new Prize(5, 0, false),
                               new Prize(6, 0, false), new Prize(7, 0, false), new Prize(8, 0, false) };

        IsPlay      = false;    // 可能中か
        IsAnimPlay  = false;    // アニメーション中か
        IsEnd       = false;    // 終了したか
        IsAward     = false;    // ゲットモードか
        
        m_UsePrize  = null;
        m_UsePrize  = new bool[9];
        
        // The StopAllCoroutines call below ends any running selection or server wait; because
        // IsPlay is already false, the next OnEnable can start a fresh run.
        m_HashID = 0;
        
        // すべてのコルーチン停止
        StopAllCoroutines();
        
        // カプセルリストの初期化
        CapsuleListInit();

        SetLabelActive( true );
    }



    /// <summary>
    /// カプセルの初期化.
    /// </summary>
    void CapsuleInit()
    {
        if( m_CapsuleList == null )
        {
            m_CapsuleList = new List<PltCapsule>();
        }
        
        // Fallback atlas IDs used when DataSet found no matching event.
        string prefix = "EBAT_001";
        string coupon = "ETAT_001";
        if( m_EventData != null )
        {
            prefix = m_EventData.BoxAtrasID;
            coupon = m_EventData.CouponAtrasID;
        }
        DebugCommon.LogWarning("atlas:" + prefix);
        for( int i=0 ; i<m_Prize.Length ; ++i )
        {
            // Capsules are created lazily up to m_Prize.Length and reused on later opens; each one
            // is re-initialised with its index and the atlas IDs.
            if( m_CapsuleList.Count <= i )
            {
                CapsuleCreate( i );
            }
            m_CapsuleList[i].OnInit( i , prefix , coupon );
        }

    }

    void CapsuleCreate(int index)
    {
        GameObject GmPlate = NGUITools.AddChild( Grid.gameObject , CapsuleBase );
        PltCapsule SclPlate = GmPlate.GetComponent <PltCapsule>();
        GmPlate.name = CapsuleBase.name + index.ToString();

        // カプセルが押されたらカウンターを減らす
        SclPlate.OnTapCapsule = new EventDelegate.Callback (OnTapCapsule);
        // Undoing a selection gives the pick back through OnTapCapsuleOff; CapsuleAnimEnd and
        // ValCapsule tie the capsule's animation end and tap check to this window's flags.
        SclPlate.OnTapCapsuleOff = new EventDelegate.Callback (OnTapCapsuleOff);
        // アニメーションの完了通知
        SclPlate.CapsuleAnimEnd = new EventDelegate.Callback(CapsuleAnimEnd);
        // 押せるか確認
        SclPlate.ValCapsule = new ButtonBase.valid(ValCapsule);

        m_CapsuleList.Add( SclPlate );
    }
    
    /// <summary>
    /// Capsules the list init.
    /// </summary>
    void CapsuleListInit()
    {
        // ボール取得リストが無ければなし
        if( m_CapsuleList == null )
        {
            // There is nothing to reset before the first capsules exist, as in the call from
            // Awake.
            return;
        }
        
        foreach( var item in m_CapsuleList )
        {
            item.CapsuleReset();
            item.SmokeDestroy();
        }
    }
    
    /// <summary>
    /// 閉じるボタンタップ
    /// </summary>
    public override void OnTapClose()
    {
        // ボール取得リストの初期化
        CapsuleListInit();

        // カプセル選択モードを終了する
        GHData.Doc.CapsuleSelectEnd();   

        // A pending capsule reward comes first; otherwise the event list opens only after a
        // successful server pick, and with neither the window just closes.
        if( GHData.Doc.IsCapsuleReward() )
        {
            // EventAwardへ
            if( OpenEventAward != null )
            {
                OpenEventAward.Invoke();
            }
        }
        else
        {
            // EventListNormalへ
            if( IsAward && OpenListEventNormal != null )
            {
                OpenListEventNormal.Invoke();
            }
        }

        // 閉じる
        base.OnTapClose();
    }

    /// <summary>
    /// カプセルが空いた時の処理.
    /// </summary>
    public void OnTapCapsule()
    {
        // With 2 picks left, a tap leaves 1 and shows it; at 0 the count stays 0 and the label is
        // not shown again.
        m_atnum--;
        if( m_atnum < 0 )
        {
            m_atnum = 0;
        }

        if( m_atnum > 0 )
        {
            SetLabelActive( true );
        }
        SetLabelText( "LblNum",   m_atnum.ToString() );
    }
    
    /// <summary>
    /// カプセルが閉じた時の処理
    /// </summary>
    public void OnTapCapsuleOff()
    {
        //カウンターを増やす
        m_atnum++;
        if( m_atnum < 0 )
        {
            m_atnum = 0;
        }
        
        // Shows the count label again once picks are available, such as when the count goes from 0
        // to 1 after a selection is undone.
        if( m_atnum > 0 )
        {
            SetLabelActive( true );
        }
        
        SetLabelText( "LblNum" , m_atnum.ToString() );
    }

    /// <summary>
    /// カプセルのアニメーションが終了したときの処理
    /// </summary>
    public void CapsuleAnimEnd()
    {
        // アニメーション待ちフラグを解除
        IsAnimPlay = false;
        
        // カプセルの数を更新
        if( m_atnum > 0 )
        {
            SetLabelActive( true );
        }
        SetLabelText( "LblNum",   m_atnum.ToString() );
    }
    
    /// <summary>
    /// カプセルが空けられるか
    /// </summary>
    public bool ValCapsule()
    {
        // クローズ中
        if( !IsPlay )
        {
            // Taps are refused outside a run, during an animation, behind an error popup, while
            // the window is not enabled and when no picks remain, checked in that order.
            return false;
        }
        
        // アニメーション再生中
        if( IsAnimPlay )
        {
            return false;
        }
        
        // エラーポップアップ表示されているなら
        if( SingletonMonoBehaviour <SysPopManager>.Instance.IsShow() )
        {
            return false;
        }
        
        // エラー表示されていない場合
        if( !IsEnable() )
        {
            return false;
        }
        
        if( m_atnum <= 0 )
        {
            return false;
        }
        return true;
    }

    int PrizePicker()
    {
        List<int> List = new List<int>();
        for( int i=0 ; i<m_UsePrize.Length ; ++i )
        {
            if( !m_UsePrize[i] )
            {
                List.Add (i);
            }
        }

        // ランダムのタネを作成
        System.Random Rdm = new System.Random();

        // ランダムで配列の中の番号を持ってくる
        int Random = Rdm.Next( List.Count );

        // 取得したものは当たり外れ判定に使えないようにする
        m_UsePrize[List[Random]] = true;


        return List [Random];
    }



    // 通信処理：当選確認
    IEnumerator CommCapsuleSelect()
    {
        // 当選処理ID生成
        uint _AreaBit = (uint)( m_EventAreaID & 511 );
        // Keeps the low 9 bits of the area ID and places a random value from 1 up to but not
        // including 8388608 in the bits above; area 3 with random 5 gives 5 << 9 | 3 = 2563. The
        // ID is built once, so every retry sends the same one.
        m_HashID = (uint)_AreaBit;
        m_HashID |= (uint)(( UnityEngine.Random.Range( 1 , 8388608 ) ) << 9);
        
        // アンドロイド用ループ処理
        while( true )
        {
            // A new request object and popup helper are taken on each attempt, because a failed
            // request object is released before the retry.
            NWGameRewardChoice    nw     = SingletonMonoBehaviour <NetWorkHelper>.Instance.GetNWClass<NWGameRewardChoice>();
            NetWorkSysPopStep     nwpop  = new NetWorkSysPopStep();
        
        
            //ミッションセット通信
            nw.Connect( m_HashID );
        
            // 通信中は待つ
            while( !nw.isDone() )
            {
                yield return 0;
            }
        
            // エラー表示する場合
            if( nwpop.ShowNetWorkError( nw.GetErrorStatus() , NetWorkSysPopStep.SYSPOP_KIND.RETRY_CLOSE ) )
            {
                // The popup offers retry or close, and the coroutine waits until the player
                // dismisses it.
                while( nwpop.IsSysPopShow() )
                {
                    yield return 0;
                }
        
                // 破棄する
                SingletonMonoBehaviour <NetWorkHelper>.Instance.DelNWClass<NWGameRewardChoice>();
        
                // メンテナンス中、新バージョン有りならここで終了
                if( nwpop.GetAfterStep == NetWorkSysPopStep.AFTER_STEP.ABORT )
                {
                    // メンテナンスモードへ
                    if( IsMaintenance( nw.GetErrorStatus() ) )
                    {
                        // For maintenance or a newer app version this coroutine never finishes, so
                        // CapsuleSelect keeps waiting and the window stays at this step.
                        while( true )
                        {
                            yield return 0;
                        }
                    }
                    // メンテナンス中ではなく、新バージョンがある場合でのOKボタンはおかしな状態なのでタイトルへ強制的に戻ることでアップデートさせる
                    // クローズボタンを押したら強制終了（エラー対処のため）
                    SingletonMonoBehaviour <SceneManager>.Instance.NextSceneFadeOut( "GameTitle" , 0.3f );
                    yield return 0;
                    yield break;
                }

                // リトライするならループの最初に戻る
                yield return 0;
                // Any error that is not an abort retries with the same request ID.
                continue;
            }
        
            // 選択結果
            SingletonMonoBehaviour <MenuDataManager>.Instance.GetMenuDataClass <MenuDataUser>().SetData_GameRewardChoice( nw );
        
            // シーショーン再取得
            SingletonMonoBehaviour <MenuDataManager>.Instance.GetMenuDataClass <MenuDataSeishunBall>().SetData_GameRewardChoice( nw );
        
            // アイテム獲得取得
            SingletonMonoBehaviour <MenuDataManager>.Instance.GetMenuDataClass <MenuDataItem>().SetData_GameRewardChoice( nw );


            // 当たりのインデックス
            int _HitCount = 0;
            // ハズレのインデックス
            int _OffCount = 0;

            // Results are handed out in capsule index order: selected capsules take hit_lot
            // entries and the others take off_lot entries. With capsules 2 and 5 selected, 2 gets
            // hit_lot[0], 5 gets hit_lot[1], and 0, 1, 3, 4, 6, 7, 8 get off_lot[0] to off_lot[6].
            for( int i=0 ; i<m_Prize.Length ; ++i )
            {
                // タップした場所
                if( m_CapsuleList[i].IsSelect )
                {
                    // 配列数より多い場合
                    if( _HitCount >= nw.GetRespons.hit_lot.Count )
                    {
                        DebugCommon.LogError ("hit_lot Count Over");
                        // When a list runs short, the capsule left over gets no result and its
                        // IsSet stays false.
                        continue;
                    }

                    // カプセルの結果を当たりにして報酬を付与
                    m_CapsuleList[i].SetResult( (NWEventList.RewardType)StringConvert.GetInt( nw.GetRespons.hit_lot[_HitCount].item_type , 0 ) , StringConvert.GetInt( nw.GetRespons.hit_lot[_HitCount].item_id , 0 ) , StringConvert.GetInt( nw.GetRespons.hit_lot[_HitCount].item_num , 0 ) );
                    ++_HitCount;

                    m_Prize[i].IsSet   = true;

                    // 当たりアニメーション
                    m_CapsuleList[i].PlayAnimStart();
                    // Only selected capsules animate here; the others start in CapsuleSelect after
                    // the fanfare.
                    IsAnimPlay = true;
                }
                // タップしなかった場所
                else
                {
                    // 配列数より多い場合
                    if( _OffCount >= nw.GetRespons.off_lot.Count )
                    {
                        DebugCommon.LogError ("off_lot Count Over");
                        continue;
                    }
                    
                    // カプセルの結果をハズレにして報酬を付与
                    m_CapsuleList[i].SetResult( (NWEventList.RewardType)StringConvert.GetInt( nw.GetRespons.off_lot[_OffCount].item_type , 0 ) , StringConvert.GetInt( nw.GetRespons.off_lot[_OffCount].item_id , 0 ) , StringConvert.GetInt( nw.GetRespons.off_lot[_OffCount].item_num , 0 ) );
                    ++_OffCount;

                    m_Prize[i].IsSet   = true;
                    // 当たりアニメーションでPopするので何もしない
                }
            }

            // ゲット賞品リスト作成
            SetRewardItem( nw );
            
            // ゲットモードへ
            IsAward = true;
            // Leaves the retry loop after a success; the error paths have already released their
            // request objects.
            break;
        }

        // 開放
        SingletonMonoBehaviour <NetWorkHelper>.Instance.DelNWClass<NWGameRewardChoice>();
    
        // サウンド再生
        SingletonMonoBehaviour <AudioManager>.Instance.PlaySE( "SE_Gimmick_Cannon" );
        
        yield break;
    }
    
    /// <summary>
    /// 受け取ることのできる報酬リストを保存
    /// </summary>
    void SetRewardItem(NWGameRewardChoice nw)
    {
        // Cleared first so only this response's items stay stored.
        GHData.Doc.CapsuleRewardClear();

        NWGameRewardChoice.Result_info_record Item;
        for( int i=0 ; i<nw.GetRespons.reward_item.Count ; ++i )
        {
            Item = new NWGameRewardChoice.Result_info_record();
            Item.item_type = nw.GetRespons.reward_item[i].item_type;
            Item.item_id   = nw.GetRespons.reward_item[i].item_id;
            Item.item_num  = nw.GetRespons.reward_item[i].item_num;
            GHData.Doc.CapsuleRewardSet( Item );
        }
    }
    
    /// <summary>
    /// メンテナンスチェック
    /// </summary>
    bool IsMaintenance(NetWorkError.ErrorStatus errorStatus)
    {
        // Only these two statuses send the abort path above into its endless wait instead of the
        // return to the title scene.
        switch( errorStatus )
        {
        case NetWorkError.ErrorStatus.MAINTENANCE:            // メンテナンス中
        case NetWorkError.ErrorStatus.APP_VERSION_CHECK_NOTNEW:   // 新バージョン有り
            return true;
        default:
            return false;
        }
    }
}
