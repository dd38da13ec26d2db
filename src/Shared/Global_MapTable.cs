/*
 * Loads five tab-separated map tables and serves the hole data through static lookups. OnReload
 * parses the constant and option tables into shared static dictionaries. It then builds a staging
 * dictionary of GlobalMapInfo holes, each initialized from those two dictionaries by index, and
 * attaches putting and step-by rows to the holes. ApplyTable makes staging live only when every
 * step succeeds. The static getters read the live dictionary, or the constant dictionary for
 * GetGlobalMetaInfo, and SetContext must precede OnReload because loading goes through the
 * context.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Shared
{
	/// <summary>
	/// Reload and apply are instance methods reached through the singleton, but all table data
	/// lives in static fields, so every instance and every static getter share it.
	/// </summary>
	public class Global_MapTable : ThreadSafeSingleton<Global_MapTable>, IScriptTable
	{
		protected bool initialized = false;
		protected IScriptContext scriptContext;

		/// <summary>
		/// OnReload reads the loaded contents by position, filelist[0] for the first name through
		/// filelist[4] for the last, so this order and the parser order must match.
		/// </summary>
		private readonly string[] sourceName = new string[]
		{
			"Global_MapConstantData.txt",
			"Global_MapOptionData.txt",
			"Global_Map.txt",
			"Global_PuttingInfo.txt",
			"Global_StepbyInfo.txt"
		};

		/// <summary>
		/// Live hole table read by every static getter; it is replaced as a whole by ApplyTable,
		/// never edited in place.
		/// </summary>
		private static Dictionary<int, GlobalMapInfo> m_mapDic = new Dictionary<int, GlobalMapInfo>();
		/// <summary>
		/// Staging table filled by Initialize_MapInfo, Initialize_Putting and Initialize_StepBy
		/// during OnReload; it becomes live only through ApplyTable.
		/// </summary>
		private static Dictionary<int, GlobalMapInfo> m_mapDicMock = new Dictionary<int, GlobalMapInfo>();

		/// <summary>
		/// Constants and options are not staged: OnReload clears and refills them in place, keyed
		/// by the index column of each row.
		/// </summary>
		private static Dictionary<int, GlobalMapConstantInfo> m_metaDic = new Dictionary<int, GlobalMapConstantInfo>();
		private static Dictionary<int, GlobalMapOptionInfo> m_optionDic = new Dictionary<int, GlobalMapOptionInfo>();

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
		/// Publishes the parsed holes. The lock is taken on the old dictionary, so it orders only
		/// against code that locks that same instance. The option table is cleared because each
		/// hole has already copied what it needs from it; the constants stay for GetGlobalMetaInfo.
		/// </summary>
		public void ApplyTable()
		{
			lock (m_mapDic)
			{
				// After this assignment, live and staging refer to one dictionary. The next reload
				// gives staging a new dictionary, so the live table stays intact until the new
				// data is applied.
				m_mapDic = m_mapDicMock;
			}

			m_optionDic.Clear();
		}

		public bool OnReload()
		{
			initialized = false;

			m_metaDic.Clear();
			m_optionDic.Clear();

			// A new staging dictionary is created rather than cleared, because after the last
			// ApplyTable the old staging instance is the live one.
			m_mapDicMock = new Dictionary<int, GlobalMapInfo>();

			string[] filelist = null;
			// On load failure the error is both logged and stored; parse failures below are only
			// stored in LastError.
			if (!GetContext().LoadFile(sourceName, out filelist))
			{
				LastError = string.Format("{0} - GetContext().LoadFile() Failed", ClassName);
				GetContext().WriteLog(LastError);
				return false;
			}

			string err = string.Empty;
			// The parsers must run in this order: Initialize_MapInfo looks up constants and
			// options by key, and putting and step rows attach to holes already in staging. The
			// first failure stops the reload with initialized false and the live hole table
			// untouched.
			if(!Initialize_MapConstantInfo(filelist[0], ref err))
			{
				this.LastError = err; return false;
			}
			if(!Initialize_MapOptionInfo(filelist[1], ref err))
			{
				this.LastError = err; return false;
			}
			if (!Initialize_MapInfo(filelist[2], ref err))
			{
				this.LastError = err; return false;
			}
			if (!Initialize_Putting(filelist[3], ref err))
			{
				this.LastError = err; return false;
			}
			if (!Initialize_StepBy(filelist[4], ref err))
			{
				this.LastError = err; return false;
			}
			this.initialized = true;
			this.ApplyTable();
			return true;
		}

		private static bool Initialize_MapConstantInfo(string tableRawData, ref string errorMsg)
		{
			// Listing \r\n first splits Windows line endings cleanly; RemoveEmptyEntries drops
			// blank lines, so i counts non-empty lines only and a reported line can be lower than
			// the file's own line number.
			string[] separator = new string[] { "\r\n", "\n" };
			string[] lines = tableRawData.Split(separator, StringSplitOptions.RemoveEmptyEntries);

			int i = 0;

			try
			{
				for (i = 0; i < lines.Length; i++)
				{
					string[] split = lines[i].Split('\t');

					// Only rows whose first tab field is exactly DATAROW carry data, and headers
					// and other lines are skipped. Fields are read in fixed column order through
					// idx, so a short row throws IndexOutOfRangeException, which the catch
					// reports.
					if (split[0] != "DATAROW") continue;

					int idx = 1;
					GlobalMapConstantInfo metaInfo = new GlobalMapConstantInfo();

					metaInfo.index = int.Parse(split[idx++]);
					metaInfo.themeCode = int.Parse(split[idx++]);
					metaInfo.par = byte.Parse(split[idx++]);
					metaInfo.modelName = split[idx++];
					metaInfo.minimapImg = split[idx++];
					metaInfo.teeshotX = int.Parse(split[idx++]);
					metaInfo.teeshotY = int.Parse(split[idx++]);
					metaInfo.holeX = int.Parse(split[idx++]);
					metaInfo.holeY = int.Parse(split[idx++]);
					metaInfo.skyBox = int.Parse(split[idx++]);
					metaInfo.greenMapImg = split[idx++];
					metaInfo.greenMapHoleX = int.Parse(split[idx++]);
					metaInfo.greenMapHoleY = int.Parse(split[idx++]);
					metaInfo.greenMapPower = byte.Parse(split[idx++]);
					metaInfo.distance = int.Parse(split[idx++]);
					metaInfo.fieldLevel = (eFieldLevel)int.Parse(split[idx++]);
					// Floats parse with InvariantCulture so a '.' decimal point works whatever the
					// server locale; the int and byte fields use the current culture.
					metaInfo.centerX = float.Parse(split[idx++], CultureInfo.InvariantCulture);
					metaInfo.centerZ = float.Parse(split[idx++], CultureInfo.InvariantCulture);
					metaInfo.radius = float.Parse(split[idx++], CultureInfo.InvariantCulture);
					metaInfo.descPvpGreenLv = (eGreenLevel)(int.Parse(split[idx++]));

					// Add throws on a repeated index, which fails the reload at that row.
					m_metaDic.Add(metaInfo.index, metaInfo);
				}
			}
			catch (Exception e)
			{
				// The message carries the exception text and the 1-based position of the failing
				// row among the non-empty lines.
				errorMsg = string.Format("{0} ({1}번째 줄)", e.Message, i + 1);
				return false;
			}

			return true;
		}

		private static bool Initialize_MapOptionInfo(string tableRawData, ref string errorMsg)
		{
			string[] separator = new string[] { "\r\n", "\n" };
			string[] lines = tableRawData.Split(separator, StringSplitOptions.RemoveEmptyEntries);

			int i = 0;
			int j = 0;
			try
			{
				for (j = 0; j < lines.Length; j++)
				{
					string[] split = lines[j].Split('\t');

					if (split[0] != "DATAROW") continue;

					int idx = 1;
					GlobalMapOptionInfo OptionInfo = new GlobalMapOptionInfo();

					OptionInfo.index = int.Parse(split[idx++]);
					i = OptionInfo.index;

					OptionInfo.startX = float.Parse(split[idx++], CultureInfo.InvariantCulture);
					OptionInfo.startY = float.Parse(split[idx++], CultureInfo.InvariantCulture);
					// Enum.Parse accepts either a member name or a numeric string, matched
					// case-sensitively.
					OptionInfo.missionCode = (eStageMissionCode)System.Enum.Parse(typeof(eStageMissionCode), split[idx++]);
					OptionInfo.excludeBattleMap = byte.Parse(split[idx++]); 
					OptionInfo.introSkip = byte.Parse(split[idx++]); 

					m_optionDic.Add(OptionInfo.index, OptionInfo);
				}
			}
			catch (Exception e)
			{
				errorMsg = string.Format("{0} ({1}번째 줄)", e.Message, j + 1);
				return false;
			}

			return true;
		}

		private static bool Initialize_MapInfo(string tableRawData, ref string errorMsg)
		{
			string[] separator = new string[] { "\r\n", "\n" };
			string[] lines = tableRawData.Split(separator, StringSplitOptions.RemoveEmptyEntries);

			int i = 0;

			try
			{
				for (i = 0; i < lines.Length; i++)
				{
					string[] split = lines[i].Split('\t');

					if (split[0] != "DATAROW") continue;

					int idx = 1;
					int index = int.Parse(split[idx++]);
					int constant_data_index = int.Parse(split[idx++]);
					int option_data_index = int.Parse(split[idx++]);

					GlobalMapInfo mapInfo = new GlobalMapInfo();
					mapInfo.index = index;

					// The indexer throws KeyNotFoundException when a row names a constant or
					// option index that was not loaded, failing the reload at this row. Several
					// holes may point to the same constant or option row.
					GlobalMapConstantInfo metaInfo = m_metaDic[constant_data_index];
					mapInfo.InitializeConstantData(metaInfo);

					GlobalMapOptionInfo optionInfo = m_optionDic[option_data_index];
					mapInfo.InitializeOptionData(optionInfo);

					m_mapDicMock.Add(index, mapInfo);
				}
			}
			catch (Exception e)
			{
				errorMsg = string.Format("{0} ({1}번째 줄)", e.Message, i + 1);
				return false;
			}

			return true;
		}

		private static bool Initialize_Putting(string tableRawData, ref string errorMsg)
		{
			string[] separator = new string[] { "\r\n", "\n" };
			string[] lines = tableRawData.Split(separator, StringSplitOptions.RemoveEmptyEntries);

			int i = 0;

			try
			{
				for (i = 0; i < lines.Length; i++)
				{
					string[] split = lines[i].Split('\t');

					if (split[0] != "DATAROW") continue;

					int idx = 1;
					int index = int.Parse(split[idx++]);

					StageModeCoursePutting info = new StageModeCoursePutting();
					info.hole_sub_number = int.Parse(split[idx++]);
					info.putting_number = byte.Parse(split[idx++]);
					info.startPosX = float.Parse(split[idx++], CultureInfo.InvariantCulture);
					info.startPosZ = float.Parse(split[idx++], CultureInfo.InvariantCulture);
					// Only the exact lowercase text true yields true; any other value, including
					// True, gives false.
					info.is_consecutively = split[idx++].Equals("true") == true ? true : false;

					GlobalMapInfo mapInfo;
					// Rows for a hole index that Initialize_MapInfo did not create are skipped
					// silently. Within one hole, a repeated putting_number makes Add throw and
					// fails the reload.
					if (m_mapDicMock.TryGetValue(index, out mapInfo))
					{
						if (mapInfo.puttingInfo == null)
							mapInfo.puttingInfo = new Dictionary<int, StageModeCoursePutting>();

						mapInfo.puttingInfo.Add(info.putting_number, info);
					}
				}
			}
			catch (Exception e)
			{
				errorMsg = string.Format("{0} ({1}번째 줄)", e.Message, i + 1);
				return false;
			}

			return true;
		}

		private static bool Initialize_StepBy(string tableRawData, ref string errorMsg)
		{
			string[] separator = new string[] { "\r\n", "\n" };
			string[] lines = tableRawData.Split(separator, StringSplitOptions.RemoveEmptyEntries);

			int i = 0;

			try
			{
				for (i = 0; i < lines.Length; i++)
				{
					string[] split = lines[i].Split('\t');

					if (split[0] != "DATAROW") continue;

					int idx = 1;
					int map_index = int.Parse(split[idx++]);

					StageModeCourseStepBy info = new StageModeCourseStepBy();
					info.step_number = byte.Parse(split[idx++]);
					info.startPosX = float.Parse(split[idx++], CultureInfo.InvariantCulture);
					info.startPosZ = float.Parse(split[idx++], CultureInfo.InvariantCulture);

					GlobalMapInfo mapInfo;
					// Same rule as the putting rows: rows for an unknown map_index are dropped,
					// and a repeated step_number within a hole throws.
					if (m_mapDicMock.TryGetValue(map_index, out mapInfo))
					{
						if (mapInfo.stepByInfo == null)
							mapInfo.stepByInfo = new Dictionary<int, StageModeCourseStepBy>();

						mapInfo.stepByInfo.Add(info.step_number, info);
					}
				}
			}
			catch (Exception e)
			{
				errorMsg = string.Format("{0} ({1}번째 줄)", e.Message, i + 1);
				return false;
			}

			return true;
		}

		public static GlobalMapInfo GetGlobalMapInfo(int index)
		{
			GlobalMapInfo info = null;

			// Returns null for an unknown index. It reads the current live reference, so a lookup
			// during a reload still sees the previous table.
			m_mapDic.TryGetValue(index, out info);

			return info;
		}

		public static GlobalMapConstantInfo GetGlobalMetaInfo(int index)
		{
			GlobalMapConstantInfo info = null;

			m_metaDic.TryGetValue(index, out info);

			return info;
		}

		public static GlobalMapInfo GetGlobalMapInfoByMetaIdnex(int metaIndex)
		{
			GlobalMapInfo rtnVal = null;
			// Copies the values of the current live dictionary, then returns the first hole whose
			// constantIndex matches in enumeration order, or null if none does.
			List<GlobalMapInfo> values = new List<GlobalMapInfo>(m_mapDic.Values);
			for (int i = 0; i < values.Count; ++i)
			{
				if (values[i].constantIndex == metaIndex)
				{
					rtnVal = values[i];
					break;
				}
			}
			return rtnVal;
		}

		/// <summary>
		/// Returns the live instance itself; after the next ApplyTable that instance no longer
		/// holds the current data.
		/// </summary>
		public static Dictionary<int, GlobalMapInfo> GetContainer()
		{
			return m_mapDic;
		}

		public static int[] GetMapPars(List<int> gameMapIndices)
		{
			// The result has one slot per requested index, in the same order, and an unknown index
			// leaves 0 in its slot. Example: indices {101, 999} with only 101 loaded at par 4 give
			// {4, 0}.
			int[] pars = new int[gameMapIndices.Count];

			for (int i = 0; i < gameMapIndices.Count; ++i) {
				GlobalMapInfo info = GetGlobalMapInfo(gameMapIndices [i]);

				if (info != null) {
					pars [i] = info.par;
				}
			}

			return pars;
		}

		public static int[] GetMapDistance(List<int> gameMapIndices)
		{
			int[] dists = new int[gameMapIndices.Count];

			for (int i = 0; i < gameMapIndices.Count; ++i) {
				GlobalMapInfo info = GetGlobalMapInfo (gameMapIndices [i]);

				if (info != null) {
					dists [i] = info.distance;
				}
			}

			return dists;
		}

		public static GlobalMapInfo[] GetMaps(List<int> gameMapIndices)
		{
			// Unknown indices leave null entries at their positions.
			GlobalMapInfo[] infos = new GlobalMapInfo[gameMapIndices.Count];

			for (int i = 0; i < gameMapIndices.Count; ++i) {
				GlobalMapInfo info = GetGlobalMapInfo (gameMapIndices [i]);

				if (info != null) {
					infos [i] = info;
				}
			}

			return infos;
		}

		public static List<int> GetMapIDs(List<int> gameMapIndices)
		{
			// Maps each hole index to its constantIndex; unknown indices become 0.
			int[] ids = new int[gameMapIndices.Count];

			for (int i = 0; i < gameMapIndices.Count; ++i) {
				GlobalMapInfo info = GetGlobalMapInfo (gameMapIndices [i]);

				if (info != null) {
					ids [i] = info.constantIndex;
				}
			}

			return new List<int> (ids);
		}

		public static int GetMapThemeIndex(int themeCode)
		{
			// Stays -1 when no loaded hole has this themeCode; otherwise it becomes the index of
			// the first match in enumeration order.
			int themeIndex = -1;

			List<GlobalMapInfo> values = new List<GlobalMapInfo>(m_mapDic.Values);
			for (int i = 0; i < values.Count; ++i)
			{
				if (values[i].themeCode == themeCode)
				{
					themeIndex = values[i].index;
					break;
				}
			}

			return themeIndex;
		}
	}
}
