namespace Shared
{
	/// <summary>
	/// A beauty item and its model.
	/// </summary>
	public class Global_BeautyItemInfo
	{
		public int item_index;
		public string item_model = string.Empty;
	}
}
