/*
 * Shows a short tween telop once per SetPlayTween: tween group 0 plays, Update holds 0.5 s after
 * it stops, plays group 1, then hides the object and stays at END.
 */
using UnityEngine;

//ハートの使用数が足りません
public class Telop06 : TelopBase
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
		END
    };

	public readonly float m_StayTime = 0.5f;

	[SerializeField] private STEP				m_Step;
	[SerializeField] private	float			m_StepTime;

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

	public override void SetPlayTween(int animNo = 0)
	{
		m_Step = STEP.IN;
		this.gameObject.SetActive (true);
		m_TweenPlay.Play (0);
	}

	/// <summary>
	/// NONE, before any play, also counts as playing; only END, reached after the out tween and
	/// hiding, gives false.
	/// </summary>
	public override bool IsPlayTween()
	{
		if (m_Step == STEP.END) {
			return false;
		}
		return true;
	}
}
