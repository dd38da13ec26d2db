namespace PVPServer
{
	/// <summary>
	/// Turns down the invite last received.
	/// </summary>
	public class CS_InviteRejectReq : CS_PVPPacket
	{
	}
}
