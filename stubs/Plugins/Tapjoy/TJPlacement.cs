// Stand-in for a Tapjoy placement: a content request succeeds with no content, so nothing is ever ready to show.
using System;
using UnityEngine;

namespace TapjoyUnity
{
	/// <summary>
	/// Only OnRequestSuccess is raised, on a later frame, after RequestContent.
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

		private readonly string m_Name;

		private TJPlacement(string name)
		{
			m_Name = name;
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
			return false;
		}

		public bool IsContentReady()
		{
			return false;
		}

		public void ShowContent()
		{
			Debug.Log("Tapjoy ShowContent " + m_Name + ": no content");
		}
	}
}
