/*
 * Shows a one-line telop through a tween step machine: SetPlayTween activates the object, starts
 * tween group 0 and fills the label, then Update waits for that tween, holds for a fixed time,
 * plays group 1 and hides the object at END. The hold is 1.5 s when m_Type is LINE_CUT and 0.5 s
 * otherwise. IsPlayTween stays true until END, so it is also true before the first play.
 */
using UnityEngine;

//ターンで通常やターンの一文字
public class Telop01 : TelopBase
{
	public readonly float m_StayTime = 0.5f;
	public readonly float m_StayTime_linecut = 1.5f;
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

	[SerializeField] private	int					m_TurnRemain;

	[SerializeField] private UILabel	m_LabelTurn;

	protected override void Awake()
	{
		base.Awake ();
		m_Step = STEP.NONE;
		m_LabelTurn = this.gameObject.GetComponentInChildren<UILabel> ();
		this.gameObject.SetActive (false);
		m_TurnRemain = GameDef.TURN_INFINIT;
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
			if(m_Type == TelopManager.TYPE.LINE_CUT) {
				if(Time.time >= m_StepTime + m_StayTime_linecut) {
					m_TweenPlay.Play (1);
					m_Step = STEP.OUT;
				}
			} else {
				if(Time.time >= m_StepTime + m_StayTime) {
					m_TweenPlay.Play (1);
					m_Step = STEP.OUT;
				}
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

		if(m_LabelTurn != null) {
			m_LabelTurn.text = string.Empty;

			if (GameStageData.Instance.GameRule == GameDef.GameRuleType.TimeLimit) {
				string str = string.Empty + SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetTimeRemainSec ();
				str += ".";
				// The milliseconds are cut to hundredths, e.g. 12345 ms gives 12345 % 1000 = 345,
				// then / 10 = 34, written with two digits after the dot.
				str += string.Format ("{0:00}", SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetTimeRemainMSec() % 1000 / 10);
				m_LabelTurn.text = "残り" + str + "秒";
			} else {
				// If Awake's TURN_INFINIT was never replaced through SetTurnRemain, the label
				// stays empty.
				if (m_TurnRemain < GameDef.TURN_INFINIT) {
					m_LabelTurn.text = "残り" + m_TurnRemain + "ターン";
				}
			}
		}
	}

	public override bool IsPlayTween()
	{
		if (m_Step == STEP.END) {
			return false;
		}
		return true;
	}

	public void SetTurnRemain(int turnRem) {
		m_TurnRemain = turnRem;
	}
}
