namespace PVPServer
{
	/// <summary>
	/// A chat line to the room.
	/// </summary>
	public class CS_RoomChatReq : CS_PVPPacket
	{
		public string m_Message = string.Empty;
	}
}
