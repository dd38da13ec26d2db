/// <summary>
/// A socket server's endpoint; the default value is the empty one.
/// </summary>
public struct ServerConnectInfo
{
	public static readonly ServerConnectInfo nullObject = new ServerConnectInfo();

	public string IP;
	public int PORT;

	/// <summary>Takes "ip:port".</summary>
	public ServerConnectInfo(string ipPort)
	{
		int colon = ipPort.LastIndexOf(':');
		IP = ipPort.Substring(0, colon);
		PORT = int.Parse(ipPort.Substring(colon + 1));
	}

	public bool IsValid
	{
		get { return !string.IsNullOrEmpty(IP) && PORT > 0; }
	}

	public void Reset()
	{
		IP = null;
		PORT = 0;
	}
}
