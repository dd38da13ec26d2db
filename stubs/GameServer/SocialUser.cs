// Plain stand-in for the game's servers: another player of the world, as the friends pages see them, with the Facebook id their account is linked to.
namespace GameServer
{
	public class SocialUser : Shared.FriendInfoAccepted
	{
		public string facebookID = string.Empty;

		/// <summary>What the friends pages send of the player.</summary>
		public Shared.FriendInfoAccepted ToFriendInfo()
		{
			return new Shared.FriendInfoAccepted { nickName = nickName, gameLevel = gameLevel, rankGrade = rankGrade, lastLoginTime = lastLoginTime, profileImgUrl = profileImgUrl };
		}
	}
}
