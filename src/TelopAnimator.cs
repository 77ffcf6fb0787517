/*
 * Drives a Unity Animator through the integer parameter "AnimState" and a step machine. Awake
 * starts at IN, so the first Update calls SetPlayAnimator, which writes m_AnimeGroup, stores the
 * hash of the matching state path and leads to STAY; STAY waits until IsPlayAnimator reports the
 * clip done, then OUT hides the object, except for TYPE9, and stops at END. Subclasses only choose
 * m_AnimeGroup in their Awake.
 */
using UnityEngine;

//普通のAnimation
public class TelopAnimator : TelopBase
{

	public readonly float m_StayTime = 1.0f;
	public enum ANIMEGROUP {//animatorの状態
		TYPE1 = 1,
		//点数＆ターンのとき
		TYPE2 = 2,
		//残りのcombo数等
		TYPE3 = 3,
		//オーバー
		TYPE4 = 4,
		//クリア
		TYPE5 = 5,
		//残りターンすくない
		TYPE6 = 6,
		TYPE7 = 7,	// コンボ通知
		TYPE8 = 8,	//　80%
		TYPE9 = 9,     // cclエリア
        TYPE104 = 104,
        NUM
	}

	public enum STEP
	{
		NONE = 0,
		IN,
		STAY,
		OUT,
		END,
	}


	[SerializeField] protected STEP						m_Step;
	[SerializeField] protected ANIMEGROUP				m_AnimeGroup;
	/// <summary>
	/// Full-path hash of the state expected for the current group, compared with layer 0's current
	/// state in IsPlayAnimator.
	/// </summary>
	[SerializeField] protected int						m_NowAnimatorHash;



	protected override void Awake ()
	{
		base.Awake ();
		m_Step = STEP.IN;
	}

	protected override void Update()
	{
		base.Update ();

		switch(m_Step) {
		case STEP.NONE:
			break;
		case STEP.IN:
			SetPlayAnimator ((int)m_AnimeGroup);
			m_Step = STEP.STAY;
			break;
		case STEP.STAY:
			if(IsPlayAnimator((int)m_AnimeGroup) == false) {
				m_Step = STEP.OUT;
			}
			break;
		case STEP.OUT:
			//再生じゃなくなったら終了!
			if (m_AnimeGroup != ANIMEGROUP.TYPE9) {
				this.gameObject.SetActive (false);
			}
			m_Step = STEP.END;
			break;
		case STEP.END:
			break;
		}

	}

	public virtual bool IsPlayAnim() { // true 再生中
		if (m_Step == STEP.END) {
			return false;
		}
		return true;
	}
    
	public override void SetPlayAnimator(int animNo = 0)
	{
		if (m_Animator != null) {
			m_Animator.SetInteger( "AnimState", animNo);
			m_AnimeGroup = (ANIMEGROUP)animNo;
			switch (animNo) {
			case 1:
				m_NowAnimatorHash = Animator.StringToHash("Base Layer.Telop_Anim1");
				break;
			case 2:
				m_NowAnimatorHash = Animator.StringToHash("Base Layer.TelopAnim2");
				break;
			case 3:
				m_NowAnimatorHash = Animator.StringToHash("Base Layer.TelopAnim3");
				break;
			case 4:
				m_NowAnimatorHash = Animator.StringToHash("Base Layer.TelopAnim4");
				break;
			case 5:
				m_NowAnimatorHash = Animator.StringToHash("Base Layer.Telop_Anim5");
				break;
			case 6:
				m_NowAnimatorHash = Animator.StringToHash("Base Layer.Telop_Anim6");
				break;
			case 7:
				m_NowAnimatorHash = Animator.StringToHash("Base Layer.Telop_Anim7");
				break;
			case 8:
				m_NowAnimatorHash = Animator.StringToHash("Base Layer.Telop_Anim8");
				break;
			case 9:
				m_NowAnimatorHash = Animator.StringToHash("Base Layer.Telop_Anim9");
				break;
            case 104:
                m_NowAnimatorHash = Animator.StringToHash("Base Layer.TLP_104_TurnRe_Anim1");
                break;
            }
			// Called from outside, this restarts the sequence; inside Update's IN case the next
			// line overwrites it with STAY.
			m_Step = STEP.IN;
		}
	}

	public override bool IsPlayAnimator(int animNo = 0)
	{
		if (m_Animator != null) {
			// Groups outside 1 to 9, such as 104, fall through to false at once.
			switch (animNo) {
			case 1:
			case 2:
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
				//ステートの状態とアニメの状態をチェック
				AnimatorStateInfo currentState = m_Animator.GetCurrentAnimatorStateInfo(0);
				// Before the Animator enters the expected state it counts as playing; once inside,
				// playing lasts until normalizedTime reaches 1.0, e.g. 0.98 is still playing.
				if (currentState.fullPathHash == m_NowAnimatorHash) {
					if (currentState.normalizedTime < 1.0f) {
						return true;
					}
				} else {
					return true;
				}
				break;
			}
		}
		return false;
	}
}
