/*
 * Loads enchant cost rows from one tab-separated text and groups them by item index, one list per
 * item holding every row in file order. OnReload parses DATAROW lines into a fresh staging
 * dictionary. ApplyTable swaps it in as the live table once all rows parsed. A load or parse
 * failure returns false and leaves the live table as it was. GetInfo and GetAllInfos read the live
 * table.
 */
using System.Collections.Generic;
using System;
///////////////////////////////////////////////////////////////////////////////////////
namespace Shared
{
	public class Global_BaseClubEnchantCostInfo
	{
		public int item_index = 0;
		public int option_cd = 0;
		public int option_lv = 0;
		public int need_enchant_stone = 0;

		public Global_BaseClubEnchantCostInfo() {}

		
		/// <summary>
		/// Copies the four fields into a new instance, so changing the copy leaves the table's row
		/// as loaded.
		/// </summary>
		public Global_BaseClubEnchantCostInfo(Global_BaseClubEnchantCostInfo info)
		{
			item_index = info.item_index;
			option_cd = info.option_cd;
			option_lv = info.option_lv;
			need_enchant_stone = info.need_enchant_stone;
		}
	}

	public class Global_BaseClubEnchantCostTable : ThreadSafeSingleton<Global_BaseClubEnchantCostTable>, IScriptTable
	{
		protected bool initialized = false;
		private readonly string[] sourceName = { "Global_BaseClubEnchantCost.txt", };
		
		protected IScriptContext scriptContext;
		/// <summary>
		/// Live table read by the static getters; each list holds every cost row for one item
		/// index.
		/// </summary>
		private static Dictionary<int, List<Global_BaseClubEnchantCostInfo>> m_infoDic = new Dictionary<int, List<Global_BaseClubEnchantCostInfo>>();
		
		public string LastError { get; set; }
		public string ClassName { get { return this.GetType().ToString(); } }
		public string[] SourceName { get { return sourceName; } }
		public bool IsInitialized() { return initialized; }
		public IScriptContext GetContext() { return scriptContext; }
		public void SetContext(IScriptContext context) { scriptContext = context; }

		private static Dictionary<int, List<Global_BaseClubEnchantCostInfo>> m_infoDicMock = new Dictionary<int, List<Global_BaseClubEnchantCostInfo>>();

		public void ApplyTable()
		{
			lock (m_infoDic)
			{
				m_infoDic = m_infoDicMock;
			}
		}

		public bool OnReload()
		{
			// initialized stays false if the load or any row fails, even though the previous live
			// table remains readable.
			initialized = false;

            m_infoDicMock = new Dictionary<int, List<Global_BaseClubEnchantCostInfo>>();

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
					
					Global_BaseClubEnchantCostInfo info = new Global_BaseClubEnchantCostInfo();

				    info.item_index = int.Parse(token[j++]);
				    info.option_cd = int.Parse(token[j++]);
				    info.option_lv = int.Parse(token[j++]);
				    // All four columns are integers; a non-numeric or out-of-range value throws
				    // and fails the reload, reporting the line position.
				    info.need_enchant_stone = int.Parse(token[j++]);
				    
					// Rows are never dropped for a repeated item index; each one appends, so an
					// item with option levels 1, 2 and 3 in three rows gets a three-entry list.
					if (!m_infoDicMock.ContainsKey(info.item_index))
					{
                        m_infoDicMock.Add(info.item_index, new List<Global_BaseClubEnchantCostInfo>());
					}

                    m_infoDicMock[info.item_index].Add(info);
				}
			}
			catch (Exception ex)
			{
				LastError = string.Format("{0} ({1}번째 줄)", ex.Message, i + 1);
				return false;
			}
			
			initialized = true;

		    ApplyTable();

			return initialized;
		}

		public static List<Global_BaseClubEnchantCostInfo> GetInfo(int index)
		{
			List<Global_BaseClubEnchantCostInfo> value = null;
			// Returns null, not an empty list, for an unknown item, so callers need to check
			// before iterating.
			if (m_infoDic.TryGetValue(index, out value))
				return value;
			else
				return null;
		}
		
		public static Dictionary<int, List<Global_BaseClubEnchantCostInfo>> GetAllInfos()
		{
			return m_infoDic;
		}

	}
}
