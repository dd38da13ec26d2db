namespace Shared
{
	/// <summary>
	/// A friend whose request was accepted, as the server lists it.
	/// </summary>
	public class FriendInfoAccepted
	{
		public string nickName;
		public int gameLevel;
		public int rankGrade;
		public System.DateTime lastLoginTime;
		public string profileImgUrl;
	}
}
