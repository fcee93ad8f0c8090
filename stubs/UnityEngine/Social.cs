// Stand-in for Unity's Social API (Game Center / Google Play sign-in and leaderboards): sign-in succeeds, reported
// scores are kept per board and ShowLeaderboardUI prints them as "[Leaderboard] board: 1,234".
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine
{
	public static class Social
	{
		class LocalUser : SocialPlatforms.ILocalUser
		{
			public void Authenticate(Action<bool> callback)
			{
				Engine.Call(() => callback(true));
			}
		}

		static LocalUser user = new LocalUser();
		static Dictionary<string, long> scores = new Dictionary<string, long>();

		static Social()
		{
			Engine.OnReset += () => { user = new LocalUser(); scores.Clear(); };
		}

		public static SocialPlatforms.ILocalUser localUser
		{
			get { return user; }
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			scores[board] = score;
			if (callback != null) {
				Engine.Call(() => callback(true));
			}
		}

		public static void ShowLeaderboardUI()
		{
			if (scores.Count == 0) {
				Engine.Print("[Leaderboard] no scores");
			}
			foreach (KeyValuePair<string, long> kvp in scores) {
				Engine.Print("[Leaderboard] " + (kvp.Key == string.Empty ? "leaderboard" : kvp.Key) + ": " + kvp.Value.ToString("#,0", CultureInfo.InvariantCulture));
			}
		}
	}
}
