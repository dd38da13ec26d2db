namespace Shared
{
	/// <summary>
	/// One reward of a take-all reply: the mail it came from, the item and, for an inventory
	/// item, its sequence number (0 for money).
	/// </summary>
	public class MailRewardInfo
	{
		public long seqMailID;
		public int index;
		public int qty;
		public long seq;
	}
}
