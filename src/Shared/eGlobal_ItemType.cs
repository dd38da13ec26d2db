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
		CASH,
		BUFF,
		ENCHANT_STONE,
		CLOTHE_PACK,
		CLOTHES_DRAW,
		CLUB_MATERIAL_DRAW,
		RANDOM_BOX,
		BEAUTY,
		CLUB_BAG,
		MAX,
	}
}
