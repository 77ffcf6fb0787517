// Stand-in for the Facebook SDK: nobody is logged in. Init finishes, a login is cancelled, and the Graph API and the
// feed dialog answer with an error, each on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook
{
	public static class FB
	{
		public static bool IsLoggedIn
		{
			get { return false; }
		}

		public static string UserId
		{
			get { return string.Empty; }
		}

		public static string AccessToken
		{
			get { return string.Empty; }
		}

		/// <summary>
		/// Calls back as done; the game is never hidden, so onHideUnity is not called.
		/// </summary>
		public static void Init(Action onInitComplete, Action<bool> onHideUnity)
		{
			Debug.Log("FB.Init");
			PluginMessenger.Post(onInitComplete);
		}

		public static void Login(string scope, Action<FBResult> callback)
		{
			Debug.Log("FB.Login " + scope);
			Answer(callback, new FBResult("{\"is_logged_in\":false,\"user_id\":\"\",\"access_token\":\"\"}", null));
		}

		public static void Logout()
		{
			Debug.Log("FB.Logout");
		}

		public static void API(string query, HttpMethod method, Action<FBResult> callback, Dictionary<string, string> formData)
		{
			Debug.Log("FB.API " + method + " " + query);
			Answer(callback, new FBResult(string.Empty, "not logged in"));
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
			Answer(callback, new FBResult(string.Empty, "not logged in"));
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
