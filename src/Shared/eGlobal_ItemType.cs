namespace Shared
{
	/// <summary>
	/// The kinds of item and currency a player owns.
	/// </summary>
	public enum eGlobal_ItemType
	{
		BALL = 0,
		BASE_CLUB,
		CLUB_SKIN,
		CLOTHES,
		PLAY_TOKEN,
		GOLD,
		MAX,
	}
}
