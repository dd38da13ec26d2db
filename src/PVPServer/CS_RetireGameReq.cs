namespace PVPServer
{
	/// <summary>
	/// Gives up the running game.
	/// </summary>
	public class CS_RetireGameReq : CS_PVPPacket
	{
	}
}
