namespace PVPServer
{
	/// <summary>
	/// Invites a friend by nickname into a slot of the room.
	/// </summary>
	public class CS_FriendInviteReq : CS_PVPPacket
	{
		public string m_FriendNickname = string.Empty;
		public int m_SlotNum;
	}
}
