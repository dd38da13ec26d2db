// Stand-in for the platform SDK's NMSession: the signed-in player's session on this device.
public class NMSession
{
	static NMSession s_instance;

	/// <summary>The player id of the session; empty until someone signs in.</summary>
	public string playerID = string.Empty;

	public static NMSession GetInstance()
	{
		if (s_instance == null) s_instance = new NMSession();
		return s_instance;
	}

	public string GetPlayerID() { return playerID; }
}
