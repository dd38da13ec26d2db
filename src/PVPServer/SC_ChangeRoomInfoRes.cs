namespace PVPServer
{
	/// <summary>
	/// The reply to a room change.
	/// </summary>
	public class SC_ChangeRoomInfoRes
	{
		public ePVPErrorCode m_ErrorCode;
	}
}
