namespace PVPServer
{
	/// <summary>
	/// Asks to rejoin a running game after the link was lost.
	/// </summary>
	public class CS_BattleReconnectReq : CS_PVPPacket
	{
		public long m_SeqRoomID;
		public long m_SeqGameID;
	}
}
