/*
 * Runs an in/stay/out tween sequence that SetPlayTween starts and Update advances each frame,
 * hiding the object when the out tween ends and stopping at END. Callers poll GetStep to see when
 * END is reached.
 */
using UnityEngine;

//貫通アニメ
public class Telop03 : TelopBase
{
	public readonly float m_StayTime = 1.0f;
	public enum ANIMEGROUP {
		IN = 0,	
		OUT,
		NUM
	}

	public enum STEP
	{
		NONE = 0,
		IN,
		STAY,
		OUT,
		END
	};

	[SerializeField] private STEP					m_Step;
	[SerializeField] private	float				m_StepTime;

	protected override void Awake()
	{
		base.Awake ();
		m_Step = STEP.NONE;
		this.gameObject.SetActive (false);
	}


	protected override void Update()
	{
		base.Update ();

		switch(m_Step) {
		case STEP.NONE:
			break;
		case STEP.IN:
			if(m_TweenPlay.IsPlaying == true) {
				break;
			}
			m_StepTime = Time.time;
			m_Step = STEP.STAY;
			break;
		case STEP.STAY:
			// The one-second hold is measured from the frame the in tween stopped playing.
			if(Time.time >= m_StepTime + m_StayTime) {
				m_TweenPlay.Play (1);
				m_Step = STEP.OUT;
			}
			break;
		case STEP.OUT:
			if(m_TweenPlay.IsPlaying == true) {
				break;
			}
			this.gameObject.SetActive (false);
			m_Step = STEP.END;
			break;
		case STEP.END:
			break;
		}


	}

	/**
 * 状態取得
 */
	public STEP GetStep() {
		return m_Step;
	}

	public override void SetPlayTween(int animNo = 0)
	{
		// Only animNo 0 starts the sequence; any other value leaves the step and the object
		// unchanged.
		switch (animNo) {
		case 0://初期化
			m_Step = STEP.IN;
			this.gameObject.SetActive (true);
			m_TweenPlay.Play (0);
    		break;
		}
	}
}
