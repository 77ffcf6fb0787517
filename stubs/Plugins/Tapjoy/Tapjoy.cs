// Stand-in for the Tapjoy SDK: it never connects and never has an offer or a video; user data, events and purchases
// are logged.
using System;
using UnityEngine;

namespace TapjoyUnity
{
	/// <summary>
	/// None of the events is ever raised.
	/// </summary>
	public static class Tapjoy
	{
		public static event Action OnConnectSuccess;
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
