/*
 * Plays a child EffectPlayer and reports its run through IsAnime: SetPlayTween sets it true and
 * hooks onTweenFinished, which clears it and sets END. IsPlayTween returns IsAnime, so when no
 * EffectPlayer is found it stays false and nothing plays.
 */
using UnityEngine;

//３コンボ
public class Telop08 : TelopBase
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

	public override void SetPlayTween(int animNo = 0)
	{
		if(m_TelopPlayer != null) {
			this.gameObject.SetActive (true);
			IsAnime = true;
			m_TelopPlayer.onFinished = onTweenFinished;
			m_TelopPlayer.Play ();
		}
	}

	public override void onTweenFinished()
	{
		IsAnime = false;

		//次のシステム待ち
		m_Step = STEP.END;
	}

	public override bool IsPlayTween ()
	{
		return IsAnime;
	}
}
