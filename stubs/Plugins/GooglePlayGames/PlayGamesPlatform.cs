// Stand-in for the Google Play Games plug-in: the player never signs in, unless a test's own call (TestSignIn) made an
// account ready; sign-in and achievement reports answer on a later frame, false without that account, and with it
// the sign-in succeeds and each achievement reported is done.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		private static string m_TestUserName;
		private static bool m_SignedIn;
		private static readonly List<string> m_Done = new List<string>();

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

		/// <summary>
		/// Progress of 100 or more marks the achievement done.
		/// </summary>
		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Debug.Log("PlayGamesPlatform ReportProgress " + achievementID + " " + progress + (m_SignedIn ? "" : ": not signed in"));
			if (m_SignedIn && progress >= 100 && !m_Done.Contains(achievementID))
			{
				m_Done.Add(achievementID);
			}
			bool signedIn = m_SignedIn;
			PluginMessenger.Post(() => callback(signedIn));
		}

		public void ShowAchievementsUI()
		{
			Debug.Log("PlayGamesPlatform ShowAchievementsUI" + (m_SignedIn ? "" : ": not signed in"));
		}

		public void SignOut()
		{
			Debug.Log("PlayGamesPlatform SignOut");
			m_SignedIn = false;
		}

		/// <summary>
		/// For tests only: the next Authenticate signs in as a player of this name, until SignOut or
		/// EngineLoop.Reset.
		/// </summary>
		public static void TestSignIn(string userName)
		{
			EngineLoop.AtReset(TestClear);
			m_TestUserName = userName;
		}

		/// <summary>
		/// For tests only: the ids of the achievements reported done, in order.
		/// </summary>
		public static List<string> TestDoneAchievements()
		{
			return new List<string>(m_Done);
		}

		private static void TestClear()
		{
			m_TestUserName = null;
			m_SignedIn = false;
			m_Done.Clear();
		}

		private class PlayGamesLocalUser : ILocalUser
		{
			public bool authenticated
			{
				get { return m_SignedIn; }
			}

			public string userName
			{
				get { return m_SignedIn ? m_TestUserName : string.Empty; }
			}

			public void Authenticate(Action<bool> callback)
			{
				Debug.Log("PlayGamesPlatform Authenticate" + (m_TestUserName != null ? "" : ": sign-in not available"));
				bool signedIn = m_TestUserName != null;
				PluginMessenger.Post(() =>
				{
					m_SignedIn = signedIn;
					callback(signedIn);
				});
			}
		}
	}
}
