// Stand-in for the Google Play Games SDK: the device's Google account signs in, scores are kept per leaderboard, and the achievement and leaderboard screens are recorded as shown (nothing is drawn).
using System;
using System.Collections.Generic;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		static PlayGamesPlatform s_instance;

		/// <summary>The Google account on the device (env GAME_GOOGLE_ACCOUNT, else the local player); none when empty.</summary>
		public static string deviceAccount;

		static PlayGamesPlatform() { Reset(); }

		/// <summary>A fresh launch: nobody signed in, nothing reported, and the device's own Google account.</summary>
		internal static void Reset()
		{
			s_instance = null;
			deviceAccount = Environment.GetEnvironmentVariable("GAME_GOOGLE_ACCOUNT") ?? "local-player";
		}

		public static PlayGamesPlatform Instance { get { return s_instance ?? (s_instance = new PlayGamesPlatform()); } }

		public readonly PlayGamesLocalUser localUser = new PlayGamesLocalUser();

		/// <summary>The best score reported per leaderboard.</summary>
		public readonly Dictionary<string, long> scores = new Dictionary<string, long>();

		/// <summary>The screen last shown: "achievements" or "leaderboards".</summary>
		public string shownUI;

		public void ShowAchievementsUI() { if (localUser.authenticated) shownUI = "achievements"; }
		public void ShowLeaderboardUI() { if (localUser.authenticated) shownUI = "leaderboards"; }

		/// <summary>Reports a score; it fails when nobody is signed in.</summary>
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			bool ok = localUser.authenticated;
			if (ok && (!scores.ContainsKey(board) || scores[board] < score)) scores[board] = score;
			callback(ok);
		}
	}

	public class PlayGamesLocalUser
	{
		public bool authenticated { get; private set; }

		/// <summary>Signs the device's Google account in; it fails when the device has none.</summary>
		public void Authenticate(Action<bool> callback)
		{
			authenticated = !string.IsNullOrEmpty(PlayGamesPlatform.deviceAccount);
			callback(authenticated);
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	/// <summary>Nothing calls it: it is here so that the namespace exists for GPGSIDs' using of it.</summary>
	public class PlayGamesClientConfiguration
	{
	}
}
