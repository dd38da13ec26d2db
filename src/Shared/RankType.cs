namespace Shared
{
	/// <summary>
	/// The ranking lists: everyone, the player's country, game friends and Facebook friends.
	/// </summary>
	public enum RankType
	{
		TOTAL = 0,
		LOCAL,
		FRIEND,
		FACEBOOK,
	}
}
