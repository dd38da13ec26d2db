/*
 * Loads the PVP mission table from one tab-separated file, and for each mission a condition group
 * built from its formula text. OnReload fills two staging dictionaries keyed by seq_mission_id and
 * swaps both live through ApplyTable only after the whole file parses. Get and GetConditionGroup
 * read only the live dictionaries.
 */
using System;
using System.Collections.Generic;

namespace Shared
{
	public class Global_PVPMission
	{
		// 획득 풀 그룹 id
		public byte pickup_group_id;
		// 미션 id
		public byte seq_mission_id;
		// 설명
		public string content;
		// 미션 수식
		public string formula;
		// 미션 등급
		public byte grade;
		// 목표 수치
		public int goal_count;
		// 보상 아이템 id
		public int item_index;
		// 아이템 개수
		public int item_qty;
		// 미사용 여부
		public byte usage;
	}

	public class Global_PVPMissionTable : ThreadSafeSingleton<Global_PVPMissionTable>, IScriptTable
	{
		protected bool initialized = false;
		protected IScriptContext scriptContext;

		private readonly string[] sourceName = new string[]
		{
			"Global_PVPMission.txt"
		};
		
		private static Dictionary<int, Global_PVPMission> m_MissionDic = new Dictionary<int, Global_PVPMission>();
		private static Dictionary<int, Global_PVPMission> m_MissionDicMock = new Dictionary<int, Global_PVPMission>();

		/// <summary>
		/// Condition groups keyed by seq_mission_id; a mission has an entry only when
		/// PVPMissionConditionFactory.Generate returns non-null for its formula.
		/// </summary>
		private static Dictionary<int, PVPMissionConditionGroup> m_FormularDic = new Dictionary<int, PVPMissionConditionGroup>();
		private static Dictionary<int, PVPMissionConditionGroup> m_FormularDicMock = new Dictionary<int, PVPMissionConditionGroup>();

		public string LastError { get; set; }
		public string ClassName { get { return GetType().ToString(); } }
		public string[] SourceName { get { return sourceName; } }

		public bool IsInitialized()
		{
			return initialized;
		}

		public IScriptContext GetContext()
		{
			return scriptContext;
		}
					 
		public void SetContext(IScriptContext context)
		{
			scriptContext = context;
		}

		public void ApplyTable()
		{
			lock (m_MissionDic)
			{
				m_MissionDic = m_MissionDicMock;
			}

			lock (m_FormularDic)
			{
				m_FormularDic = m_FormularDicMock;
			}
		}

		public bool OnReload()
		{
			initialized = false;

			m_MissionDicMock = new Dictionary<int, Global_PVPMission>();
			m_FormularDicMock = new Dictionary<int, PVPMissionConditionGroup>();

			string[] filelist = null;
			if (!GetContext().LoadFile(sourceName, out filelist))
			{
				LastError = string.Format("{0} - GetContext().LoadFile() Failed", ClassName);
				GetContext().WriteLog(LastError);
				return false;
			}

			string[] separator = new string[] { "\r\n", "\n" };
			string[] lines = filelist[0].Split(separator, StringSplitOptions.RemoveEmptyEntries);

			int i = 0;

			try
			{
				for (i = 0; i < lines.Length; i++)
				{
					string[] split = lines[i].Split('\t');

					if (split[0] != "DATAROW") continue;

					int idx = 1;
					Global_PVPMission info = new Global_PVPMission();
					info.pickup_group_id = byte.Parse(split[idx++]);
					info.seq_mission_id = byte.Parse(split[idx++]);
					info.content = split[idx++];
					info.formula = split[idx++];
					info.grade = byte.Parse(split[idx++]);
					info.goal_count = int.Parse(split[idx++]);
					info.item_index = int.Parse(split[idx++]);
					info.item_qty = int.Parse(split[idx++]);
					info.usage = byte.Parse(split[idx++]);

					// The key is seq_mission_id, a byte, so there are at most 256 distinct
					// missions. A repeated id keeps the first row and skips later ones without
					// error.
					if (m_MissionDicMock.ContainsKey(info.seq_mission_id))
					{
						continue;
					}

					m_MissionDicMock.Add(info.seq_mission_id, info);

					// Generate runs only for rows that were added, so a skipped duplicate never
					// contributes a condition.
					PVPMissionConditionGroup condition = PVPMissionConditionFactory.Generate(info.formula);
					if (condition != null)
					{
						m_FormularDicMock.Add(info.seq_mission_id, condition);
					}
				}
			}
			catch (Exception e)
			{
				LastError = string.Format("{0} ({1}번째 줄)", e.Message, i + 1);
				return false;
			}

			this.initialized = true;
			this.ApplyTable();

			return true;
		}

		public static Global_PVPMission Get(int seqMissionID)
		{
			Global_PVPMission missionInfo = null;
			// Returns null for unknown ids, and ids above 255 never match because every key comes
			// from a byte.
			if (m_MissionDic.TryGetValue(seqMissionID, out missionInfo) == true)
			{
				return missionInfo;
			}

			return null;
		}

		public static PVPMissionConditionGroup GetConditionGroup(int seqMissionID)
		{
			PVPMissionConditionGroup condition = null;
			if (m_FormularDic.TryGetValue(seqMissionID, out condition) == true)
			{
				return condition;
			}
			return null;
		}
	}
}
