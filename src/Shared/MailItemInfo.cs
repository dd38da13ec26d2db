namespace Shared
{
	/// <summary>
	/// An item taken from a mail: the claim reply's item, and a row of the received-items list.
	/// </summary>
	public class MailItemInfo
	{
		public short mailType;
		public int itemIndex;
		public int itemQty;
		public long itemSeq;
	}
}
