// Stand-in for the Lobi REC recording SDK: recording is not supported on this device, so nothing is captured,
// there is never a movie, and the calls do nothing.
using UnityEngine;

namespace Kayac.Lobi.SDK
{
	public static class LobiRecBridge
	{
		public enum LiveWipeStatus
		{
			InCamera,
		}

		public static bool IsSupported()
		{
			return false;
		}

		public static bool IsCapturing()
		{
			return false;
		}

		public static bool HasMovie()
		{
			return false;
		}

		public static void RegisterDismissingPostVideoViewNotification(string gameObjectName, string methodName)
		{
		}

		public static void RegisterMovieCreatedNotification(string gameObjectName, string methodName)
		{
		}

		public static void RegisterMovieCreatedErrorNotification(string gameObjectName, string methodName)
		{
		}

		public static void SetMicEnable(bool enabled)
		{
		}

		public static void SetMicVolume(float volume)
		{
		}

		public static void SetGameSoundVolume(float volume)
		{
		}

		public static void SetCapturePerFrame(int frames)
		{
		}

		public static void SetStickyRecording(bool sticky)
		{
		}

		public static void SetHideFaceOnPreview(bool hide)
		{
		}

		public static void SetLiveWipeStatus(LiveWipeStatus status)
		{
		}

		public static void SetWipePositionX(float x)
		{
		}

		public static void SetWipePositionY(float y)
		{
		}

		public static void SetWipeSquareSize(float size)
		{
		}

		public static void SetPreventSpoiler(bool prevent)
		{
		}

		public static void StartCapturing()
		{
		}

		public static void StopCapturing()
		{
		}

		public static void PauseCapturing()
		{
		}

		public static void ResumeCapturing()
		{
		}

		public static void PresentLobiPlay(string userExid, string category, bool letsplay, string metaJson)
		{
			Debug.Log("LobiRecBridge PresentLobiPlay: not supported");
		}

		public static void PresentLobiPost(string title, string postDescription, long postScore, string postCategory, string metaJson)
		{
			Debug.Log("LobiRecBridge PresentLobiPost: not supported");
		}
	}
}
