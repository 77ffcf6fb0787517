// Stand-in for the wrapper of the Five video ad SDK: no interstitial is ever loaded, so a show ends at once in error.
using UnityEngine;

/// <summary>
/// The scene places it; the scripts reach it as SingletonMonoBehaviour&lt;FiveManager&gt;.Instance.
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

	private VideoStatus m_VideoStatus = VideoStatus.VIDEO_NONE;

	public bool InterstitialLoaded()
	{
		return false;
	}

	public void InterstitialShow()
	{
		Debug.Log("FiveManager InterstitialShow: no ad loaded");
		m_VideoStatus = VideoStatus.VIDEO_ERROR;
	}

	public VideoStatus GetVideoStatus()
	{
		return m_VideoStatus;
	}

	public bool IsComplete()
	{
		return false;
	}
}
