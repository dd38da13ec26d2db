using System.Collections.Generic;
using System.Linq;

namespace Shared
{
	/// <summary>
	/// The reward for a recommendation, by who recommended (condition, reward item index, quantity).
	/// </summary>
	public class Global_FriendRecommendTable : DataRowTable<Global_FriendRecommendTable, Global_FriendRecommend_Info>
	{
		private static Dictionary<eFriendRecommendCondition, Global_FriendRecommend_Info> m_infoDic = new Dictionary<eFriendRecommendCondition, Global_FriendRecommend_Info>();

		protected override string FileName { get { return "Global_FriendRecommend.txt"; } }

		protected override Global_FriendRecommend_Info ReadRow(string[] split)
		{
			Global_FriendRecommend_Info info = new Global_FriendRecommend_Info();
			// The cast is unchecked. A number outside the enum still loads, but GetInfo for a
			// named condition never returns it.
			info.condition = (eFriendRecommendCondition)int.Parse(split[1]);
			info.reward_index = int.Parse(split[2]);
			info.give_qty = int.Parse(split[3]);
			return info;
		}

		protected override object RowKey(Global_FriendRecommend_Info row) { return row.condition; }

		public override void ApplyTable()
		{
			// ToDictionary throws on a repeated condition, so the file may hold only one row per
			// condition.
			m_infoDic = rows.ToDictionary(info => info.condition);
		}

		public static Global_FriendRecommend_Info GetInfo(eFriendRecommendCondition condition)
		{
			// Stays null when the file has no row for the condition.
			Global_FriendRecommend_Info info = null;
			m_infoDic.TryGetValue(condition, out info);
			return info;
		}
	}
}
