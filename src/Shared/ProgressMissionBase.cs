namespace Shared
{
	/// <summary>
	/// A progress mission as the progress mission table holds it.
	/// </summary>
	public class ProgressMissionBase
	{
		public int seq;
		public string name;
		public string name_detail;
		public int goalCount;
		public string icon_name;
		public int rewardItemIdx;
		public int rewardItemQty;
		public int dispPriority;
		public int mission_group;
		public int mission_type;
		public int step;
		public int need_level;
	}
}
