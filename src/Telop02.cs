/*
 * Plays an image telop: SetPlayTween starts tween group 0, and Update waits for it, holds one
 * second, plays group 1 and, once that finishes, goes back to NONE while the object stays active.
 */
using UnityEngine;

//ターンイメージ
public class Telop02 : TelopBase
{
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
			if(Time.time >= m_StepTime + 1.0f) {
				m_TweenPlay.Play (1);
				m_Step = STEP.OUT;
			}
			break;
		case STEP.OUT:
			if(m_TweenPlay.IsPlaying == true) {
				break;
			}
			// Going back to NONE rather than an end step lets SetPlayTween start it again;
			// IsPlayTween is not overridden, so it reports false throughout.
			m_Step = STEP.NONE;
			break;
		}


	}

	public override void SetPlayTween(int animNo = 0)
	{
		DebugCommon.Log ("TelopAnime2!!");
		m_Step = STEP.IN;
		this.gameObject.SetActive (true);
		m_TweenPlay.Play (0);
	}
}
