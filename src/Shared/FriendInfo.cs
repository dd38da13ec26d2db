namespace Shared
{
	/// <summary>
	/// A friend of the player as the friendly room's invite rows show him: nickname, PVP grade and where he is.
	/// </summary>
	public class FriendInfo
	{
		public string nickName;
		public ePVPRank pvpRank;
		public USER_STATUS userStatus;
	}
}
