namespace PVPServer
{
	/// <summary>
	/// Asks the server to drop this link.
	/// </summary>
	public class CS_DisconnectReq : CS_PVPPacket
	{
	}
}
