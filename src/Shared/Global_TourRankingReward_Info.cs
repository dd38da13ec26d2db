namespace Shared
{
	/// <summary>
	/// The reward of a rank range in a tour's reward group.
	/// </summary>
	public class Global_TourRankingReward_Info
	{
		public int reward_index;
		public int rank_min;
		public int rank_max;
		public int item_index;
		public int item_qty;
	}
}
