// Stand-in for the Lobi REC recording SDK: recording is not supported on this device, unless a test's own call says it
// is; then a capture started and stopped keeps a movie, and a post of it goes through. Nothing is captured for real.
using System;
using System.Reflection;
using UnityEngine;

namespace Kayac.Lobi.SDK
{
	public static class LobiRecBridge
	{
		public enum LiveWipeStatus
		{
			None,
			InCamera,
		}

		private static bool m_TestSupported = false;
		private static bool m_Capturing = false;
		private static bool m_Paused = false;
		private static bool m_HasMovie = false;
		private static string m_PostViewObject;
		private static string m_PostViewMethod;

		static LobiRecBridge()
		{
			EngineLoop.AtReset(() =>
			{
				m_TestSupported = false;
				m_Capturing = false;
				m_Paused = false;
				m_HasMovie = false;
			});
		}

		/// <summary>
		/// For tests only: this device supports recording.
		/// </summary>
		public static void TestSupportRecording()
		{
			m_TestSupported = true;
		}

		public static bool IsSupported()
		{
			return m_TestSupported;
		}

		public static bool IsCapturing()
		{
			return m_Capturing && !m_Paused;
		}

		public static bool HasMovie()
		{
			return m_HasMovie;
		}

		/// <summary>
		/// The post view, once closed, tells this method of the named object what the player did there.
		/// </summary>
		public static void RegisterDismissingPostVideoViewNotification(string gameObjectName, string methodName)
		{
			m_PostViewObject = gameObjectName;
			m_PostViewMethod = methodName;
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

		/// <summary>
		/// A new capture drops the movie of the last one.
		/// </summary>
		public static void StartCapturing()
		{
			if (!m_TestSupported)
			{
				return;
			}
			Debug.Log("LobiRecBridge StartCapturing");
			m_Capturing = true;
			m_Paused = false;
			m_HasMovie = false;
		}

		/// <summary>
		/// What was captured becomes the movie.
		/// </summary>
		public static void StopCapturing()
		{
			if (!m_Capturing)
			{
				return;
			}
			Debug.Log("LobiRecBridge StopCapturing");
			m_Capturing = false;
			m_Paused = false;
			m_HasMovie = true;
		}

		public static void PauseCapturing()
		{
			m_Paused = m_Capturing;
		}

		public static void ResumeCapturing()
		{
			m_Paused = false;
		}

		public static void PresentLobiPlay(string userExid, string category, bool letsplay, string metaJson)
		{
			Debug.Log("LobiRecBridge PresentLobiPlay " + category + " " + metaJson);
		}

		/// <summary>
		/// The movie is posted; the post view closes on a later frame and says the post was made and shared nowhere else.
		/// </summary>
		public static void PresentLobiPost(string title, string postDescription, long postScore, string postCategory, string metaJson)
		{
			if (!m_HasMovie)
			{
				Debug.Log("LobiRecBridge PresentLobiPost: no movie");
				return;
			}
			Debug.Log("LobiRecBridge PresentLobiPost " + title + " " + postScore + " " + postCategory + " " + metaJson);
			string message = "{\"try_post\":\"1\",\"facebook_share\":\"0\",\"twitter_share\":\"0\",\"youtube_share\":\"0\"}";
			PluginMessenger.Post(() => Notify(m_PostViewObject, m_PostViewMethod, message));
		}

		/// <summary>
		/// Calls the method of that name, with the message, on the scripts of the object of that name.
		/// </summary>
		private static void Notify(string gameObjectName, string methodName, string message)
		{
			GameObject go = GameObject.Find(gameObjectName);
			if (go == null)
			{
				return;
			}
			foreach (MonoBehaviour behaviour in go.GetComponentsInChildren<MonoBehaviour>())
			{
				MethodInfo method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
				                                                  null, new Type[] { typeof(string) }, null);
				if (behaviour.gameObject == go && method != null)
				{
					method.Invoke(behaviour, new object[] { message });
				}
			}
		}
	}
}
