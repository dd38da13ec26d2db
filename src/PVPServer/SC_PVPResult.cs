namespace PVPServer
{
	/// <summary>
	/// The plain reply to a request that has nothing else to tell.
	/// </summary>
	public class SC_PVPResult
	{
		public ePVPErrorCode m_ErrorCode;
	}
}
