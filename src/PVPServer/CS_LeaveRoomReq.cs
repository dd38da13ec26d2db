namespace PVPServer
{
	/// <summary>
	/// Leaves the room.
	/// </summary>
	public class CS_LeaveRoomReq : CS_PVPPacket
	{
	}
}
