/*
 * Base component for telops: Awake caches the TweenPlay and Animator on the same object, and the
 * virtual play and query methods default to doing nothing or returning false. Subclasses override
 * the ones they need, and IsAnime is a shared flag some of them use to report that an effect is
 * still running.
 */
using UnityEngine;

public class TelopBase : MonoBehaviour
{
	public TelopManager.TYPE				m_Type;

	[SerializeField] protected	TweenPlay			m_TweenPlay;
	[SerializeField] protected	Animator			m_Animator;

	public bool	 IsAnime{get;set;}

	protected virtual void Awake()
	{
		m_TweenPlay = this.gameObject.GetComponent<TweenPlay> ();
		m_Animator = this.gameObject.GetComponent<Animator> ();
		DebugCommon.Log ("Tween:" + m_TweenPlay);
		IsAnime = false;
	}

	protected virtual void Update()
	{
		
	}

	public TelopManager.TYPE GetTelopType()
	{
		return m_Type;
	}

	public TweenPlay GetTweenPlay() {
		return m_TweenPlay;
	}

	public virtual void SetPlayTween(int animNo = 0)
	{
		DebugCommon.Log ("SetPlayTween Base");
	}

	public virtual void onTweenFinished()
	{

	}

	public virtual bool IsPlayTween()
	{
		return false;
	}

	public virtual void SetPlayAnimator(int animNo = 0)
	{

	}

	public virtual bool IsPlayAnimator(int animNo = 0)
	{
		return false;
	}
}
