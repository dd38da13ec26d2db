// Stand-in for Apple Game Center: authenticates the device's Game Center player, if the device has one (localPlayerID, empty = none).
using System;

public static class GameCenterManager
{
	/// <summary>The Game Center player signed in on this device; empty when there is none.</summary>
	public static string localPlayerID = string.Empty;

	static bool s_authenticated;

	/// <summary>A fresh launch: no Game Center player on the device, nobody authenticated, nothing reported.</summary>
	internal static void Reset()
	{
		localPlayerID = string.Empty;
		s_authenticated = false;
		reportedAchievements.Clear();
	}

	public static bool IsAuthenticated() { return s_authenticated; }

	public static void Authenticate(Action<bool> callback)
	{
		s_authenticated = !string.IsNullOrEmpty(localPlayerID);
		callback(s_authenticated);
	}

	/// <summary>The achievements reported by the signed-in player, with how far each is done (percent).</summary>
	public static System.Collections.Generic.Dictionary<string, double> reportedAchievements = new System.Collections.Generic.Dictionary<string, double>();

	public static void ReportAchievement(string achievementID, double percent)
	{
		if (s_authenticated) reportedAchievements[achievementID] = percent;
	}
}
