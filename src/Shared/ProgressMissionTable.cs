using System.Collections.Generic;
using System.Linq;

namespace Shared
{
	/// <summary>
	/// The progress missions by sequence (group, type, step, level they open at, name, description,
	/// goal, icon, reward item and quantity, display priority). The steps of a group and type follow
	/// one another.
	/// </summary>
	public class ProgressMissionTable : DataRowTable<ProgressMissionTable, ProgressMissionBase>
	{
		private static Dictionary<int, ProgressMissionBase> m_infoDic = new Dictionary<int, ProgressMissionBase>();

		protected override string FileName { get { return "Global_ProgressMission.txt"; } }

		protected override ProgressMissionBase ReadRow(string[] split)
		{
			int idx = 1;
			ProgressMissionBase info = new ProgressMissionBase();
			info.seq = int.Parse(split[idx++]);
			info.mission_group = int.Parse(split[idx++]);
			info.mission_type = int.Parse(split[idx++]);
			info.step = int.Parse(split[idx++]);
			info.need_level = int.Parse(split[idx++]);
			info.name = split[idx++];
			info.name_detail = split[idx++];
			info.goalCount = int.Parse(split[idx++]);
			info.icon_name = split[idx++];
			info.rewardItemIdx = int.Parse(split[idx++]);
			info.rewardItemQty = int.Parse(split[idx++]);
			info.dispPriority = int.Parse(split[idx++]);
			return info;
		}

		protected override object RowKey(ProgressMissionBase row) { return row.seq; }

		public override void ApplyTable()
		{
			m_infoDic = rows.ToDictionary(info => info.seq);
		}

		/// <summary>The mission with the sequence; null when there is none.</summary>
		public static ProgressMissionBase GetPMInfoFromSeq(int seq)
		{
			ProgressMissionBase info = null;
			m_infoDic.TryGetValue(seq, out info);
			return info;
		}

		/// <summary>A new list of the first steps open at the level.</summary>
		public static List<ProgressMissionBase> GetProgressMissionListByLevel(int level)
		{
			List<ProgressMissionBase> list = new List<ProgressMissionBase>();
			foreach (ProgressMissionBase info in m_infoDic.Values)
			{
				if (info.step == 1 && info.need_level <= level)
					list.Add(info);
			}
			return list;
		}

		/// <summary>The step after the given one in the group and type; null after the last.</summary>
		public static ProgressMissionBase GetNextStep(int missionGroup, int missionType, int step)
		{
			foreach (ProgressMissionBase info in m_infoDic.Values)
			{
				if (info.mission_group == missionGroup && info.mission_type == missionType && info.step == step + 1)
					return info;
			}
			return null;
		}
	}
}
