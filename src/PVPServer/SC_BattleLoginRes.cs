namespace PVPServer
{
	/// <summary>
	/// The reply to the battle login.
	/// </summary>
	public class SC_BattleLoginRes
	{
		public ePVPErrorCode m_ErrorCode;
	}
}
