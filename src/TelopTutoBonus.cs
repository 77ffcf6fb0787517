/*
 * Drives the bonus-time tutorial telop through an Animator integer parameter named AnimState.
 * SetStage works out how many stages remain in the current area level and shows either the
 * remaining-count label or the last-stage label. It then plays the number emphasis animation. Once
 * that finishes, the ChangeStage coroutine switches to normal or intense flashing. IsPlayAnimator
 * compares layer 0 with the hash stored by the last SetPlayAnimator call.
 */
using UnityEngine;
using System.Collections;

//================================================================================
/**ゲーム画面のボーナスタイムチュートリアルテロップクラス
 */
//================================================================================
public class TelopTutoBonus : TelopBase {
    public enum ANIMEGROUP
    {
        INIT,
        NORMAL,
        LAST,
        CHANGESTAGE,
        NUM
    };

    // データ引き継ぎ用
    [SerializeField] private ANIMEGROUP m_AnimeGroup;

    // アニメーターハッシュ
    [SerializeField] protected int m_AnimatorHash;

    // ボーナスカウント数
    public UILabel m_AtoNum;
    // [あと ■ てん]
    public GameObject m_LBAto;
    // [さいご！]
    public GameObject m_LBLast;


    //----------------------------------------------------------------------
    // 初期化
    //----------------------------------------------------------------------
    protected override void Awake(){
        base.Awake();

        m_AnimeGroup   = ANIMEGROUP.INIT;
    }

    //----------------------------------------------------------------------
    // 更新処理
    //----------------------------------------------------------------------
    protected override void Update() {
        base.Update();
    }

    //----------------------------------------------------------------------
    // Animatorを再生
    //----------------------------------------------------------------------
    public override void SetPlayAnimator( int animNo = 0 ) {
        if( m_Animator != null ) {
            // The same number is cast to ANIMEGROUP, so 0 to 3 map to INIT, NORMAL, LAST and
            // CHANGESTAGE.
            m_Animator.SetInteger("AnimState", animNo);
            m_AnimeGroup = (ANIMEGROUP)animNo;
        }
        // The hash is set even without an Animator; values other than 1, 2 and 3 keep the previous
        // hash.
        switch( animNo ) {
            case 1:	// 普通点滅
                m_AnimatorHash = Animator.StringToHash( "Base Layer.TLP_106_Flashing1" );
                break;
            case 2:	// 激しい点滅
                m_AnimatorHash = Animator.StringToHash( "Base Layer.TLP_106_Flashing2" );
                break;
            case 3:	// ステージ数変化後数字強調
                m_AnimatorHash = Animator.StringToHash( "Base Layer.TLP_106_TextImpact" );
                break;
        }
    }

    //----------------------------------------------------------------------
    // Animator再生中かチェック
    //----------------------------------------------------------------------
    public override bool IsPlayAnimator( int animNo = 0 ) {
        if( m_Animator != null ) {
            AnimatorStateInfo stateInfo = m_Animator.GetCurrentAnimatorStateInfo( 0 );
            // The comparison uses m_AnimatorHash as stored by the latest SetPlayAnimator call.
            if( stateInfo.fullPathHash == m_AnimatorHash ){
                // 特定のアニメーションの時だけ判定
                if( stateInfo.normalizedTime < 1 ) {
                    return true;
                }
            }else{
                // Any other state counts as playing, which covers the frames before the Animator
                // enters the requested state after AnimState changes.
                return true;
            }
        }
        return false;
    }

    //----------------------------------------------------------------------
    // ステージ数変化
    //----------------------------------------------------------------------
    public void SetStage( int stage ) {		
		int			area_id	 = GameStageData.Instance.AreaID;
		int			level	 = GameStageData.Instance.StageLevel;
		TsvManager	mgr		 = SingletonMonoBehaviour<TsvManager>.Instance;		
		TsvTblAreaMaster area = mgr.GetTsv< TsvTblAreaMaster,TsvRecAreaMaster >(false);
		AreaLevelData	 data = area.Find_LevelData(area_id,level);
		// The stage count falls back to 5 when the area master has no level data for this area and
		// level.
		int					num= 5;
		if( data != null){		
			num= data.StageNum;
		}
	
        if( num != stage ){
            m_LBAto.SetActive( true );
            m_LBLast.SetActive( false );
            // The current stage counts as remaining: with 5 stages and stage 3 the label shows 3.
            int atoNum = num - stage + 1;
            m_AtoNum.text = atoNum.ToString();
            SetPlayAnimator( 3 );
        }else{
            m_LBAto.SetActive( false );
            m_LBLast.SetActive( true );
            SetPlayAnimator( 3 );
        }
        // The coroutine runs on this MonoBehaviour, so it stops if the object is deactivated
        // before the emphasis ends.
        StartCoroutine( ChangeStage( stage ) );
    }

    private IEnumerator ChangeStage( int stage ) {
        // [ステージ数変化後数字強調]のアニメーションが終了する迄待機
        while( IsPlayAnimator( 3 ) ) {
            // Yields one frame per loop; with no Animator, IsPlayAnimator is false and the loop
            // ends at once.
            yield return 0;
        }

        // Stage 5 selects the intense flashing (2), and any other stage selects normal flashing
        // (1).
        if( stage != 5 ) {
            // 通常の点滅
            SetPlayAnimator( 1 );
        }else{
            // 激しい点滅
            SetPlayAnimator( 2 );
        }
    }


}
