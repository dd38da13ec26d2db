using System.Collections.Generic;

/// <summary>
/// The service settings of the game servers: request retries and timeout (seconds), which
/// services are open, error reports, and the player ids let in during maintenance.
/// </summary>
public class ServerInfo
{
	public int packetRetry = 3;
	public int packetTimeOut = 15;
	public bool pvpAvailable = true;
	public bool chatAvailable = true;
	public bool useRecommendChat = true;
	public bool useRecommendPVP = true;
	public bool useClientErrorReport = true;
	public List<string> whitelist = new List<string>();
}
