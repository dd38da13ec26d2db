using System.Collections.Generic;
using System.Linq;

namespace Shared
{
	/// <summary>
	/// Club skins keyed by item index, in file order; replaced as a whole on reload.
	/// </summary>
	public class Global_ClubSkinItemTable : DataRowTable<Global_ClubSkinItemTable, Global_ClubSkinItemInfo>
	{
		private static Dictionary<int, Global_ClubSkinItemInfo> m_infoDic = new Dictionary<int, Global_ClubSkinItemInfo>();

		protected override string FileName { get { return "Global_ClubSkinItem.txt"; } }

		protected override Global_ClubSkinItemInfo ReadRow(string[] split)
		{
			int idx = 1;
			Global_ClubSkinItemInfo info = new Global_ClubSkinItemInfo();
			info.item_index = int.Parse(split[idx++]);
			info.item_name = split[idx++];
			info.condition_for_obtain = split[idx++];
			info.need_star_count = int.Parse(split[idx++]);
			info.equip_gear_score = int.Parse(split[idx++]);
			info.obtain_path = int.Parse(split[idx++]);
			return info;
		}

		protected override object RowKey(Global_ClubSkinItemInfo row) { return row.item_index; }

		public override void ApplyTable()
		{
			m_infoDic = rows.ToDictionary(info => info.item_index);
		}

		public static Dictionary<int, Global_ClubSkinItemInfo> GetAllInfos()
		{
			return m_infoDic;
		}

		/// <summary>
		/// Returns null for an index with no skin.
		/// </summary>
		public static Global_ClubSkinItemInfo GetInfo(int item_index)
		{
			Global_ClubSkinItemInfo info = null;
			m_infoDic.TryGetValue(item_index, out info);
			return info;
		}
	}
}
