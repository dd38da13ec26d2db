using System;
using System.Collections.Generic;

namespace Shared
{
	/// <summary>
	/// The progress missions by sequence (group, type, step, level they open at, name, description,
	/// goal, icon, reward item and quantity, display priority). The steps of a group and type follow
	/// one another.
	/// </summary>
	public class ProgressMissionTable : ThreadSafeSingleton<ProgressMissionTable>, IScriptTable
	{
		protected bool initialized = false;
		protected IScriptContext scriptContext;

		private readonly string[] sourceName = new string[] { "Global_ProgressMission.txt" };

		private static Dictionary<int, ProgressMissionBase> m_infoDic = new Dictionary<int, ProgressMissionBase>();
		private static Dictionary<int, ProgressMissionBase> m_infoDicMock = m_infoDic;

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
			m_infoDicMock = new Dictionary<int, ProgressMissionBase>();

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

					m_infoDicMock.Add(info.seq, info);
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
