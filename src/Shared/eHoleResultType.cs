namespace Shared
{
	/// <summary>
	/// Result of a hole, worst first; eagle is the best result a PVP mission compares.
	/// </summary>
	public enum eHoleResultType
	{
		FAIL = 0,
		bogey,
		par,
		birdie,
		eagle,
	}
}
