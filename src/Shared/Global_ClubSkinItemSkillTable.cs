using System.Collections.Generic;
using System.Linq;

namespace Shared
{
	/// <summary>
	/// The skills of each club skin, one row per skill (item index, skill index, skill name key);
	/// the rows of one skin are gathered in file order.
	/// </summary>
	public class Global_ClubSkinItemSkillTable : DataRowTable<Global_ClubSkinItemSkillTable, Global_ClubSkinItemSkillInfo>
	{
		private static Dictionary<int, Global_ClubSkinItemSkillInfo> m_infoDic = new Dictionary<int, Global_ClubSkinItemSkillInfo>();

		protected override string FileName { get { return "Global_ClubSkinItemSkill.txt"; } }

		protected override Global_ClubSkinItemSkillInfo ReadRow(string[] split)
		{
			Global_ClubSkinItemSkillInfo info = new Global_ClubSkinItemSkillInfo();
			info.item_index = int.Parse(split[1]);
			info.skill_index.Add(int.Parse(split[2]));
			info.skill_name.Add(split[3]);
			return info;
		}

		public override void ApplyTable()
		{
			m_infoDic = rows.GroupBy(row => row.item_index).ToDictionary(group => group.Key, group => new Global_ClubSkinItemSkillInfo
			{
				item_index = group.Key,
				skill_index = group.SelectMany(row => row.skill_index).ToList(),
				skill_name = group.SelectMany(row => row.skill_name).ToList()
			});
		}

		/// <summary>
		/// Returns null for a skin with no skills.
		/// </summary>
		public static Global_ClubSkinItemSkillInfo GetInfo(int item_index)
		{
			Global_ClubSkinItemSkillInfo info = null;
			m_infoDic.TryGetValue(item_index, out info);
			return info;
		}
	}
}
