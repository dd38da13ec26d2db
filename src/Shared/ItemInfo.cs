namespace Shared
{
	/// <summary>
	/// One row of Global_Item.txt: an item's name and kind (eGlobal_ItemType).
	/// </summary>
	public class ItemInfo
	{
		public int item_index;
		public string item_name;
		public int item_type_cd;
	}
}
