/*
 * Runs the game as a step machine in which each STEP is handled by its own GameSubBase component
 * on this GameObject. Awake fetches the shared GameMainData and starts at INITFIRST. From then on,
 * each Update calls SubStep on the current component, passing the shared data by reference. The
 * STEP it returns either keeps that component running (LOOP) or goes to ChangeStep, which destroys
 * the old component, adds the new one, records the step and calls its Init. Steps share state only
 * through m_GameMainData.
 */
using UnityEngine;

//------------------------------------------------
// ゲームメイン
//------------------------------------------------
public class GameMain : MonoBehaviour 
{
    // ゲームメインステージ
    public enum STEP
    {
        INITFIRST = 0,  //起動初期化
        LOAD_SAVE,      //セーブデータ読み込み
        LOAD_CONST,     //定数読み込み
        LOAD_STAGEHASH, //マスタの各ステージデータ確認用ハッシュ取得
        LOAD,           //ロード

        BUILD_STAGE,    //ステージデータ作成
        BUILD_NETWORK,  //統計情報構築
        BUILD_MAP,      //マップ構築
        BUILD_GIMMICK,  //ギミック構築
        BUILD_CHARA,    //キャラ構築
        BUILD_ITEM,     //カキン構築
        BUILD_CAMERA,   //カメラ構築
        BUILD_GAMEUI,   //GameUI構築
        BUILD_TAP,      //タップオブジェ構築

        FADEIN,         //フェードイン

        GAME_START,     //ゲーム開始

        TURN_START,     //ターン開始
        KAKINITEM_FALL, //カキン落下演出
        COLLECTION_FALL,//コレクション演出
        ITEM_USE,       //ユーザーアイテム使用チェック
        TAP_ROUTE,      //タップルート選択(戻した)
        CHARA_MOVE,     //キャラ移動        
        DOG_MOVE,       //番犬移動
        GATE_OPEN,      //ゲート開放
        GATE_BONUS,     //ゲートボーナス
        GIMMICK_PROGRESS,   //ギミック動作
        TURN_END,       //ターン終了

        TURN_END_ITEM_AFFECT,   //ターン終了アイテム効果

        GAME_END,       //ゲーム終了
        ACT_CLEAR,      //アクトクリア

        RETRY_PREPARE,  //リトライ準備
        RETRY_TICKET,   //リトライチケット消費
        RETRY_GAME,     //リトライ開始

        CLOSE_GAME,     //後片付け演出

        STAGE_RESULT,   //ステージリザルト
        AREA_RESULT,    //エリアリザルト

        LOBIREC_SEND,   //ロビーレック送信

        INTERRUPTION,   //割り込み
        DESTROY,        //破棄
        /// <summary>
        /// LOOP is not a step of its own: SubStep returns it to keep the current component running,
        /// and ChangeStep returns at once on it.
        /// </summary>
        LOOP,           //ループ
    };

    //サブクラス
    public GameMainData m_GameMainData;
    /// <summary>
    /// The component for the current step. It is null only until Awake's first ChangeStep, and
    /// Update does nothing while it is null.
    /// </summary>
    public GameSubBase  m_GameSubBase;

    //メンバ変数 サブクラス制御用ステップ（サブクラスを作成する際に設定を行って貰う）
    [SerializeField] 
    private STEP m_GameMainStep;

    #region MONOBEHAVIOR
    //------------------------------------------------
	// Awake
	//------------------------------------------------
	void Awake () 
    {
        // GameMainDataクラス取得
        m_GameMainData = gameObject.GetComponent<GameMainData>();

        // The first step is built here rather than in Update, so that a component exists before
        // the first frame. m_GameMainData must be fetched before this because ChangeStep hands it
        // to Init.
        m_GameMainStep = STEP.INITFIRST;
        ChangeStep(m_GameMainStep); //初回ステップ処理
    }

    //------------------------------------------------
    // Update
    //------------------------------------------------
    void  Update() 
    {
        //サブ機能更新
        if (m_GameSubBase != null)
        {
            // The data goes by ref, so a step may replace the shared reference. The returned STEP
            // is read every frame.
            STEP retStep = m_GameSubBase.SubStep(ref m_GameMainData);

            //ステップ変更
            ChangeStep(retStep);
        }
	}
    #endregion

    //------------------------------------------------
    // ゲームステップ変更
    //------------------------------------------------
    private void ChangeStep(STEP retStep)
    {
        // Returning the current step again, as anything other than LOOP, still builds a new
        // component and runs Init again, which restarts that step from scratch.
        switch (retStep)
        {
            // Leaves the component, m_GameMainStep and the data untouched, and skips Init.
            case STEP.LOOP: return; //無し
            // Each case goes through CreateSubClass, which removes the running component before
            // the new one is added.
            case STEP.INITFIRST:    m_GameSubBase = this.CreateSubClass<GameSubInitFirst>();    break;
            case STEP.LOAD_SAVE:    m_GameSubBase = this.CreateSubClass<GameSubLoadSave>();     break;
            case STEP.LOAD_CONST:   m_GameSubBase = this.CreateSubClass<GameSubLoadConst>();    break;
            case STEP.LOAD_STAGEHASH:   m_GameSubBase = this.CreateSubClass<GameSubLoadStageHash>(); break;
            case STEP.LOAD:         m_GameSubBase = this.CreateSubClass<GameSubLoad>();         break;

            case STEP.BUILD_STAGE:  m_GameSubBase = this.CreateSubClass<GameSubBuildStage>();   break;
            case STEP.BUILD_NETWORK:  m_GameSubBase = this.CreateSubClass<GameSubBuildNetwork>();   break;
            case STEP.BUILD_MAP:    m_GameSubBase = this.CreateSubClass<GameSubBuildMap>();     break;
            case STEP.BUILD_GIMMICK:m_GameSubBase = this.CreateSubClass<GameSubBuildGimmick>(); break;
            case STEP.BUILD_CHARA:  m_GameSubBase = this.CreateSubClass<GameSubBuildChara>();   break;
            case STEP.BUILD_ITEM:   m_GameSubBase = this.CreateSubClass<GameSubBuildItem>();    break;
            case STEP.BUILD_CAMERA: m_GameSubBase = this.CreateSubClass<GameSubBuildCamera>();  break;
            case STEP.BUILD_GAMEUI: m_GameSubBase = this.CreateSubClass<GameSubBuildGameUI>();  break;
            case STEP.BUILD_TAP:    m_GameSubBase = this.CreateSubClass<GameSubBuildTap>();     break;

            case STEP.FADEIN:       m_GameSubBase = this.CreateSubClass<GameSubFadeIn>();       break;

            case STEP.GAME_START:   m_GameSubBase = this.CreateSubClass<GameSubGameStart>();    break;

            case STEP.TURN_START:   m_GameSubBase = this.CreateSubClass<GameSubTurnStart>();    break;
            case STEP.KAKINITEM_FALL:m_GameSubBase = this.CreateSubClass<GameSubKakinItemFall>();    break;
            case STEP.COLLECTION_FALL:m_GameSubBase = this.CreateSubClass<GameSubCollectionFall>();    break;
            case STEP.ITEM_USE:     m_GameSubBase = this.CreateSubClass<GameSubItemUse>();      break;
            case STEP.TAP_ROUTE:    m_GameSubBase = this.CreateSubClass<GameSubTapRoute>();     break;
            case STEP.CHARA_MOVE:   m_GameSubBase = this.CreateSubClass<GameSubCharaMove>();    break;
            case STEP.DOG_MOVE:     m_GameSubBase = this.CreateSubClass<GameSubDogMove>();    break;
            case STEP.GATE_OPEN:    m_GameSubBase = this.CreateSubClass<GameSubGateOpen>();     break;
            case STEP.GATE_BONUS:   m_GameSubBase = this.CreateSubClass<GameSubGateBonus>();    break;
            case STEP.GIMMICK_PROGRESS: m_GameSubBase = this.CreateSubClass<GameSubGimmickProgress>();  break;
            case STEP.TURN_END:     m_GameSubBase = this.CreateSubClass<GameSubTurnEnd>();      break;

            case STEP.TURN_END_ITEM_AFFECT:     m_GameSubBase = this.CreateSubClass<GameSubTurnEndItemAffect>();      break;

            case STEP.GAME_END:     m_GameSubBase = this.CreateSubClass<GameSubGameEnd>();      break;
            case STEP.ACT_CLEAR:    m_GameSubBase = this.CreateSubClass<GameSubActClear>();     break;

            case STEP.RETRY_PREPARE:m_GameSubBase = this.CreateSubClass<GameSubRetryPrepare>(); break;
            case STEP.RETRY_TICKET: m_GameSubBase = this.CreateSubClass<GameSubRetryTicket>();  break;
            case STEP.RETRY_GAME:   m_GameSubBase = this.CreateSubClass<GameSubRetryGame>();    break;

            case STEP.CLOSE_GAME:  m_GameSubBase = this.CreateSubClass<GameSubCloseGame>();     break;

            case STEP.STAGE_RESULT: m_GameSubBase = this.CreateSubClass<GameSubStageResult>();  break;
            case STEP.AREA_RESULT:  m_GameSubBase = this.CreateSubClass<GameSubAreaResult>();   break;

            case STEP.LOBIREC_SEND: m_GameSubBase = this.CreateSubClass<GameSubLobiRecSend>();  break;

            case STEP.INTERRUPTION: m_GameSubBase = this.CreateSubClass<GameSubInterruption>(); break;

            case STEP.DESTROY:      m_GameSubBase = this.CreateSubClass<GameSubDestroy>();      break;
        }
        // The new step is recorded before Init runs, so the serialized field already shows the new
        // step while it initializes.
        m_GameMainStep = retStep;

        //サブクラス初期化
        m_GameSubBase.Init(ref m_GameMainData);
    }

    //------------------------------------------------
	// サブクラス生成
	//------------------------------------------------
	private ClassType CreateSubClass<ClassType>() where ClassType : GameSubBase
    {
        //サブクラスが作られているので破棄
        if (m_GameSubBase != null)
        {
            // Unity's Destroy takes effect at the end of the frame, so the old component lingers
            // briefly. Clearing the field at once means nothing calls it again.
            GameObject.Destroy(m_GameSubBase);
            m_GameSubBase = null;
        }

        //サブクラスを作成
        return gameObject.AddComponent<ClassType>();
    }
}
