// Stand-in for the Facebook SDK: nobody is logged in unless a test's own call (TestLogIn) signed a user in. Init
// finishes; without that user a login is cancelled and the Graph API and the feed dialog answer with an error, with
// it they answer for that user; each answer comes on a later frame.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Facebook
{
	public static class FB
	{
		private static string m_UserId;
		private static string m_UserName;
		private static Dictionary<string, string> m_Friends;
		private static bool m_LoggedIn;

		public static bool IsLoggedIn
		{
			get { return m_LoggedIn; }
		}

		public static string UserId
		{
			get { return m_LoggedIn ? m_UserId : string.Empty; }
		}

		/// <summary>
		/// The ids of the user's friends joined by commas: the game server stand-in, which reaches no social
		/// network, reads the friends from it.
		/// </summary>
		public static string AccessToken
		{
			get { return m_LoggedIn ? string.Join(",", m_Friends.Keys) : string.Empty; }
		}

		/// <summary>
		/// Calls back as done; the game is never hidden, so onHideUnity is not called.
		/// </summary>
		public static void Init(Action onInitComplete, Action<bool> onHideUnity)
		{
			Debug.Log("FB.Init");
			PluginMessenger.Post(onInitComplete);
		}

		/// <summary>
		/// Logs the user of TestLogIn in again; without one the login is cancelled.
		/// </summary>
		public static void Login(string scope, Action<FBResult> callback)
		{
			Debug.Log("FB.Login " + scope);
			m_LoggedIn = m_UserId != null;
			Answer(callback, new FBResult(Text(new Dictionary<string, object> {
				{ "is_logged_in", m_LoggedIn }, { "user_id", UserId }, { "access_token", AccessToken } }), null));
		}

		public static void Logout()
		{
			Debug.Log("FB.Logout");
			m_LoggedIn = false;
		}

		/// <summary>
		/// Answers the user's profile ("me?fields=id,name") and friends ("/me/friends"); anything else, or nobody
		/// logged in, answers an error.
		/// </summary>
		public static void API(string query, HttpMethod method, Action<FBResult> callback, Dictionary<string, string> formData)
		{
			Debug.Log("FB.API " + method + " " + query);
			if (!m_LoggedIn)
			{
				Answer(callback, new FBResult(string.Empty, "not logged in"));
			}
			else if (query == "me?fields=id,name")
			{
				Answer(callback, new FBResult(Text(Person(m_UserId, m_UserName)), null));
			}
			else if (query == "/me/friends")
			{
				List<object> data = new List<object>();
				foreach (KeyValuePair<string, string> friend in m_Friends)
				{
					data.Add(Person(friend.Key, friend.Value));
				}
				Answer(callback, new FBResult(Text(new Dictionary<string, object> { { "data", data } }), null));
			}
			else
			{
				Answer(callback, new FBResult(string.Empty, "unknown request"));
			}
		}

		public static void Feed(
			string toId,
			string link,
			string linkName,
			string caption,
			string description,
			string picture,
			string mediaSource,
			string actionName,
			string actionLink,
			string reference,
			Dictionary<string, string[]> properties,
			Action<FBResult> callback)
		{
			Debug.Log("FB.Feed " + link);
			if (!m_LoggedIn)
			{
				Answer(callback, new FBResult(string.Empty, "not logged in"));
				return;
			}
			Answer(callback, new FBResult(Text(new Dictionary<string, object> { { "cancelled", false } }), null));
		}

		/// <summary>
		/// For tests only: the user with this id and name, whose friends are the given ids and names, is logged in
		/// until FB.Logout (and FB.Login logs them in again) or EngineLoop.Reset.
		/// </summary>
		public static void TestLogIn(string userId, string userName, Dictionary<string, string> friends)
		{
			EngineLoop.AtReset(TestClear);
			m_UserId = userId;
			m_UserName = userName;
			m_Friends = new Dictionary<string, string>(friends);
			m_LoggedIn = true;
		}

		private static void TestClear()
		{
			m_UserId = null;
			m_UserName = null;
			m_Friends = null;
			m_LoggedIn = false;
		}

		private static Dictionary<string, object> Person(string id, string name)
		{
			return new Dictionary<string, object> { { "id", id }, { "name", name } };
		}

		private static string Text(Dictionary<string, object> body)
		{
			return JsonSerializer.Serialize(body);
		}

		private static void Answer(Action<FBResult> callback, FBResult result)
		{
			if (callback != null)
			{
				PluginMessenger.Post(() => callback(result));
			}
		}
	}
}
