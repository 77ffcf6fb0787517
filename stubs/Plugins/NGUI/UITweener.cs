// Stand-in for the NGUI plug-in: UITweener moves its factor from 0 to 1 over delay and duration, then runs onFinished.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the tweens. While enabled, each frame waits out delay, then moves tweenFactor from 0 to 1
/// over duration and applies it to the target; at 1 it turns itself off and runs onFinished.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	/// <summary>
	/// Runs on real time when set, on game time (Time.timeScale) when not.
	/// </summary>
	public bool ignoreTimeScale = true;
	public float delay = 0f;
	public float duration = 1f;

	/// <summary>
	/// Lets a group of tweens on one object be played together.
	/// </summary>
	public int tweenGroup = 0;

	private float m_Factor;
	private float m_Elapsed;
	private float m_LastTime;

	/// <summary>
	/// How far the tween is, 0 to 1; setting it applies that point at once.
	/// </summary>
	public float tweenFactor
	{
		get { return m_Factor; }
		set
		{
			m_Factor = Mathf.Clamp01(value);
			m_Elapsed = delay + m_Factor * duration;
			Sample(m_Factor);
		}
	}

	/// <summary>
	/// Starts (or goes on) playing from the current point.
	/// </summary>
	public void PlayForward()
	{
		enabled = true;
	}

	/// <summary>
	/// Goes back to the start, delay included, and applies it.
	/// </summary>
	public void ResetToBeginning()
	{
		m_Elapsed = 0f;
		m_Factor = 0f;
		Sample(0f);
	}

	/// <summary>
	/// Makes the callback the only one run at the end.
	/// </summary>
	public void SetOnFinished(EventDelegate.Callback del)
	{
		EventDelegate.Set(onFinished, del);
	}

	/// <summary>
	/// Applies the point of the tween (0 start, 1 end) to the target.
	/// </summary>
	protected abstract void Sample(float factor);

	void OnEnable()
	{
		m_LastTime = Time.realtimeSinceStartup;
	}

	void Update()
	{
		float now = Time.realtimeSinceStartup;
		float delta = ignoreTimeScale ? now - m_LastTime : Time.deltaTime;
		m_LastTime = now;

		m_Elapsed += delta;
		if (m_Elapsed < delay)
		{
			return;
		}
		float factor = (duration > 0f) ? (m_Elapsed - delay) / duration : 1f;
		m_Factor = Mathf.Clamp01(factor);
		Sample(m_Factor);
		if (m_Factor >= 1f)
		{
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}
}
