namespace PVPServer
{
	/// <summary>
	/// The master changes the room's theme and hole count.
	/// </summary>
	public class CS_ChangeRoomInfoReq : CS_PVPPacket
	{
		public int m_Theme;
		public int m_HoleCount;
	}
}
