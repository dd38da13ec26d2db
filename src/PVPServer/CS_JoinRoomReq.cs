namespace PVPServer
{
	/// <summary>
	/// Joins a room at the slot an invite named.
	/// </summary>
	public class CS_JoinRoomReq : CS_PVPPacket
	{
		public long m_SeqRoomID;
		public int m_SlotNum;
	}
}
