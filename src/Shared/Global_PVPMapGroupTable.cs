/*
 * Keeps three tables of PVP map groups, one each for the 3-, 9- and 1-hole files, and selects
 * groups by hole count. OnReload builds fresh staging dictionaries from the three files in order,
 * and ApplyTable swaps all three live only if every file parsed. GetMapGroupDic maps a hole count
 * to one live table. GetPVPMapGroup reads that table by group id, and GetPVPMapGroupRandom filters
 * it by grade and usage.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace Shared
{
	/// <summary>
	/// One row of a PVP map group file. It qualifies for random selection only when grade_min &lt;=
	/// grade &lt;= grade_max and usage is 1. metaMapIDs holds 3, 9 or 1 ids, depending on the file
	/// it came from.
	/// </summary>
	public class Global_PVPMapGroup
	{
		public int group_id;
		public int grade_min;
		public int grade_max;
		public byte usage;
		public int theme_code;
		public List<int> metaMapIDs = new List<int>();
	}

	public class Global_PVPMapGroupTable : ThreadSafeSingleton<Global_PVPMapGroupTable>, IScriptTable
	{
		protected bool initialized = false;
		protected IScriptContext scriptContext;

		/// <summary>
		/// OnReload passes filelist[0], [1] and [2] to Initialize3Hole, Initialize9Hole and
		/// Initialize1Hole, so this order must match.
		/// </summary>
		private readonly string[] sourceName = new string[]
		{
			"Global_PvpMapGroup3.txt",
			"Global_PvpMapGroup9.txt",
			"Global_PvpMapGroup1.txt"
		};
		
		/// <summary>
		/// Each live and staging pair is swapped by ApplyTable, and the getters read only the live
		/// member of each pair.
		/// </summary>
		private static Dictionary<int, Global_PVPMapGroup> m_itemHole3Dic = new Dictionary<int, Global_PVPMapGroup>();
		private static Dictionary<int, Global_PVPMapGroup> m_itemHole3DicMock = new Dictionary<int, Global_PVPMapGroup>();
		private static Dictionary<int, Global_PVPMapGroup> m_itemHole9Dic = new Dictionary<int, Global_PVPMapGroup>();
		private static Dictionary<int, Global_PVPMapGroup> m_itemHole9DicMock = new Dictionary<int, Global_PVPMapGroup>();
		private static Dictionary<int, Global_PVPMapGroup> m_itemHole1Dic = new Dictionary<int, Global_PVPMapGroup>();
		private static Dictionary<int, Global_PVPMapGroup> m_itemHole1DicMock = new Dictionary<int, Global_PVPMapGroup>();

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

		/// <summary>
		/// After the swap, live and staging share one instance until the next reload gives
		/// staging fresh dictionaries, so live data stays intact until the new data is applied.
		/// </summary>
		public void ApplyTable()
		{
			lock (m_itemHole3Dic)
			{
				m_itemHole3Dic = m_itemHole3DicMock;
			}
			lock (m_itemHole9Dic)
			{
				m_itemHole9Dic = m_itemHole9DicMock;
			}

			lock (m_itemHole1Dic)
			{
				m_itemHole1Dic = m_itemHole1DicMock;
			}
		}

		public bool OnReload()
		{
			initialized = false;

			// All three staging tables are replaced together; if any file fails, none is applied
			// and all live tables keep their previous data.
			m_itemHole3DicMock = new Dictionary<int, Global_PVPMapGroup>();
			m_itemHole9DicMock = new Dictionary<int, Global_PVPMapGroup>();
			m_itemHole1DicMock = new Dictionary<int, Global_PVPMapGroup>();

			string[] filelist = null;
			if (!GetContext().LoadFile(sourceName, out filelist))
			{
				LastError = string.Format("{0} - GetContext().LoadFile() Failed", ClassName);
				GetContext().WriteLog(LastError);
				return false;
			}

			string err = string.Empty;
			if (!Initialize3Hole(filelist[0], ref err))
			{
				this.LastError = err;
				return false;
			}

			if (!Initialize9Hole(filelist[1], ref err))
			{
				this.LastError = err;
				return false;
			}

			if (!Initialize1Hole(filelist[2], ref err))
			{
				this.LastError = err;
				return false;
			}

			this.initialized = true;
			this.ApplyTable();

			return initialized;
		}

		private bool Initialize3Hole(string tableRawData, ref string errorMsg)
		{
			int i = 1;

			try
			{
				string[] separator = new string[] { "\r\n", "\n" };
				string[] lines = tableRawData.Split(separator, StringSplitOptions.RemoveEmptyEntries);

				// The loop starts at 1, so the first non-empty line is never parsed, even if it is
				// a DATAROW; errors report i + 1, the 1-based position among non-empty lines.
				for (i = 1; i < lines.Length; i++)
				{
					string[] split = lines[i].Split('\t');

					if (split[0] != "DATAROW") continue;

					Global_PVPMapGroup mapGroup = new Global_PVPMapGroup();

					int idx = 1;
					mapGroup.group_id = int.Parse(split[idx++]);
					mapGroup.grade_min = int.Parse(split[idx++]);
					mapGroup.grade_max = int.Parse(split[idx++]);
					mapGroup.usage = byte.Parse(split[idx++]);
					mapGroup.theme_code = int.Parse(split[idx++]);
					// Exactly three id columns follow theme_code: extra columns are ignored, and
					// missing ones throw and fail the reload.
					for (int j = 0; j < 3; ++j)
					{
						int metaID = int.Parse(split[idx++]);
						mapGroup.metaMapIDs.Add(metaID);
					}

					// A repeated group_id makes Add throw and fails the reload.
					m_itemHole3DicMock.Add(mapGroup.group_id, mapGroup);
				}
			}
			catch (Exception e)
			{
				errorMsg = string.Format("{0} ({1}번째 줄)", e.Message, i + 1);
				return false;
			}
			return true;
		}

		private bool Initialize9Hole(string tableRawData, ref string errorMsg)
		{
			int i = 1;

			try
			{
				string[] separator = new string[] { "\r\n", "\n" };
				string[] lines = tableRawData.Split(separator, StringSplitOptions.RemoveEmptyEntries);

				for (i = 1; i < lines.Length; i++)
				{
					string[] split = lines[i].Split('\t');

					if (split[0] != "DATAROW") continue;

					Global_PVPMapGroup mapGroup = new Global_PVPMapGroup();

					int idx = 1;
					mapGroup.group_id = int.Parse(split[idx++]);
					mapGroup.grade_min = int.Parse(split[idx++]);
					mapGroup.grade_max = int.Parse(split[idx++]);
					mapGroup.usage = byte.Parse(split[idx++]);
					mapGroup.theme_code = int.Parse(split[idx++]);
					// Exactly nine id columns follow theme_code in this file.
					for (int j = 0; j < 9; ++j)
					{
						int metaID = int.Parse(split[idx++]);
						mapGroup.metaMapIDs.Add(metaID);
					}

					m_itemHole9DicMock.Add(mapGroup.group_id, mapGroup);
				}
			}
			catch (Exception e)
			{
				errorMsg = string.Format("{0} ({1}번째 줄)", e.Message, i + 1);
				return false;
			}
			return true;
		}
		
		private bool Initialize1Hole(string tableRawData, ref string errorMsg)
		{
			int i = 1;

			try
			{
				string[] separator = new string[] { "\r\n", "\n" };
				string[] lines = tableRawData.Split(separator, StringSplitOptions.RemoveEmptyEntries);

				for (i = 1; i < lines.Length; i++)
				{
					string[] split = lines[i].Split('\t');

					if (split[0] != "DATAROW") continue;

					Global_PVPMapGroup mapGroup = new Global_PVPMapGroup();

					int idx = 1;
					mapGroup.group_id = int.Parse(split[idx++]);
					mapGroup.grade_min = int.Parse(split[idx++]);
					mapGroup.grade_max = int.Parse(split[idx++]);
					mapGroup.usage = byte.Parse(split[idx++]);
					mapGroup.theme_code = int.Parse(split[idx++]);
					{
						int metaID = int.Parse(split[idx++]);
						mapGroup.metaMapIDs.Add(metaID);
					}

					m_itemHole1DicMock.Add(mapGroup.group_id, mapGroup);
				}
			}
			catch (Exception e)
			{
				errorMsg = string.Format("{0} ({1}번째 줄)", e.Message, i + 1);
				return false;
			}
			return true;
		}

		public Global_PVPMapGroup GetPVPMapGroupRandom(int hole_count, int grade)
		{
			Dictionary<int, Global_PVPMapGroup> mapGroups = GetMapGroupDic(hole_count);
			List<Global_PVPMapGroup> groups = null;

			// Orders the qualifying groups by a fresh Guid per element, which shuffles them, and
			// takes one. Example: for grade 5, a group with grade_min 3, grade_max 7 and usage 1
			// qualifies, but one with usage 0 never does.
			groups = (from x in mapGroups.Values where x.grade_min <= grade && grade <= x.grade_max && x.usage == 1 orderby Guid.NewGuid() select x).Take(1).ToList();

			if (groups.Count == 0)
			{
				return null;
			}

			return groups[0];
		}

		public Global_PVPMapGroup GetPVPMapGroup(int hole_count, int group_id)
		{
			Dictionary<int, Global_PVPMapGroup> mapGroups = GetMapGroupDic(hole_count);
			Global_PVPMapGroup info = null;

			// Null for an unknown group_id.
			mapGroups.TryGetValue(group_id, out info);

			return info;
		}

		public Dictionary<int, Global_PVPMapGroup> GetMapGroupDic(int hole_count)
		{
			Dictionary<int, Global_PVPMapGroup> mapGroup = null;

			// The 6-hole count and any count not listed, including 0 or negatives, fall back to
			// the 9-hole table.
			switch(hole_count)
			{
			case 1:
				mapGroup = m_itemHole1Dic;
				break;
			case 3:
				mapGroup = m_itemHole3Dic;
				break;
			case 6:
				mapGroup = m_itemHole9Dic;
				break;
			case 9:
				mapGroup = m_itemHole9Dic;
				break;
			default:
				mapGroup = m_itemHole9Dic;
				break;
			}

			return mapGroup;
		}
	}
}
