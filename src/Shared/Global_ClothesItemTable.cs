using System.Collections.Generic;

namespace Shared
{
	/// <summary>
	/// The clothes items, keyed by item_index; the first row of an index wins.
	/// </summary>
	public class Global_ClothesItemTable : DataRowTable<Global_ClothesItemTable, Global_ClothesItemInfo>
	{
		private static Dictionary<int, Global_ClothesItemInfo> m_infoDic = new Dictionary<int, Global_ClothesItemInfo>();

		protected override string FileName { get { return "Global_ClothesItem.txt"; } }

		protected override Global_ClothesItemInfo ReadRow(string[] split)
		{
			// The columns are read in file order starting at 1. A column added to the file needs a
			// read at the same position here.
			int j = 1;
			Global_ClothesItemInfo info = new Global_ClothesItemInfo();
			info.item_index = int.Parse(split[j++]);
			info.item_name = split[j++];
			info.attribute = int.Parse(split[j++]);
			info.grade_cd = int.Parse(split[j++]);
			info.power = int.Parse(split[j++]);
			info.mental = int.Parse(split[j++]);
			info.impact = int.Parse(split[j++]);
			info.control = int.Parse(split[j++]);
			// Both type columns must fit a byte (0 to 255), or the parse throws.
			info.clothes_type_cd = byte.Parse(split[j++]);
			info.is_base_clothes = byte.Parse(split[j++]);
			return info;
		}

		public override void ApplyTable()
		{
			// Each apply replaces the dictionary as a whole.
			m_infoDic = FirstRowsByKey(info => info.item_index);
		}

		public static Dictionary<int, Global_ClothesItemInfo> GetAllItemInfo()
		{
			// Returns the live dictionary, not a copy.
			return m_infoDic;
		}

		/// <summary>
		/// Returns null for an unknown index.
		/// </summary>
		public static Global_ClothesItemInfo GetItemInfo(int index)
		{
			Global_ClothesItemInfo value = null;
			m_infoDic.TryGetValue(index, out value);
			return value;
		}
	}
}
