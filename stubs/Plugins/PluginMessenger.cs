// Stand-in for the native side of the plug-ins: their answers reach the scripts on a later frame, as UnitySendMessage does.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the plug-in answers that were posted before this frame, one by one, from its Update.
/// An answer that throws is logged and the others still run.
/// </summary>
internal class PluginMessenger : MonoBehaviour
{
	private static PluginMessenger m_Instance;
	private static readonly Queue<Action> m_Queue = new Queue<Action>();

	public static void Post(Action answer)
	{
		m_Queue.Enqueue(answer);
		if (m_Instance == null)
		{
			GameObject go = new GameObject("PluginMessenger");
			DontDestroyOnLoad(go);
			m_Instance = go.AddComponent<PluginMessenger>();
		}
	}

	void Update()
	{
		// Answers posted while these run wait for the next frame.
		int count = m_Queue.Count;
		while (count-- > 0)
		{
			Action answer = m_Queue.Dequeue();
			try
			{
				answer();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}

	/// <summary>
	/// Answers not yet delivered go with the app that asked for them.
	/// </summary>
	void OnDestroy()
	{
		if (ReferenceEquals(m_Instance, this))
		{
			m_Instance = null;
			m_Queue.Clear();
		}
	}
}
