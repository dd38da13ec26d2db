using System.Collections.Generic;

namespace Shared
{
	/// <summary>
	/// The tours' ranking rewards by reward group.
	/// </summary>
	public class Global_TourRankingRewardTable : DataRowTable<Global_TourRankingRewardTable, Global_TourRankingReward_Info>
	{
		protected override string FileName { get { return "Global_TourRankingReward.txt"; } }

		protected override Global_TourRankingReward_Info ReadRow(string[] split)
		{
			Global_TourRankingReward_Info info = new Global_TourRankingReward_Info();
			info.reward_index = int.Parse(split[1]);
			info.rank_min = int.Parse(split[2]);
			info.rank_max = int.Parse(split[3]);
			info.item_index = int.Parse(split[4]);
			info.item_qty = int.Parse(split[5]);
			return info;
		}

		public static List<Global_TourRankingReward_Info> GetInfosFromRewardIndex(int rewardIndex)
		{
			// Returns a new list in file order, holding every rank band of the group. The list is
			// empty, not null, for an unknown group.
			return Instance.rows.FindAll(info => info.reward_index == rewardIndex);
		}
	}
}
