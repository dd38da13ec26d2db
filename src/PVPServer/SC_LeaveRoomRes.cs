namespace PVPServer
{
	/// <summary>
	/// The reply to a leave, with why the room was left.
	/// </summary>
	public class SC_LeaveRoomRes
	{
		public ePVPErrorCode m_ErrorCode;
		public PVPLeaveRoomType m_LeaveType;
	}
}
