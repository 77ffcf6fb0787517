/*
 * Shows an item-use telop. The item type chooses a sprite name on the child UISprite, and a step
 * machine driven by Update plays the in-tween, holds for m_StayTime seconds, plays the out-tween
 * and then hides the object. Awake deactivates the object, so Update does nothing until
 * SetPlayTween sets the step to IN, activates it and starts tween group 0. SetItem only swaps the
 * sprite name and can be called independently of the steps. IsPlayTween reports true for every
 * step except END, which is reached once the out-tween has finished.
 */
using UnityEngine;

//================================================================================
/**ゲーム画面のアイテム使用テロップクラス
 */
//================================================================================
public class TelopItemUse : TelopBase {
    public enum ANIMEGROUP
    {
        IN,
        OUT,
        NUM
    };

    public enum STEP
    {
        NONE,
        IN,
        STAY,
        OUT,
        END
    };

    // データ引き継ぎ用
    [SerializeField] private ANIMEGROUP m_AnimeGroup;

    // 現在のステップ
    [SerializeField] private STEP m_Step;
    // 各ステップの時間
    [SerializeField] private float m_StepTime;

    // NGUIスプライトの指定
    [SerializeField] private UISprite m_Sprite;

    /// <summary>
    /// Hold time in seconds between the end of the in-tween and the start of the out-tween.
    /// </summary>
    public readonly float m_StayTime = 1;

    //----------------------------------------------------------------------
    // 初期化
    //----------------------------------------------------------------------
    protected override void Awake(){
        base.Awake();

        m_AnimeGroup    = ANIMEGROUP.IN;
        m_Step          = STEP.NONE;
        // Runs before the SetActive(false) below, while the object is still active, because
        // GetComponentInChildren without arguments skips inactive objects.
        SetAtlus();

        gameObject.SetActive( false );
    }

    //----------------------------------------------------------------------
    // 更新処理
    //----------------------------------------------------------------------
    protected override void Update() {
        base.Update();

        switch( m_Step ){
        case STEP.NONE:
            break;
        case STEP.IN:
            if( m_TweenPlay.IsPlaying == false ){
                // Records when the in-tween was seen to finish, and STAY measures from here.
                // Example: with a finish at 10.0 seconds and m_StayTime 1, the out-tween starts on
                // the first frame at or after 11.0.
                m_StepTime  = Time.time;
                m_Step      = STEP.STAY;
            }
            break;
        case STEP.STAY:
            if( Time.time >= m_StepTime + m_StayTime ){
                // Tween group 1 is the out animation; group 0 was started in SetPlayTween.
                m_TweenPlay.Play( 1 );
                m_Step      = STEP.OUT;
            }
            break;
        case STEP.OUT:
            if( m_TweenPlay.IsPlaying == false ){
                // Deactivating stops further Update calls, so the step stays END until
                // SetPlayTween runs again.
                gameObject.SetActive( false );
                m_Step      = STEP.END;
            }
            break;
        case STEP.END:
            break;
        }
    }

    //----------------------------------------------------------------------
    // Tweenを再生
    //----------------------------------------------------------------------
    public override void SetPlayTween( int animNo = 0 ) {
        m_Step = STEP.IN;
        gameObject.SetActive( true );
        m_TweenPlay.Play( 0 );
    }

    //----------------------------------------------------------------------
    // Tween再生中かチェック
    //----------------------------------------------------------------------
    public override bool IsPlayTween() {
        // NONE also counts as playing, so an instance that was never started reports true.
        if( m_Step == STEP.END ){
            return false;
        }
        return true;
    }

    //----------------------------------------------------------------------
    // アイテムを選択
    //----------------------------------------------------------------------
    public void SetItem( GameDef.ItemType itemType ) {
        SetTextureByItemType( itemType );
    }

    //----------------------------------------------------------------------
    //  スプライトの取得
    //----------------------------------------------------------------------
    private void SetAtlus() {
        m_Sprite = gameObject.GetComponentInChildren<UISprite>();
    }

    //----------------------------------------------------------------------
    // アイテム種類に応じたスプライト設定
    //----------------------------------------------------------------------
    private void SetTextureByItemType( GameDef.ItemType itemType ) {
        // Item types without a case leave the previous sprite name in place.
        switch( itemType ) {
        case GameDef.ItemType.I_002:
            m_Sprite.spriteName = "128_0915";
            break;
        case GameDef.ItemType.I_003:
            m_Sprite.spriteName = "128_0911";
            break;
        case GameDef.ItemType.I_004:
            m_Sprite.spriteName = "128_0916";
            break;
        case GameDef.ItemType.I_005:
            m_Sprite.spriteName = "128_0906";
            break;
        case GameDef.ItemType.I_006:
            m_Sprite.spriteName = "128_0905";
            break;
        case GameDef.ItemType.I_007:
            m_Sprite.spriteName = "128_0907";
            break;
        case GameDef.ItemType.I_008:
            m_Sprite.spriteName = "128_0917";
            break;
        case GameDef.ItemType.I_009:
            m_Sprite.spriteName = "128_0918";
            break;
        case GameDef.ItemType.I_010:
            m_Sprite.spriteName = "128_0912";
            break;
        case GameDef.ItemType.I_011:
            m_Sprite.spriteName = "128_0909";
            break;
        case GameDef.ItemType.I_012:
            m_Sprite.spriteName = "128_0908";
            break;
        case GameDef.ItemType.I_013:
            m_Sprite.spriteName = "128_0919";
            break;
        case GameDef.ItemType.I_015:
            m_Sprite.spriteName = "128_I_15";
            break;
        case GameDef.ItemType.I_019:
            m_Sprite.spriteName = "128_I_19";
            break;
        case GameDef.ItemType.I_020:
            m_Sprite.spriteName = "128_I_20";
            break;
        }
    }
}
