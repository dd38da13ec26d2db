namespace PVPServer
{
	/// <summary>
	/// The reply to a match entrance.
	/// </summary>
	public class SC_MatchEntranceRes
	{
		public ePVPErrorCode m_ErrorCode;
	}
}
