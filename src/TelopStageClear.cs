/*
 * Shows the stage-clear telop, with one of four numbered children marking the current stage. Awake
 * puts it in step IN and leaves it active, so it starts as soon as it exists. Update waits until
 * the Animator has left or finished the clear state, holds for m_StayTime seconds, then hides the
 * object with no out animation. Completion is read from the Animator state on layer 0, not from a
 * tween.
 */
using UnityEngine;

//================================================================================
/**ゲーム画面のステージクリアテロップクラス
 */
//================================================================================
public class TelopStageClear : TelopBase {
    public enum STEP
    {
        NONE,
        IN,
        STAY,
        OUT,
        END
    };

    // 現在のステップ
    [SerializeField] protected STEP m_Step;

    // 各ステップの時間
    [SerializeField] private float m_StepTime;

    // アニメーターハッシュ
    [SerializeField] protected int m_AnimatorHash;

    // 数字表示オブジェクト配列
    [SerializeField] protected GameObject[] m_GmObjNumber;

    // ステップをまたぐ秒数
    public readonly float m_StayTime = 1;
    
    //----------------------------------------------------------------------
    // 初期化
    //----------------------------------------------------------------------
    protected override void Awake(){
        int num = 4;

        base.Awake();

        // Starting at IN means the step machine runs without any SetPlayTween call.
        m_Step              = STEP.IN;
        m_AnimatorHash      = Animator.StringToHash( "Base Layer.TelopClearAnim2" );
        m_GmObjNumber       = new GameObject[ num ];
        // Each child path must exist under this object, because gameObject is read straight from
        // the FindChild result.
        m_GmObjNumber[0]    = transform.FindChild("Telop_Area/1").gameObject;
        m_GmObjNumber[1]    = transform.FindChild("Telop_Area/2").gameObject;
        m_GmObjNumber[2]    = transform.FindChild("Telop_Area/3").gameObject;
        m_GmObjNumber[3]    = transform.FindChild("Telop_Area/4").gameObject;

        for(int i = 0; i < num; i++){
            m_GmObjNumber[i].SetActive( false );
        }

        // StageID counts from 1: StageID 3 gives index 2 and shows Telop_Area/3, while StageID 5
        // or higher shows no number.
        if( GameStageData.Instance.StageID - 1 < num ){
            m_GmObjNumber[ GameStageData.Instance.StageID - 1 ].SetActive( true );
        }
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
            if( IsPlayAnimator() == false ){
                m_StepTime  = Time.time;
                m_Step      = STEP.STAY;
            }
            break;
        case STEP.STAY:
            if( Time.time >= m_StepTime + m_StayTime ){
                m_Step      = STEP.OUT;
            }
            break;
        case STEP.OUT:
            // OUT hides the object on the first frame it is reached, so END comes on the frame
            // after the hold ends.
            gameObject.SetActive( false );
            m_Step      = STEP.END;
            break;
        case STEP.END:
            break;
        }
    }

    //----------------------------------------------------------------------
    // Animatorを再生
    //----------------------------------------------------------------------
    public override void SetPlayAnimator( int animNo = 0 ) {
        if( m_Animator != null ) {
        }
    }

    //----------------------------------------------------------------------
    // Animator再生中かチェック
    //----------------------------------------------------------------------
    public override bool IsPlayAnimator( int animNo = 0 ) {
        if( m_Animator != null ) {
            AnimatorStateInfo stateInfo = m_Animator.GetCurrentAnimatorStateInfo( 0 );
            // Any other state on layer 0, such as the frames before the clear state is entered,
            // counts as still playing.
            if( stateInfo.fullPathHash == m_AnimatorHash ){
                // 特定のアニメーションの時だけ判定
                if( stateInfo.normalizedTime < 1 ) {
                    return true;
                }
            }else{
                return true;
            }
        }
        // Without an Animator this returns false, so IN moves to STAY on the first Update.
        return false;
    }


}
