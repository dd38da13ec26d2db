namespace PVPServer
{
	/// <summary>
	/// Tells the room, the kicked player too, of a kick.
	/// </summary>
	public class SC_KickUserNotiAll
	{
		public int m_SlotNum;
	}
}
