namespace Shared
{
	/// <summary>
	/// An item the player owns: its table index, its own sequence number and how many are left.
	/// </summary>
	public class ItemInstance
	{
		public int item_index;
		public long item_seq;
		public int remain_count;
	}
}
