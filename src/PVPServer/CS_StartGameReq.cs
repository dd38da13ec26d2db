namespace PVPServer
{
	/// <summary>
	/// The master starts the room's game.
	/// </summary>
	public class CS_StartGameReq : CS_PVPPacket
	{
	}
}
