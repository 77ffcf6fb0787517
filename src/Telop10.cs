/*
 * Keeps replaying an in, one-second stay and out tween, because every return to NONE makes Update
 * call SetStart again. With the object deactivated in Awake, Update does not run until something
 * else activates it, and this class never stops the loop itself.
 */
using UnityEngine;

//残りターンすくない
public class Telop10 : TelopBase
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
			SetStart ();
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
			m_Step = STEP.NONE;
			break;
		}
	}

	public void SetStart()
	{
		m_Step = STEP.IN;
		this.gameObject.SetActive (true);
		m_TweenPlay.Play (0);
	}

}
