namespace Shared
{
	/// <summary>
	/// The take-all rewards of one item, summed.
	/// </summary>
	public class MailRewardSummaryInfo
	{
		public int item_index;
		public int sum_of_qty;
	}
}
