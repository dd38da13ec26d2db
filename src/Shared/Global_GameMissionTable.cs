using System;
using System.Collections.Generic;
using System.Linq;

namespace Shared
{
	/// <summary>
	/// The daily and weekly game missions by mission key (kind 0 daily, 1 weekly, name, description,
	/// goal, icon, reward item and quantity).
	/// </summary>
	public class Global_GameMissionTable : DataRowTable<Global_GameMissionTable, KeyValuePair<int, Global_GameMission>>
	{
		private static Dictionary<int, Global_GameMission>[] m_infoDic = { new Dictionary<int, Global_GameMission>(), new Dictionary<int, Global_GameMission>() };

		protected override string FileName { get { return "Global_GameMission.txt"; } }

		protected override KeyValuePair<int, Global_GameMission> ReadRow(string[] split)
		{
			int idx = 1;
			Global_GameMission info = new Global_GameMission();
			info.mission_key = int.Parse(split[idx++]);
			int kind = int.Parse(split[idx++]);
			if (kind < 0 || kind >= m_infoDic.Length)
				throw new IndexOutOfRangeException();
			info.mission_name = split[idx++];
			info.mission_desc = split[idx++];
			info.goal_count = int.Parse(split[idx++]);
			info.icon_name = split[idx++];
			info.item_index = int.Parse(split[idx++]);
			info.give_qty = int.Parse(split[idx++]);
			return new KeyValuePair<int, Global_GameMission>(kind, info);
		}

		protected override object RowKey(KeyValuePair<int, Global_GameMission> row) { return Tuple.Create(row.Key, row.Value.mission_key); }

		public override void ApplyTable()
		{
			m_infoDic = Enumerable.Range(0, m_infoDic.Length).Select(kind => rows.Where(row => row.Key == kind).ToDictionary(row => row.Value.mission_key, row => row.Value)).ToArray();
		}

		/// <summary>The daily mission with the key; null when there is none.</summary>
		public static Global_GameMission GetDMInfoFromMissionID(int missionID)
		{
			Global_GameMission info = null;
			m_infoDic[(int)eMissionType.DAILY].TryGetValue(missionID, out info);
			return info;
		}

		/// <summary>The weekly mission with the key; null when there is none.</summary>
		public static Global_GameMission GetWMInfoFromMissionID(int missionID)
		{
			Global_GameMission info = null;
			m_infoDic[(int)eMissionType.WEEKLY].TryGetValue(missionID, out info);
			return info;
		}
	}
}
