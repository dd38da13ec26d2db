namespace PVPServer
{
	/// <summary>
	/// Enters the ranked match queue.
	/// </summary>
	public class CS_MatchEntranceReq : CS_PVPPacket
	{
		public byte m_HoleCount;
		public short m_GroupID;
		public int m_WinCount;
	}
}
