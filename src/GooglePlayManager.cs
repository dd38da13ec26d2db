using System;
using GooglePlayGames;

/// <summary>
/// The game's Google Play Games services: sign-in, the leaderboards and the achievements.
/// </summary>
public class GooglePlayManager : Singleton<GooglePlayManager>
{
	public bool IsSigned
	{
		get { return PlayGamesPlatform.Instance.localUser.authenticated; }
	}

	public void Authenticate(Action<bool> onFinished)
	{
		PlayGamesPlatform.Instance.localUser.Authenticate(onFinished);
	}

	public void ReportScore(long score, string leaderboardID, Action<bool> onFinished)
	{
		PlayGamesPlatform.Instance.ReportScore(score, leaderboardID, onFinished);
	}

	public void ShowAchievementAll()
	{
		PlayGamesPlatform.Instance.ShowAchievementsUI();
	}

	public void ShowLeaderboardAll()
	{
		PlayGamesPlatform.Instance.ShowLeaderboardUI();
	}
}
