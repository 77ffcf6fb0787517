// Stand-in for the Tapjoy SDK: it connects by itself (it pays nothing and signs nobody in) and has no offer; a video
// plays only where a test's own call gave its placement content. User data, events and purchases are logged.
using System;
using UnityEngine;

namespace TapjoyUnity
{
	/// <summary>
	/// A listener of OnConnectSuccess hears it on a later frame; the view and video events come only with a video.
	/// </summary>
	public static class Tapjoy
	{
		/// <summary>
		/// The view type handed to the view events; the scripts only log it.
		/// </summary>
		private const int VideoView = 0;

		public static event Action OnConnectSuccess
		{
			add { PluginMessenger.Post(value); }
			remove { }
		}
		public static event Action OnConnectFailure;
		public static event Action OnOffersResponse;
		public static event Action<string> OnOffersResponseFailure;
		public static event Action<int> OnViewWillOpen;
		public static event Action<int> OnViewDidOpen;
		public static event Action<int> OnViewWillClose;
		public static event Action<int> OnViewDidClose;
		public static event Action OnVideoStart;
		public static event Action<string> OnVideoError;
		public static event Action OnVideoComplete;

		/// <summary>
		/// A video played to its end: the view opens and the video starts on the next frame (shown between), it ends
		/// and the view closes on the frame after (dismissed last).
		/// </summary>
		internal static void PlayVideo(Action shown, Action dismissed)
		{
			PluginMessenger.Post(() =>
			{
				if (OnViewWillOpen != null) OnViewWillOpen(VideoView);
				if (OnViewDidOpen != null) OnViewDidOpen(VideoView);
				shown();
				if (OnVideoStart != null) OnVideoStart();
				PluginMessenger.Post(() =>
				{
					if (OnVideoComplete != null) OnVideoComplete();
					if (OnViewWillClose != null) OnViewWillClose(VideoView);
					if (OnViewDidClose != null) OnViewDidClose(VideoView);
					dismissed();
				});
			});
		}

		public static void SetUserID(string userId)
		{
			Debug.Log("Tapjoy SetUserID " + userId);
		}

		public static void SetUserLevel(int userLevel)
		{
			Debug.Log("Tapjoy SetUserLevel " + userLevel);
		}

		public static void SetUserFriendCount(int friendCount)
		{
			Debug.Log("Tapjoy SetUserFriendCount " + friendCount);
		}

		public static void SetUserCohortVariable(int variableIndex, string value)
		{
			Debug.Log("Tapjoy SetUserCohortVariable " + variableIndex + " " + value);
		}

		public static void TrackEvent(string name, long value)
		{
			Debug.Log("Tapjoy TrackEvent " + name + " " + value);
		}

		public static void TrackEvent(string category, string name, long value)
		{
			Debug.Log("Tapjoy TrackEvent " + category + " " + name + " " + value);
		}

		public static void TrackEvent(string category, string name, string parameter1, string parameter2, long value)
		{
			Debug.Log("Tapjoy TrackEvent " + category + " " + name + " " + parameter1 + " " + parameter2 + " " + value);
		}

		public static void TrackEvent(string category, string name, string parameter1, string parameter2,
		                              string value1Name, long value1, string value2Name, long value2, string value3Name, long value3)
		{
			Debug.Log("Tapjoy TrackEvent " + category + " " + name + " " + parameter1 + " " + parameter2
			          + " " + value1Name + "=" + value1 + " " + value2Name + "=" + value2 + " " + value3Name + "=" + value3);
		}

		public static void TrackPurchase(string productId, string currencyCode, double productPrice, string campaignId)
		{
			Debug.Log("Tapjoy TrackPurchase " + productId + " " + currencyCode + " " + productPrice + " " + campaignId);
		}
	}
}
