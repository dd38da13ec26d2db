namespace PVPServer
{
	/// <summary>
	/// The reply to a start.
	/// </summary>
	public class SC_StartGameRes
	{
		public ePVPErrorCode m_ErrorCode;
	}
}
