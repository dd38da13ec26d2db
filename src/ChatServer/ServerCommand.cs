namespace ChatServer
{
	/// <summary>
	/// Chat packet sub-ids as the lobby's handlers name them.
	/// </summary>
	public enum ServerCommand
	{
		RES_BROAD_USER_NOTIFY = ChatPacket.SUB.SC_UserNotifyBroadCast,
	}
}
