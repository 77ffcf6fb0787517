// Stand-in for the engine's social API: it hands each call to the active platform. Until a plug-in makes itself the
// active platform, nobody is signed in and every request answers false.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		private static ISocialPlatform m_Active;

		public static ISocialPlatform Active
		{
			get
			{
				if (m_Active == null)
				{
					m_Active = new LocalPlatform();
				}
				return m_Active;
			}
			set { m_Active = value; }
		}

		public static ILocalUser localUser
		{
			get { return Active.localUser; }
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Active.ReportProgress(achievementID, progress, callback);
		}

		public static void ShowAchievementsUI()
		{
			Active.ShowAchievementsUI();
		}

		/// <summary>
		/// The engine's own platform: there is no account to sign in to.
		/// </summary>
		private class LocalPlatform : ISocialPlatform, ILocalUser
		{
			public ILocalUser localUser
			{
				get { return this; }
			}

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
				callback(false);
			}

			public void ReportProgress(string achievementID, double progress, Action<bool> callback)
			{
				callback(false);
			}

			public void ShowAchievementsUI()
			{
				Debug.Log("Social.ShowAchievementsUI: not signed in");
			}
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowAchievementsUI();
	}

	public interface ILocalUser
	{
		bool authenticated { get; }
		string userName { get; }
		void Authenticate(Action<bool> callback);
	}
}
