namespace PVPServer
{
	/// <summary>
	/// Tells the room of its new master.
	/// </summary>
	public class SC_ChangeMasterNotiAll
	{
		public int m_NewMasterSlot;
		public int m_NewMasterUserCode;
	}
}
