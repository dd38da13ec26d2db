namespace Shared
{
	/// <summary>
	/// The detailed kinds of clubs; MAX stands for "no particular kind".
	/// </summary>
	public enum eClubDetailType
	{
		DRIVER = 0,
		WOOD,
		IRON_LONG,
		IRON_SHORT,
		WEDGE_PITCHING = 4,
		WEDGE_APPROACH,
		WEDGE_SAND,
		WEDGE_LOB,
		PUTT_LONG,
		PUTT_SHORT,
		MAX,
	}
}
