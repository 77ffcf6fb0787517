// Stand-in for the NGUI plug-in: SpringPanel eases a scroll view's panel to a target position.
using UnityEngine;

/// <summary>
/// Each frame moves the panel a share of the way to target (the more, the stronger), keeping its
/// clip region in place, and turns itself off on arrival. Runs on real time.
/// </summary>
public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	private float m_LastTime;

	void OnEnable()
	{
		m_LastTime = Time.realtimeSinceStartup;
	}

	void Update()
	{
		float now = Time.realtimeSinceStartup;
		float delta = now - m_LastTime;
		m_LastTime = now;

		Transform t = transform;
		Vector3 before = t.localPosition;
		float share = 1f - (float)System.Math.Exp(-strength * delta);
		Vector3 after = before + (target - before) * share;
		bool arrived = (target - after).sqrMagnitude < 0.25f;
		if (arrived)
		{
			after = target;
		}
		t.localPosition = after;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			panel.clipOffset = panel.clipOffset - new Vector2(after.x - before.x, after.y - before.y);
		}
		if (arrived)
		{
			enabled = false;
		}
	}
}
