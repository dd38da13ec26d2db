namespace PVPServer
{
	/// <summary>
	/// Tells the host how his invite to a slot went: sent, or why not.
	/// </summary>
	public class SC_FriendInviteRes
	{
		public ePVPErrorCode m_ErrorCode;
		public int m_ReqSlotNum;
		public string m_FriendNickname = string.Empty;
	}
}
