namespace Shared
{
	/// <summary>
	/// What a user notification announces to the other players.
	/// </summary>
	public enum eNotifyType
	{
		ITEM_GAIN_SHOP = 0,
		ITEM_GAIN_REWARD = 1,
		PVP_WIN = 2,
		PVP_GRADE_UP = 3,
		TOUR_RANK_CHANGE = 4,
		CLOTH_ENCHANT_SUCCESS = 5,
		SKILLUP_SUCCESS = 6,
		GET_LEGEND_CLOTHES = 7,
	}
}
