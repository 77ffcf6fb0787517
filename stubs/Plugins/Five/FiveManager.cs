// Stand-in for the wrapper of the Five video ad SDK: an interstitial is loaded only by a test's own call; without one a
// show ends at once in error.
using UnityEngine;

/// <summary>
/// The first scene places it and it keeps itself across scenes; the scripts reach it as
/// SingletonMonoBehaviour&lt;FiveManager&gt;.Instance.
/// </summary>
public class FiveManager : MonoBehaviour
{
	public enum VideoStatus
	{
		VIDEO_NONE,
		VIDEO_START,
		VIDEO_ERROR,
		VIDEO_CLOSE,
	}

	private static int m_TestLoaded = 0;

	private VideoStatus m_VideoStatus = VideoStatus.VIDEO_NONE;
	private bool m_Complete = false;

	static FiveManager()
	{
		EngineLoop.AtReset(() => m_TestLoaded = 0);
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// For tests only: one more interstitial is loaded; a show plays it to its end and closes it on the next frame.
	/// </summary>
	public static void TestQueueInterstitial()
	{
		m_TestLoaded++;
	}

	public bool InterstitialLoaded()
	{
		return m_TestLoaded > 0;
	}

	public void InterstitialShow()
	{
		if (m_TestLoaded == 0)
		{
			Debug.Log("FiveManager InterstitialShow: no ad loaded");
			m_VideoStatus = VideoStatus.VIDEO_ERROR;
			return;
		}
		m_TestLoaded--;
		Debug.Log("FiveManager InterstitialShow");
		m_Complete = false;
		m_VideoStatus = VideoStatus.VIDEO_START;
		PluginMessenger.Post(() =>
		{
			m_Complete = true;
			m_VideoStatus = VideoStatus.VIDEO_CLOSE;
		});
	}

	public VideoStatus GetVideoStatus()
	{
		return m_VideoStatus;
	}

	public bool IsComplete()
	{
		return m_Complete;
	}
}
