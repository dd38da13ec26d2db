namespace Shared
{
	/// <summary>
	/// A mission of a stage step: its text key and the number of stars (level) it is worth.
	/// </summary>
	public class StageMissionInfo
	{
		public int index;
		public int level;
		public string desc;
		public int itemIndex;
		public int itemQty;
		public bool is_Essential;
		public StageMission mission = new StageMission();
	}
}
