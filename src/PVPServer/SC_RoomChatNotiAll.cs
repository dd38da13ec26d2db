namespace PVPServer
{
	/// <summary>
	/// A chat line to the room and who wrote it.
	/// </summary>
	public class SC_RoomChatNotiAll
	{
		public ePVPErrorCode m_ErrorCode;
		public string m_Message = string.Empty;
		public int m_ChatUserCode;
	}
}
