using System.Collections.Generic;

namespace Shared
{
	/// <summary>
	/// Every item's name and kind keyed by item_index, loaded from Global_Item.txt (item_index,
	/// item_name, item_type_cd after the marker); the first row of an index wins.
	/// </summary>
	public class Global_ItemTable : DataRowTable<Global_ItemTable, ItemInfo>
	{
		static Dictionary<int, ItemInfo> m_itemInfoDic = new Dictionary<int, ItemInfo>();

		protected override string FileName { get { return "Global_Item.txt"; } }

		protected override ItemInfo ReadRow(string[] split)
		{
			ItemInfo info = new ItemInfo();
			info.item_index = int.Parse(split[1]);
			info.item_name = split[2];
			info.item_type_cd = int.Parse(split[3]);
			return info;
		}

		public override void ApplyTable()
		{
			m_itemInfoDic = FirstRowsByKey(info => info.item_index);
		}

		public static ItemInfo GetItemInfo(int item_index)
		{
			ItemInfo info;
			return m_itemInfoDic.TryGetValue(item_index, out info) ? info : null;
		}
	}
}
