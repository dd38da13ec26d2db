namespace PVPServer
{
	/// <summary>
	/// The reply to a join.
	/// </summary>
	public class SC_JoinRoomRes
	{
		public ePVPErrorCode m_ErrorCode;
	}
}
