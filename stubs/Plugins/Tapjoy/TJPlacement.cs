// Stand-in for a Tapjoy placement: a content request succeeds, with content only where a test's own call gave it; that
// content is a video that ShowContent plays to its end.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TapjoyUnity
{
	/// <summary>
	/// OnRequestSuccess comes on a later frame after RequestContent; OnContentShow and OnContentDismiss come with a video.
	/// </summary>
	public class TJPlacement
	{
		public static event Action<TJPlacement> OnRequestSuccess;
		public static event Action<TJPlacement, string> OnRequestFailure;
		public static event Action<TJPlacement> OnContentReady;
		public static event Action<TJPlacement> OnContentShow;
		public static event Action<TJPlacement> OnContentDismiss;
		public static event Action<TJPlacement, TJActionRequest, string> OnPurchaseRequest;
		public static event Action<TJPlacement, TJActionRequest, string, int> OnRewardRequest;

		private static readonly List<string> m_TestContent = new List<string>();

		private readonly string m_Name;

		static TJPlacement()
		{
			EngineLoop.AtReset(m_TestContent.Clear);
		}

		private TJPlacement(string name)
		{
			m_Name = name;
		}

		/// <summary>
		/// For tests only: the placement of this name has a video, which the next ShowContent plays to its end.
		/// </summary>
		public static void TestQueueContent(string placementName)
		{
			m_TestContent.Add(placementName);
		}

		public static TJPlacement CreatePlacement(string placementName)
		{
			return new TJPlacement(placementName);
		}

		public string GetName()
		{
			return m_Name;
		}

		public void RequestContent()
		{
			Debug.Log("Tapjoy RequestContent " + m_Name);
			PluginMessenger.Post(() =>
			{
				if (OnRequestSuccess != null) OnRequestSuccess(this);
			});
		}

		public bool IsContentAvailable()
		{
			return m_TestContent.Contains(m_Name);
		}

		public bool IsContentReady()
		{
			return m_TestContent.Contains(m_Name);
		}

		public void ShowContent()
		{
			if (!m_TestContent.Remove(m_Name))
			{
				Debug.Log("Tapjoy ShowContent " + m_Name + ": no content");
				return;
			}
			Debug.Log("Tapjoy ShowContent " + m_Name);
			Tapjoy.PlayVideo(() =>
			{
				if (OnContentShow != null) OnContentShow(this);
			}, () =>
			{
				if (OnContentDismiss != null) OnContentDismiss(this);
			});
		}
	}
}
