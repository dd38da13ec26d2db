// Stand-in for Apple Game Center: authenticates the device's Game Center player, if the device has one (localPlayerID, empty = none).
using System;

public static class GameCenterManager
{
	/// <summary>The Game Center player signed in on this device; empty when there is none.</summary>
	public static string localPlayerID = string.Empty;

	static bool s_authenticated;

	public static bool IsAuthenticated() { return s_authenticated; }

	public static void Authenticate(Action<bool> callback)
	{
		s_authenticated = !string.IsNullOrEmpty(localPlayerID);
		callback(s_authenticated);
	}
}
