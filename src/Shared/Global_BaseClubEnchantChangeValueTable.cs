/*
 * Loads enchant change values from one tab-separated text and groups the rows by item index,
 * keeping every row for an index in file order. OnReload stages the groups in a fresh dictionary.
 * ApplyTable swaps that dictionary in as the live table only after all rows parsed. GetInfo
 * returns the whole group for an item. GetEnchantInfo filters that group down to the rows whose
 * enchant option matches the given enum value.
 */
using System.Collections.Generic;
using System;
using System.Globalization;
///////////////////////////////////////////////////////////////////////////////////////
namespace Shared
{
	public class Global_BaseClubEnchantChangeValueInfo
	{
		public int item_index = 0;
		public int enchant_option_cd = 0;
		public int change_option_cd = 0;
		public float change_value = 0f;

		public Global_BaseClubEnchantChangeValueInfo() {}

		/// <summary>
		/// Copies the four fields into a new instance, so a caller can change the copy without
		/// touching the table's row.
		/// </summary>
		public Global_BaseClubEnchantChangeValueInfo(Global_BaseClubEnchantChangeValueInfo info)
		{
			item_index = info.item_index;
			enchant_option_cd = info.enchant_option_cd;
			change_option_cd = info.change_option_cd;
			change_value = info.change_value;
		}
	}

	public class Global_BaseClubEnchantChangeValueTable : ThreadSafeSingleton<Global_BaseClubEnchantChangeValueTable>, IScriptTable
	{
		protected bool initialized = false;
		private readonly string[] sourceName = { "Global_BaseClubEnchantChangeValue.txt", };
		
		protected IScriptContext scriptContext;
		/// <summary>
		/// Live table read by the static getters; each list holds every row for one item index.
		/// </summary>
		private static Dictionary<int, List<Global_BaseClubEnchantChangeValueInfo>> m_infoDic = new Dictionary<int, List<Global_BaseClubEnchantChangeValueInfo>>();
		
		public string LastError { get; set; }
		public string ClassName { get { return this.GetType().ToString(); } }
		public string[] SourceName { get { return sourceName; } }
		public bool IsInitialized() { return initialized; }
		public IScriptContext GetContext() { return scriptContext; }
		public void SetContext(IScriptContext context) { scriptContext = context; }

		private static Dictionary<int, List<Global_BaseClubEnchantChangeValueInfo>> m_infoDicMock = new Dictionary<int, List<Global_BaseClubEnchantChangeValueInfo>>();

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

            // A new staging dictionary per reload leaves the live one untouched while parsing and
            // after a failure.
            m_infoDicMock = new Dictionary<int, List<Global_BaseClubEnchantChangeValueInfo>>();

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
                string[] lines = txts[0].Split(sep, StringSplitOptions.RemoveEmptyEntries);

                for (i = 0; i < lines.Length; ++i)
				{
					string[] token = lines[i].Split('\t');
					if (!token[0].Equals("DATAROW")) continue;
					int j = 1;
					
					Global_BaseClubEnchantChangeValueInfo info = new Global_BaseClubEnchantChangeValueInfo();

				    info.item_index = int.Parse(token[j++]);
				    info.enchant_option_cd = int.Parse(token[j++]);
				    info.change_option_cd = int.Parse(token[j++]);
				    // InvariantCulture keeps '.' as the decimal separator whatever the machine's
				    // culture.
				    info.change_value = float.Parse(token[j++], CultureInfo.InvariantCulture);
					
					// Repeated item indexes are kept: each row appends to its item's list, so an
					// item with three rows gets a list of three.
					if (!m_infoDicMock.ContainsKey(info.item_index))
					{
                        m_infoDicMock.Add(info.item_index, new List<Global_BaseClubEnchantChangeValueInfo>());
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

		public static List<Global_BaseClubEnchantChangeValueInfo> GetInfo(int index)
		{
			List<Global_BaseClubEnchantChangeValueInfo> value = null;
			// Returns null, not an empty list, for an item index that has no rows.
			if (m_infoDic.TryGetValue(index, out value))
				return value;
			else
				return null;
		}

		// 강화 옵션에 따른 리스트 출력
		public static List<Global_BaseClubEnchantChangeValueInfo> GetEnchantInfo(int baseClubIndex, eEnchantBonusType enchantOpt)
		{
			// Always a new list, which is empty when the item is unknown or no row matches, and
			// never null.
			List<Global_BaseClubEnchantChangeValueInfo> enchantOptInfoList = new List<Global_BaseClubEnchantChangeValueInfo>();

			List<Global_BaseClubEnchantChangeValueInfo> baseClubInfo = GetInfo(baseClubIndex);
			
			if (baseClubInfo != null)
			{
				// 강화 수치 추출할 구간
				for (int i = 0; i < baseClubInfo.Count; i++)
				{
					Global_BaseClubEnchantChangeValueInfo changeValueInfo = baseClubInfo[i];

					// Compares against the enum's integer value; rows with codes 1, 2, 1 and an
					// enchantOpt of value 1 give the first and third rows, in file order.
					if (changeValueInfo.enchant_option_cd == (int)enchantOpt)
					{
						enchantOptInfoList.Add(changeValueInfo);
					}
				}
			}
			
			return enchantOptInfoList;
		}		

		public static Dictionary<int, List<Global_BaseClubEnchantChangeValueInfo>> GetAllInfos()
		{
			// Returns the live dictionary itself; a caller holding it keeps the old table after a
			// reload.
			return m_infoDic;
		}
	}
}
