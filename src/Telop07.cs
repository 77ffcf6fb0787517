/*
 * Plays an EffectPlayer found among the children and sets END when its onFinished callback fires;
 * GetStep lets callers poll for that. Update only switches on the step and changes nothing, so the
 * callback is the only way to reach END, and with no EffectPlayer nothing plays.
 */
using UnityEngine;

//ミッション成功
public class Telop07 : TelopBase
{
	public enum STEP
	{
		NONE = 0,
		WAIT,//終了待ち
		END,
	}

	[SerializeField] private	EffectPlayer	m_TelopPlayer;
	[SerializeField] private STEP 		m_Step;

	protected override void Awake()
	{
		base.Awake ();
		m_Step = STEP.NONE;
		m_TelopPlayer = this.gameObject.GetComponentInChildren<EffectPlayer> ();
		this.gameObject.SetActive (true);
	}


	protected override void Update()
	{
		base.Update ();

		switch(m_Step) {
		case STEP.NONE:
			break;
		case STEP.WAIT:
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
		if(m_TelopPlayer != null) {
			this.gameObject.SetActive (true);
			m_TelopPlayer.onFinished = onTweenFinished;
			m_TelopPlayer.Play ();
		}
	}

	public override void onTweenFinished()
	{
		//次のシステム待ち
		m_Step = STEP.END;
	}
}
