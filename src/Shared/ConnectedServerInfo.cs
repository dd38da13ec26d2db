namespace Shared
{
	/// <summary>
	/// One running socket server, as a keep-alive reply lists it.
	/// </summary>
	public class ConnectedServerInfo
	{
		public string ip;
		public int port;
	}
}
