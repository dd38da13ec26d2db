namespace PVPServer
{
	/// <summary>
	/// Keep-alive; the reply lists the running PVP servers.
	/// </summary>
	public class CS_KeepAliveReq : CS_PVPPacket
	{
	}
}
