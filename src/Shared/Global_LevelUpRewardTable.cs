using System.Collections.Generic;

namespace Shared
{
	/// <summary>
	/// The rewards of reaching a level: the levels that give one, with the item and count.
	/// </summary>
	public static class Global_LevelUpRewardTable
	{
		static readonly Dictionary<int, GenericItemInfo> s_rewards = new Dictionary<int, GenericItemInfo>
		{
			{ 2, new GenericItemInfo { index = 1, count = 500 } },
			{ 5, new GenericItemInfo { index = 1, count = 2000 } },
			{ 10, new GenericItemInfo { index = 1, count = 5000 } },
		};

		/// <summary>The reward of the level, or null for a level that gives none.</summary>
		public static GenericItemInfo GetInfo(int level)
		{
			GenericItemInfo info;
			return s_rewards.TryGetValue(level, out info) ? info : null;
		}
	}
}
