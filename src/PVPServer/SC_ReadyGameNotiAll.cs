namespace PVPServer
{
	/// <summary>
	/// Tells the room of a player's ready state.
	/// </summary>
	public class SC_ReadyGameNotiAll
	{
		public bool m_IsReady;
		public int m_SlotNum;
	}
}
