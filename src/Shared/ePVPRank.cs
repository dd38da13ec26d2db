namespace Shared
{
	/// <summary>
	/// A PVP grade and level as grade code + level (grade code 10, 20, ... and level 1 to 5); NONE when unknown.
	/// </summary>
	public enum ePVPRank
	{
		NONE = 0,
	}
}
