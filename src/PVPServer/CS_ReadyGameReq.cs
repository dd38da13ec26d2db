namespace PVPServer
{
	/// <summary>
	/// Turns this player's ready state over.
	/// </summary>
	public class CS_ReadyGameReq : CS_PVPPacket
	{
	}
}
