namespace Shared
{
	/// <summary>
	/// A shop product: the item it sells and whether it is on sale.
	/// </summary>
	public class ShopProductInfo
	{
		public int item_index;
		public bool is_sale;
	}
}
