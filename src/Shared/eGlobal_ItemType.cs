namespace Shared
{
	/// <summary>
	/// Kinds of item; an item's kind is its item_type_cd in Global_Item.txt.
	/// </summary>
	public enum eGlobal_ItemType
	{
		GOLD = 0,
		CASH,
		PLAY_TOKEN,
		BUFF,
		ENCHANT_STONE,
		CLOTHE_PACK,
		CLOTHES,
		CLOTHES_DRAW,
		CLUB_MATERIAL_DRAW,
		RANDOM_BOX,
		BEAUTY,
		BALL,
		CLUB_BAG,
		BASE_CLUB,
		CLUB_SKIN,
		MAX
	}
}
