namespace Shared
{
	/// <summary>
	/// DAILY is 0, so an unset type reads as DAILY.
	/// </summary>
	public enum eMissionType
	{
		DAILY = 0,
		WEEKLY,
		PROGRESS,
	}
}
