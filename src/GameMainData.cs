/*
 * Acts as the single shared store for one game session. It holds the manager components, set and
 * read through paired accessors, along with the public work-data objects, flags for network error
 * and no-network debug, a prefab list and the recording state flags. Awake discards any duplicate
 * instance so that Instance stays the one in use. OnGameMainExit tears the session down: it
 * destroys the telop, UI and chara managers, stops a recording that was started but not yet
 * stopped, unloads map tables unless GameMain is loaded again, and clears the tutorial flags.
 * StopRec is a guarded stop for recording.
 */
using System.Collections.Generic;

using UnityEngine;

//------------------------------------------------
// ゲームメインデータ
//------------------------------------------------
public class GameMainData : SingletonMonoBehaviour<GameMainData>
{
    //コンポーネント種類
    public enum COMPONENT
    {
        MAP_FIXED_CONTROL = 0,  //マップ固定プログラム
        MAPGIMMICK_MANAGER,     //ギミック管理クラス
        CHARA_MANAGER,          //キャラ管理クラス
        MAPITEM_MANAGER,        //アイテム管理クラス
        TAP_MANAGER,            //タップ管理クラス
        EFFECT_MANAGER,         //エフェクト管理クラス
        TELOP_MANAGER,          //テロップ管理クラス
        GAMEUI_MANAGER,         //GameUiマネージャ
        GAMEACTION_MANAGER,     //GameActionマネージャ
    };

    //コンポーネント
    [SerializeField] private MapFixedControl    m_mapFixedControl;
    [SerializeField] private MapItemManager     m_mapItemManager;
    [SerializeField] private MapGimmickManager  m_mapGimmickManager;
    [SerializeField] private CharaManager       m_charaManager;
    [SerializeField] private TapManager         m_tapManager;
    [SerializeField] private EffectManager      m_effectManager;
    [SerializeField] private TelopManager       m_telopManager;
    [SerializeField] private GameUIManager      m_gameUIManager;
    /// <summary>
    /// Unlike the other managers this field is public, so it can be read or changed directly as
    /// well as through its accessors.
    /// </summary>
    [SerializeField] public GameActionManager   m_GameActionManager;

    /// <summary>
    /// Null means there is no recording wrapper, and both stop paths then skip recording.
    /// </summary>
    public LobiRecWrapper m_LobiRecWrap;

    //ワークデータ
    [SerializeField] public GameMapAtr          m_GameMapAtr;
    [SerializeField] public GameWorkMapItem     m_GameWorkMapItem;
    [SerializeField] public GameWorkGimmick     m_GameWorkGimmick;
    [SerializeField] public GameWorkChara       m_GameWorkChara;
    [SerializeField] public GameWorkTap         m_GameWorkTap;
    [SerializeField] public GameWorkStageResult m_GameWorkStageResult;
    [SerializeField] public GameWorkAreaResult  m_GameWorkAreaResult;
    [SerializeField] public GameWorkGameStatus  m_GameWorkGameStatus;
    [SerializeField] public GameWorkMission     m_GameWorkMission;
    [SerializeField] public GameWorkItem        m_GameWorkItem;
    [SerializeField] public GameWorkUI          m_GameWorkUI;
    [SerializeField] public GameWorkTutorial    m_GameWorkTutorial;
    [SerializeField] public GameWorkRetry       m_GameWorkRetry;
    [SerializeField] public GameWorkStageHash   m_GameWorkStageHash;
    [SerializeField] public GameWorkDog         m_GameWorkDog;
    [SerializeField] public GameWorkAvatar      m_GameWorkAvatar;

    [SerializeField] public bool                m_NetworkError;
    [SerializeField] public bool                m_DebugNoNW;

    // ゲーム用プレハブリスト
    public List<GameObject> m_PrefabList = new List<GameObject>();

    //MonoBehaviour派生クラスなので、コンストラクタはAwake()内で記述する
    private void Awake()
    {
        // Only this component is destroyed; its GameObject and any other components on it stay.
        if (this != SingletonMonoBehaviour<GameMainData>.Instance)
        {
            Destroy(this);
            return;
        }
    }

    //------------------------------------------------
    // GET
    //------------------------------------------------
    public bool NewGame { get; set; }    // NEW GAME
    public bool InGame  { get; set; }    // ゲームスタート後位

    //2017/03/29 ロビレック追加
    public bool Rokuga { get; set; }    // ロビレック有り
    /// <summary>
    /// RokugaStart and RokugaStop together decide whether a stop is due. A stop runs only after a
    /// start and only while RokugaStop is false, and both stop paths set RokugaStop, so a second
    /// call does nothing until it is cleared.
    /// </summary>
    public bool RokugaStart { get; set; }    // ロビレック録画開始
    public bool RokugaStop { get; set; }    // ロビレック録画終了
    public bool RokugaPause { get; set; }    // ロビレック録画一時停止
    /// <summary>
    /// StopRec sets this to 0 when it stops a recording; OnGameMainExit does not touch it.
    /// </summary>
    public int RokugaSaveTimeOut { get; set; }    // ロビレック録画終了セーブタイムアウト

    #region COMPONENT
    //------------------------------------------------
    // コンポーネント設定
    //------------------------------------------------
    // MapFixedControl
    public void SetMapFixedControl(MapFixedControl component)
    {
        // Each setter only swaps the reference and never destroys the component it replaces, so
        // the caller owns the old one.
        m_mapFixedControl = component;
    }
    
    // MapFixedControl取得
    public MapFixedControl GetMapFixedControl()
    {
        return m_mapFixedControl;
    }

    // m_mapItemManager
    public void SetMapItemManager(MapItemManager component)
    {
        m_mapItemManager = component;
    }
    
    // m_mapItemManager取得
    public MapItemManager GetMapItemManager()
    {
        return m_mapItemManager;
    }

    // MapGimmickManager
    public void SetMapGimmickManager(MapGimmickManager component)
    {
        m_mapGimmickManager = component;
    }

    // MapGimmickManager取得
    public MapGimmickManager GetMapGimmickManager()
    {
        return m_mapGimmickManager;
    }

    // CharaMAnager
    public void SetCharaManager(CharaManager component)
    {
        m_charaManager = component;
    }

    // CharaManager取得
    public CharaManager GetCharaManager()
    {
        return m_charaManager;
    }

    // TapManager
    public void SetTapManager(TapManager component)
    {
        m_tapManager = component;
    }

    // TapManager取得
    public TapManager GetTapManager()
    {
        return m_tapManager;
    }

    // EffectManager
    public void SetEffectManager(EffectManager component)
    {
        m_effectManager = component;
    }

    // EffectManager取得
    public EffectManager GetEffectManager()
    {
        return m_effectManager;
    }

    // TelopManager
    public void SetTelopManager(TelopManager component)
    {
        m_telopManager = component;
    }

    // TelopManager取得
    public TelopManager GetTelopManager()
    {
        return m_telopManager;
    }

    // GameUIManager
    public void SetGameUIManager(GameUIManager component)
    {
        m_gameUIManager = component;
    }

    // GameUIManager取得
    public GameUIManager GetGameUIManager()
    {
        return m_gameUIManager;
    }

    // GameActionManager
    public void SetGameActionManager(GameActionManager component)
    {
        m_GameActionManager = component;
    }

    // GameActionManager取得
    public GameActionManager GetGameActionManager()
    {
        return m_GameActionManager;
    }

    #endregion COMPONENT

    //------------------------------------------------
    // ゲームメイン終了
    //------------------------------------------------
    public void OnGameMainExit()
    {
        DebugCommon.Log("OnGameMainExit");
        // テロップマネージャ
        if (m_telopManager != null && m_telopManager.gameObject != null)
        {
            // Unity's overloaded null check treats a manager that is already destroyed as null, so
            // it is skipped. The whole GameObject is destroyed, not just the component.
            Destroy(m_telopManager.gameObject);
            m_telopManager = null;
        }

        // GameUIマネージャ
        if (m_gameUIManager != null && m_gameUIManager.gameObject != null)
        {
            Destroy(m_gameUIManager.gameObject);
            m_gameUIManager = null;
        }

        // キャラクター
        if (m_charaManager != null)
        {
            // Release runs while the manager is still alive, before its GameObject is destroyed.
            // The field is cleared even when there is no GameObject to destroy.
            m_charaManager.Release();
            // キャラクターマネージャ

            if(m_charaManager.gameObject != null)
            {
                Destroy(m_charaManager.gameObject);
            }
            m_charaManager = null;
        }

        // ロビーレックレック終了
        if (m_LobiRecWrap != null && RokugaStart && !RokugaStop)
        {
            // This stop matches StopRec except that RokugaSaveTimeOut is not reset here.
            DebugCommon.Log("OnGameMainExit::StopRecording");
            m_LobiRecWrap.StopRecoding();
            RokugaStop = true;
        }
        //マップ解放
        if (SingletonMonoBehaviour<SceneManager>.Instance.m_NextScene != null && SingletonMonoBehaviour<SceneManager>.Instance.m_NextScene.Equals("GameMain") == false)
        {
            // The tables are dropped only when a next scene is set and it is not "GameMain".
            // Reloading GameMain, or having no next scene, keeps them loaded.
            SingletonMonoBehaviour<TsvManager>.Instance.RemoveOne<TsvGameMapData>();//ステージデータ
            SingletonMonoBehaviour<TsvManager>.Instance.RemoveOne<TsvTblMapque>();//行動設計
            SingletonMonoBehaviour<TsvManager>.Instance.RemoveOne<TsvTblPlacement>();//コレクションキャラ配置
            SingletonMonoBehaviour<TsvManager>.Instance.RemoveOne<TsvTblCharacter>();//コレクションキャラ
            SingletonMonoBehaviour<TsvManager>.Instance.RemoveOne<TsvTblRandomCharacter>();//ランダムキャラ出現率
            SingletonMonoBehaviour<TsvManager>.Instance.RemoveOne<TsvTblCombo>();//演出
        }

        /* アンドロイドの戻るボタンチュートリアル */
        AppData.Doc.SetTutorial(false);
        // Both tutorial flags are cleared on every exit, whatever the next scene.
        AppData.Doc.SetTutorialAndroidEscape(false);


    }

    /* ロビーレック録画停止 */
    public void StopRec()
    {
        DebugCommon.LogWarning("GameMainData::StopRec()");
        // There are three early returns: no recording was started, it was already stopped, or
        // there is no wrapper. Only when all three pass does the stop run.
        if (!RokugaStart)
        {
            //録画開始なし
            return;
        }
        if (RokugaStop)
        {
            //録画停止済み
            return;
        }

        if (m_LobiRecWrap == null)
        {
            //ロビーレック実体なし
            return;
        }
        m_LobiRecWrap.StopRecoding();
        RokugaStop = true;
        // Reset together with the stop, so a later save-timeout count starts from zero.
        RokugaSaveTimeOut = 0; /* タイムアウトリセット */
    }

}
