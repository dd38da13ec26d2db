namespace PVPServer
{
	/// <summary>
	/// The reply to a room creation.
	/// </summary>
	public class SC_CreateRoomRes
	{
		public ePVPErrorCode m_ErrorCode;
		public long m_SeqRoomID;
	}
}
