using System.Collections.Generic;
using System.Linq;

namespace Shared
{
	/// <summary>
	/// The active skills, one row per skill and level.
	/// </summary>
	public class Global_SkillTable : DataRowTable<Global_SkillTable, Global_SkillInfo>
	{
		private static Dictionary<int, List<Global_SkillInfo>> m_skillDic = new Dictionary<int, List<Global_SkillInfo>>();

		protected override string FileName { get { return "Global_Skill.txt"; } }
		protected override Global_SkillInfo ReadRow(string[] split)
		{
			int idx = 1;
			Global_SkillInfo info = new Global_SkillInfo();
			info.skill_index = int.Parse(split[idx++]);
			info.skill_lv = int.Parse(split[idx++]);
			info.condition = int.Parse(split[idx++]);
			info.option_cd = int.Parse(split[idx++]);
			// InvariantCulture keeps the decimal point independent of the device's locale.
			info.option_value = float.Parse(split[idx++], System.Globalization.CultureInfo.InvariantCulture);
			info.skill_icon = split[idx++];
			info.skill_name = split[idx++];
			return info;
		}

		public override void ApplyTable()
		{
			// GroupBy keeps the rows' file order within each skill, so the order of the levels in
			// a list is the order of their rows in the file.
			m_skillDic = rows.GroupBy(info => info.skill_index).ToDictionary(group => group.Key, group => group.ToList());
		}

		/// <summary>The skill's rows by level (level 1 first), or null for an unknown skill.</summary>
		public static List<Global_SkillInfo> GetInfo(int skill_index)
		{
			List<Global_SkillInfo> list;
			// Returns the stored list. A change by a caller changes the table.
			return m_skillDic.TryGetValue(skill_index, out list) ? list : null;
		}
	}
}
