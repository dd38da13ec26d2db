/*
 * Loads base club item stats from one tab-separated text into a lookup keyed by item index.
 * OnReload parses DATAROW lines into a new staging dictionary. Once every row has parsed,
 * ApplyTable makes it the live table that the static getters read. A load or parse failure returns
 * false with LastError set and leaves the live table unchanged. Global_BaseClubItemInfo holds one
 * row's club codes, float stats and file names, and its copy constructor gives callers an
 * independent copy of a row.
 */
using System.Collections.Generic;
using System;
using System.Globalization;
///////////////////////////////////////////////////////////////////////////////////////
namespace Shared
{
	public class Global_BaseClubItemInfo
	{
		public int item_index = 0;
		public int club_kind_cd = 0;
		public int club_detail_kind_cd = 0;
		public float driving_distance = 0f;
		public float landing_modify_factor = 0f;
		public float power_gauge_speed = 0f;
		public float nice_shot_zone_area_init = 0f;
		public float rough_bunker_penalty_decrease = 0f;
		public float putting_guide_length = 0f;
		public float auto_putting_length = 0f;
		public string model_file_name = string.Empty;
		public string image_file_name = string.Empty;

		public Global_BaseClubItemInfo() {}

		
		/// <summary>
		/// Copies all twelve fields, so changing the copy leaves the table's row as loaded.
		/// </summary>
		public Global_BaseClubItemInfo(Global_BaseClubItemInfo info)
		{
			item_index = info.item_index;
			club_kind_cd = info.club_kind_cd;
			club_detail_kind_cd = info.club_detail_kind_cd ;
			driving_distance = info.driving_distance;
			landing_modify_factor = info.landing_modify_factor;
			power_gauge_speed = info.power_gauge_speed;
			nice_shot_zone_area_init = info.nice_shot_zone_area_init;
			rough_bunker_penalty_decrease = info.rough_bunker_penalty_decrease;
			putting_guide_length = info.putting_guide_length;
			auto_putting_length = info.auto_putting_length;
			model_file_name = info.model_file_name;
			image_file_name = info.image_file_name;
		}


	}

	public class Global_BaseClubItemTable : ThreadSafeSingleton<Global_BaseClubItemTable>, IScriptTable
	{
		protected bool initialized = false;
		private readonly string[] sourceName = { "Global_BaseClubItem.txt", };
		
		protected IScriptContext scriptContext;
		/// <summary>
		/// Live table read by the static getters; ApplyTable replaces it as a whole.
		/// </summary>
		private static Dictionary<int, Global_BaseClubItemInfo> m_baseClubItemInfoDic = new Dictionary<int, Global_BaseClubItemInfo>();
		
		public string LastError { get; set; }
		public string ClassName { get { return this.GetType().ToString(); } }
		public string[] SourceName { get { return sourceName; } }
		public bool IsInitialized() { return initialized; }
		public IScriptContext GetContext() { return scriptContext; }
		public void SetContext(IScriptContext context) { scriptContext = context; }

		private static Dictionary<int, Global_BaseClubItemInfo> m_baseClubItemInfoDicMock = new Dictionary<int, Global_BaseClubItemInfo>();

		public void ApplyTable()
		{
			lock (m_baseClubItemInfoDic)
			{
				m_baseClubItemInfoDic = m_baseClubItemInfoDicMock;
			}
		}
		
		public bool OnReload()
		{
			// initialized stays false if loading or any row fails.
			initialized = false;

            // A new staging dictionary per reload leaves the live one untouched while parsing and
            // after a failure.
            m_baseClubItemInfoDicMock = new Dictionary<int, Global_BaseClubItemInfo>();

            string[] txts;
			if (false == GetContext().LoadFile(sourceName, out txts))
			{
				LastError = string.Format("{0} - GetContext().LoadFile() Failed", ClassName);
				GetContext().WriteLog(LastError);
				return false;
			}
			
			int i = 0;
			try
			{
                string[] sep = { "\r\n", "\n" };
                // Blank lines are dropped, so the i+1 in an error message counts non-empty lines.
                string[] lines = txts[0].Split(sep, StringSplitOptions.RemoveEmptyEntries);

                for (i = 0; i < lines.Length; ++i)
				{
					string[] token = lines[i].Split('\t');
					if (!token[0].Equals("DATAROW")) continue;
					int j = 1;
					
					Global_BaseClubItemInfo info = new Global_BaseClubItemInfo();

				    // Twelve columns follow DATAROW in the order read here; a row with fewer
				    // fields throws IndexOutOfRangeException, which the catch turns into a failed
				    // reload.
				    info.item_index = int.Parse(token[j++]);
				    info.club_kind_cd = int.Parse(token[j++]);
				    info.club_detail_kind_cd = int.Parse(token[j++]);
				    // InvariantCulture keeps '.' as the decimal separator, so 1.25 parses the same
				    // under every machine culture.
				    info.driving_distance = float.Parse(token[j++], CultureInfo.InvariantCulture);
				    info.landing_modify_factor = float.Parse(token[j++], CultureInfo.InvariantCulture);
				    info.power_gauge_speed = float.Parse(token[j++], CultureInfo.InvariantCulture);
				    info.nice_shot_zone_area_init = float.Parse(token[j++], CultureInfo.InvariantCulture);
				    info.rough_bunker_penalty_decrease = float.Parse(token[j++], CultureInfo.InvariantCulture);
				    info.putting_guide_length = float.Parse(token[j++], CultureInfo.InvariantCulture);
				    info.auto_putting_length = float.Parse(token[j++], CultureInfo.InvariantCulture);
				    // The two file name columns are taken as the raw field text.
				    info.model_file_name = token[j++];
				    info.image_file_name = token[j++];

                    // On a repeated item index the first row wins and later rows are ignored.
                    if (m_baseClubItemInfoDicMock.ContainsKey(info.item_index)) continue;
                    m_baseClubItemInfoDicMock.Add(info.item_index, info);
				}
			}
			catch (Exception ex)
			{
				// The message carries the exception text and the row's position among non-empty
				// lines.
				LastError = string.Format("{0} ({1}번째 줄)", ex.Message, i + 1);
				return false;
			}
			
			initialized = true;

		    ApplyTable();

			// Always true at this point, since initialized was just set.
			return initialized;
		}

		public static Global_BaseClubItemInfo GetGlobalBaseClubItemInfo(int index)
		{
			Global_BaseClubItemInfo value = null;
			// Returns null for an index that is not in the live table.
			if (m_baseClubItemInfoDic.TryGetValue(index, out value))
				return value;
			else
				return null;
		}
		
		public static Dictionary<int, Global_BaseClubItemInfo> GetAllInfos()
		{
			// Returns the live dictionary itself; a caller holding it keeps the old table after a
			// reload.
			return m_baseClubItemInfoDic;
		}

	}
}
