// Stand-in for the Google Play Games plug-in: the player never signs in; sign-in and achievement reports answer false
// on a later frame.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		private readonly PlayGamesLocalUser m_LocalUser = new PlayGamesLocalUser();

		/// <summary>
		/// Makes the plug-in the platform that Social hands its calls to.
		/// </summary>
		public static void Activate()
		{
			if (!(Social.Active is PlayGamesPlatform))
			{
				Social.Active = new PlayGamesPlatform();
			}
		}

		public ILocalUser localUser
		{
			get { return m_LocalUser; }
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Debug.Log("PlayGamesPlatform ReportProgress " + achievementID + " " + progress + ": not signed in");
			PluginMessenger.Post(() => callback(false));
		}

		public void ShowAchievementsUI()
		{
			Debug.Log("PlayGamesPlatform ShowAchievementsUI: not signed in");
		}

		public void SignOut()
		{
			Debug.Log("PlayGamesPlatform SignOut");
		}

		private class PlayGamesLocalUser : ILocalUser
		{
			public bool authenticated
			{
				get { return false; }
			}

			public string userName
			{
				get { return string.Empty; }
			}

			public void Authenticate(Action<bool> callback)
			{
				Debug.Log("PlayGamesPlatform Authenticate: sign-in not available");
				PluginMessenger.Post(() => callback(false));
			}
		}
	}
}
