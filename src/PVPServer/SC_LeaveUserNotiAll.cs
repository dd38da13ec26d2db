namespace PVPServer
{
	/// <summary>
	/// Tells the room of a player who left.
	/// </summary>
	public class SC_LeaveUserNotiAll
	{
		public int m_UserCode;
		public int m_SlotNum;
	}
}
