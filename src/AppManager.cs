/// <summary>
/// The game's login driver.
/// </summary>
public class AppManager : Singleton<AppManager>
{
	/// <summary>Drops the login session, so the next login starts over.</summary>
	public void Reset()
	{
		PacketManager packetManager = PacketManager.Instance;
		packetManager.accessToken = 0;
		packetManager.sharedNode = 0;
		packetManager.asy = string.Empty;
		packetManager.compressCD = false;
		packetManager.isGuest = false;
		packetManager.userCode.Set(0);
	}
}
