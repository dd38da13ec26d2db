namespace Shared
{
	/// <summary>
	/// A tour's map pattern: how many holes it plays.
	/// </summary>
	public class Global_TourMap_Info
	{
		public int map_pattern;
		public int hole;
	}
}
