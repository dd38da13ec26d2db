namespace PVPServer
{
	/// <summary>
	/// Tells the room that a slot has an invite out.
	/// </summary>
	public class SC_FriendInviteNotiAll
	{
		public int m_InviteSlotNum;
	}
}
