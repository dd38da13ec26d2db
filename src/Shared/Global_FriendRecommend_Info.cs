namespace Shared
{
	/// <summary>
	/// One row of Global_FriendRecommend.txt: give_qty of item reward_index, given on condition.
	/// </summary>
	public class Global_FriendRecommend_Info
	{
		public eFriendRecommendCondition condition;
		public int reward_index;
		public int give_qty;
	}
}
