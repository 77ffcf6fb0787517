/*
 * Creates and tracks telop instances as children of this object, at most one per TYPE. Start
 * reparents this object under the "Fade UI Root" object, found by name. Each TYPE value is both an
 * index into m_PrefabList and the key in m_TelopDic. StartTelop is the usual entry: it replaces
 * any existing instance of the type, looks up the requested TelopBase subclass on it and starts
 * its tween. IsPlayTween and SetPos then act on the registered instance, and Destroy removes it.
 */
using UnityEngine;
using System.Collections.Generic;

public class TelopManager : MonoBehaviour {

    //--------------------------------------
    // テロップリソース種類
    //--------------------------------------
	public enum TYPE{
		/// <summary>
		/// The numeric values index m_PrefabList directly, so the prefab list must follow this
		/// order with an entry at index 0 for NONE. Inserting a member shifts every later index.
		/// </summary>
		NONE = 0,
		TURN_START,     // ターンスタート
		ITEM_USE,       // アイテム使用
		COMBO,          // コンボ
		TURN_START_HARRY,   // ターンスタート
        MISSION_CLEAR,      // ミッションクリア
        COLLECTION_APR,     // パズルコレクション
        GATE_APR,           // ゲートコレクション
        GAMEOVER,           // ゲームオーバー
        GAMEOVER_TURN_ZERO, // ゲームオーバー：ターン０
        GAMEOVER_HEART_ZERO, // ゲームオーバー：ハート０
        AREA_CLEAR,			// エリアクリア 
        STEP_UP,
        STEP_DOWN,
        BOUNUS_TIME,		// ボーナスタイム
        STAGE_CLEAR,		// ステージクリア

        KAKIN_ITEM_APR,	    // 課金アイテム喪失時

        LINE_CUT,			// リライン

        PERFECT,            // パーフェクト

        TURN_START_HARRY2,   // ターンスタートハリー２
        GAMEOVER_TIMEUP,    // ゲームオーバー：タイマー０   

        TURN_RECOVER,	    // Recover   

        FENBENO_MODE,	        // 青春エキスパートでモード起動 

        TUTO_BONUS,			// ボーナスタイムチュートリアル

        KAMINARI_OYAJI,     // 雷おやじ

		NUM
	};

    /// <summary>
    /// Keyed by (int)TYPE and holding only the latest instance of each type.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, GameObject> m_TelopDic;

    public List<GameObject> m_PrefabList = new List<GameObject>();

    void Awake()
    {
        m_TelopDic = new System.Collections.Generic.Dictionary<int, GameObject>();
    }

    void Start(){
        GameObject fadeUIRootObj = GameObject.Find( "Fade UI Root" );
        // Reparenting can change the inherited scale, so localScale is reset to one afterwards.
        gameObject.transform.parent = fadeUIRootObj.transform;
        gameObject.transform.localScale = Vector3.one;
    }

    //--------------------------------------
    // テロップの作成
    // 引数: TYPE … テロップタイプ
    //--------------------------------------
    public GameObject Create( TelopManager.TYPE telopType ){
        // Removing any earlier instance first means the dictionary Add below never meets an
        // existing key for this type.
        Destroy( telopType );
        GameObject gmObj = NGUITools.AddChild( gameObject, m_PrefabList[ (int)telopType ] );
        // NGUITools.AddChild parents the instance under this manager; here only the new root
        // object takes the layer of the fade UI root.
        gmObj.layer = GameObject.Find( "Fade UI Root" ).gameObject.layer;
        m_TelopDic.Add( (int)telopType, gmObj );
        return gmObj;
    }

    //--------------------------------------
    // テロップクラスの取得
    // 引数: TYPE … テロップタイプ
    //--------------------------------------
    public TLClass GetClass<TLClass>( TelopManager.TYPE telopType ) where TLClass : TelopBase {
        GameObject telopObj;
        if( m_TelopDic.TryGetValue( (int)telopType, out telopObj ) ){
            // Returns null when the object exists but has no component of type TLClass.
            return GetClass<TLClass>( telopObj );
        }
        return null;
    }

    //--------------------------------------
    // テロップクラスの取得
    // 引数: GameObject … ゲームオブジェクト
    //--------------------------------------
    public TLClass GetClass<TLClass>( GameObject gmObj ) where TLClass : TelopBase {
        TLClass telopClass = gmObj.GetComponent<TLClass>();
        return telopClass;
    }

    //--------------------------------------
    // テロップの削除
    // 引数: TYPE … テロップタイプ
    //--------------------------------------
    public void Destroy( TelopManager.TYPE telopType ){
        GameObject gmObj;
        if( m_TelopDic.TryGetValue( ( int )telopType, out gmObj ) ){
            // The argument is a GameObject, so this resolves to UnityEngine.Object.Destroy, not
            // this method. The object goes away later in the frame, but its dictionary entry is
            // removed at once.
            Destroy( gmObj );
            gmObj = null;
            m_TelopDic.Remove( ( int )telopType );
        }
    }

    //--------------------------------------
    // テロップの位置を設定
    // 引数: TYPE … テロップタイプ
    //       Vector3 … 位置
    //--------------------------------------
    public void SetPos( TelopManager.TYPE telopType, Vector3 pos ) {
        GameObject gmObj;
        if( m_TelopDic.TryGetValue( ( int )telopType, out gmObj ) ) {
            gmObj.transform.localPosition = pos;
        }
    }

    //--------------------------------------
    // テロップスタート
    // 引数: TYPE … テロップタイプ
    //--------------------------------------
    public void StartTelop<TLClass>( TelopManager.TYPE telopType ) where TLClass : TelopBase{
        // テロップ生成
        Create( telopType );

        // テロップ情報を取得
        TLClass telopClass = GetClass<TLClass>( telopType );
        if( telopClass == null ) {
            // Reached when the prefab for this type has no TLClass component; the new instance
            // stays registered but is not started.
            DebugCommon.LogError( "StartTelop:cannot find " + telopType );
            return;
        }

        // Tween実行
        telopClass.SetPlayTween();
    }

    //--------------------------------------
    // テロップ再生中かチェックする
    // 引数: TYPE … テロップタイプ
    //--------------------------------------
    public bool IsPlayTween<TLClass>( TelopManager.TYPE telopType ) where TLClass : TelopBase {
        // Requires a registered instance of this type carrying a TLClass component, because the
        // lookup result is used directly.
        return GetClass<TLClass>( telopType ).IsPlayTween();
    }
}
