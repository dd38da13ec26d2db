namespace Shared
{
	/// <summary>
	/// Starts at 1, so a default (0) value names neither condition.
	/// </summary>
	public enum eFriendRecommendCondition
	{
		I_RECOMMEND = 1,
		FRIEND_RECOMMEND = 2,
	}
}
