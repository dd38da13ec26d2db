using System;
using System.Collections.Generic;

namespace Shared
{
	/// <summary>
	/// The daily and weekly game missions by mission key (kind 0 daily, 1 weekly, name, description,
	/// goal, icon, reward item and quantity).
	/// </summary>
	public class Global_GameMissionTable : ThreadSafeSingleton<Global_GameMissionTable>, IScriptTable
	{
		protected bool initialized = false;
		protected IScriptContext scriptContext;

		private readonly string[] sourceName = new string[] { "Global_GameMission.txt" };

		private static Dictionary<int, Global_GameMission>[] m_infoDic = { new Dictionary<int, Global_GameMission>(), new Dictionary<int, Global_GameMission>() };
		private static Dictionary<int, Global_GameMission>[] m_infoDicMock = m_infoDic;

		public string LastError { get; set; }
		public string ClassName { get { return GetType().ToString(); } }
		public string[] SourceName { get { return sourceName; } }

		public bool IsInitialized() { return initialized; }
		public IScriptContext GetContext() { return scriptContext; }
		public void SetContext(IScriptContext context) { scriptContext = context; }

		public void ApplyTable()
		{
			lock (m_infoDic)
			{
				m_infoDic = m_infoDicMock;
			}
		}

		public bool OnReload()
		{
			initialized = false;
			m_infoDicMock = new Dictionary<int, Global_GameMission>[] { new Dictionary<int, Global_GameMission>(), new Dictionary<int, Global_GameMission>() };

			string[] filelist = null;
			if (!GetContext().LoadFile(sourceName, out filelist))
			{
				LastError = string.Format("{0} - GetContext().LoadFile() Failed", ClassName);
				GetContext().WriteLog(LastError);
				return false;
			}

			int i = 0;
			try
			{
				string[] lines = filelist[0].Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
				for (i = 0; i < lines.Length; i++)
				{
					string[] split = lines[i].Split('\t');
					if (split[0] != "DATAROW") continue;

					int idx = 1;
					Global_GameMission info = new Global_GameMission();
					info.mission_key = int.Parse(split[idx++]);
					int kind = int.Parse(split[idx++]);
					info.mission_name = split[idx++];
					info.mission_desc = split[idx++];
					info.goal_count = int.Parse(split[idx++]);
					info.icon_name = split[idx++];
					info.item_index = int.Parse(split[idx++]);
					info.give_qty = int.Parse(split[idx++]);

					m_infoDicMock[kind].Add(info.mission_key, info);
				}
			}
			catch (Exception e)
			{
				LastError = string.Format("{0} ({1}번째 줄)", e.Message, i + 1);
				return false;
			}

			initialized = true;
			ApplyTable();
			return initialized;
		}

		/// <summary>The daily mission with the key; null when there is none.</summary>
		public static Global_GameMission GetDMInfoFromMissionID(int missionID)
		{
			Global_GameMission info = null;
			m_infoDic[0].TryGetValue(missionID, out info);
			return info;
		}

		/// <summary>The weekly mission with the key; null when there is none.</summary>
		public static Global_GameMission GetWMInfoFromMissionID(int missionID)
		{
			Global_GameMission info = null;
			m_infoDic[1].TryGetValue(missionID, out info);
			return info;
		}
	}
}
