using System.Collections.Generic;

namespace Shared
{
	/// <summary>
	/// The shop's products, keyed by item_index, with whether each is on sale; the first row of an
	/// index wins.
	/// </summary>
	public class ShopProductTable : DataRowTable<ShopProductTable, ShopProductInfo>
	{
		private static Dictionary<int, ShopProductInfo> m_infoDic = new Dictionary<int, ShopProductInfo>();

		protected override string FileName { get { return "ShopProduct.txt"; } }

		protected override ShopProductInfo ReadRow(string[] split)
		{
			ShopProductInfo info = new ShopProductInfo();
			info.item_index = int.Parse(split[1]);
			info.is_sale = bool.Parse(split[2]);
			return info;
		}

		public override void ApplyTable()
		{
			m_infoDic = FirstRowsByKey(info => info.item_index);
		}

		/// <summary>
		/// True when the item is a product on sale; unknown items are not.
		/// </summary>
		public static bool CheckSalesItem(int item_index)
		{
			ShopProductInfo value = null;
			return m_infoDic.TryGetValue(item_index, out value) && value.is_sale;
		}
	}
}
