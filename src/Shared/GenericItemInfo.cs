namespace Shared
{
	/// <summary>
	/// An item and a count.
	/// </summary>
	public class GenericItemInfo
	{
		public int index;
		public int count;
	}
}
