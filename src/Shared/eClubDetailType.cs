namespace Shared
{
	/// <summary>
	/// The clubs of a set, by use; a base club's club_detail_kind_cd.
	/// </summary>
	public enum eClubDetailType
	{
		NONE = 0,
		DRIVER,
		WOOD,
		IRON,
		WEDGE_PITCHING,
		WEDGE_APPROACH,
		WEDGE_SAND,
		WEDGE_LOB,
		PUTT_LONG,
		PUTT_SHORT,
		MAX
	}
}
