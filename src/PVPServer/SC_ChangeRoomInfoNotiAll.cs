namespace PVPServer
{
	/// <summary>
	/// Tells the room of its new theme and hole count.
	/// </summary>
	public class SC_ChangeRoomInfoNotiAll
	{
		public int m_Theme;
		public int m_HoleCount;
	}
}
