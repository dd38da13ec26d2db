namespace PVPServer
{
	/// <summary>
	/// The master sends the player of a slot out of the room.
	/// </summary>
	public class CS_KickUserReq : CS_PVPPacket
	{
		public int m_SlotNum;
	}
}
