/*
 * Plays a generic telop with no per-item content. Awake hides the object, SetPlayTween activates
 * it and starts tween group 0, and Update steps through NONE, IN, STAY, OUT and END as the tweens
 * finish. The hold between the in and out tweens lasts m_StayTime seconds, counted from the first
 * frame the in-tween is no longer playing. The object hides itself after the out-tween, and
 * IsPlayTween returns false only at END.
 */
using UnityEngine;

//================================================================================
/**ゲーム画面の汎用テロップクラス
 */
//================================================================================
public class TelopNormal : TelopBase {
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

    public readonly float m_StayTime = 1;

    //----------------------------------------------------------------------
    // 初期化
    //----------------------------------------------------------------------
    protected override void Awake(){
        base.Awake();

        m_AnimeGroup    = ANIMEGROUP.IN;
        m_Step          = STEP.NONE;

        // While inactive the object gets no Update, so the steps wait for SetPlayTween to activate
        // it.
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
                // STAY measures its hold from this time; an in-tween ending at 4.2 seconds starts
                // the out-tween at or after 5.2.
                m_StepTime  = Time.time;
                m_Step      = STEP.STAY;
            }
            break;
        case STEP.STAY:
            if( Time.time >= m_StepTime + m_StayTime ){
                // Group 1 holds the out animation.
                m_TweenPlay.Play( 1 );
                m_Step      = STEP.OUT;
            }
            break;
        case STEP.OUT:
            if( m_TweenPlay.IsPlaying == false ){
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
        // A fresh instance still at NONE reports true.
        if( m_Step == STEP.END ){
            return false;
        }
        return true;
    }
}
