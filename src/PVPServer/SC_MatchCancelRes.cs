namespace PVPServer
{
	/// <summary>
	/// The reply to a match cancel.
	/// </summary>
	public class SC_MatchCancelRes
	{
		public ePVPErrorCode m_ErrorCode;
	}
}
