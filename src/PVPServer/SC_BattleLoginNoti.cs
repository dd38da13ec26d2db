namespace PVPServer
{
	/// <summary>
	/// Tells a logged-in link of a later event, such as a login of the same account elsewhere.
	/// </summary>
	public class SC_BattleLoginNoti
	{
		public ePVPErrorCode m_ErrorCode;
	}
}
