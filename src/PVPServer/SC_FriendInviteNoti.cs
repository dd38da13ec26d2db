namespace PVPServer
{
	/// <summary>
	/// An invite to a friend: whose room, and the server holding it (empty when it is this one).
	/// </summary>
	public class SC_FriendInviteNoti
	{
		public string m_HostNickname = string.Empty;
		public string m_HostProfileImgUrl = string.Empty;
		public string m_ServerIP = string.Empty;
		public int m_ServerPort;
		public long m_InviteRoomNum;
		public int m_InviteSlotIndex;
	}
}
