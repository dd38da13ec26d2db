namespace PVPServer
{
	/// <summary>
	/// Opens a friendly room with this player as its master.
	/// </summary>
	public class CS_CreateRoomReq : CS_PVPPacket
	{
	}
}
