/*
 * Loads clothes draw item rows from one tab-separated file and merges all rows that share an
 * item_index into one record. Each record holds three parallel lists of grade, default level and
 * get rate. A new staging dictionary is built on each reload and made live by ApplyTable only
 * after every row parses. The static getters then read it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Shared
{
	/// <summary>
	/// Position i in each of the three lists comes from the same file row.
	/// </summary>
	public class Global_ClothesDrawItemInfo
	{
		public int item_index;
		public List<int> list_grade;
		public List<int> list_default_level;
		public List<int> list_get_rate;

		public Global_ClothesDrawItemInfo()
		{
			item_index = 0;
			list_grade = new List<int>();
			list_default_level = new List<int>();
			list_get_rate = new List<int>();
		}
	}

	public class Global_ClothesDrawItemTable : ThreadSafeSingleton<Global_ClothesDrawItemTable>, IScriptTable
	{
		/// <summary>
		/// Live table shared by every instance and read by the static getters.
		/// </summary>
		static Dictionary<int, Global_ClothesDrawItemInfo> m_ItemInfoDic                = new Dictionary<int, Global_ClothesDrawItemInfo>();
		/// <summary>
		/// Staging table rebuilt from scratch on each OnReload.
		/// </summary>
		static Dictionary<int, Global_ClothesDrawItemInfo> m_ItemInfoDicMock  = new Dictionary<int, Global_ClothesDrawItemInfo>();

		protected bool initialized = false;
		protected IScriptContext scriptContext = null;
		readonly string[] sourceName = new string[] { "Global_ClothesDrawItem.txt" };
		public string LastError { get; set; }

		public string ClassName { get { return GetType().ToString(); } }
		public string[] SourceName { get { return sourceName; } }

		public bool IsInitialized() { return initialized; }

		public IScriptContext GetContext() { return scriptContext; }
		public void SetContext(IScriptContext context) { scriptContext = context; }

		public void ApplyTable()
		{
			lock (m_ItemInfoDic)
			{
				// Reference swap only; no data is copied.
				m_ItemInfoDic = m_ItemInfoDicMock;
			}
		}

		public bool OnReload()
		{
			initialized = false;
			m_ItemInfoDicMock = new Dictionary<int, Global_ClothesDrawItemInfo>();


			string[] datasMain;

			if (GetContext().LoadFile(sourceName, out datasMain) == false)
			{
				LastError = string.Format("{0} - GetContext().LoadFile() Failed", ClassName);

				GetContext().WriteLog(LastError);
				return false;
			}

			//---------------------------------
			//
			// Processing Main file.
			//
			string[] lineDelemeter   = { "\r\n", "\n" };
			int Index = 0;

			try
			{
				// Blank lines are removed before Index counts lines.
				string[] lineDatas = datasMain[0].Split(lineDelemeter, System.StringSplitOptions.RemoveEmptyEntries);

				for (Index = 0; Index < lineDatas.Length; ++Index)
				{
					// start '\t'
					char[] delimeterLine = { '\t' };
					string[] lineData = lineDatas[Index].Split(delimeterLine);

					// Only DATAROW lines are parsed.
					if (lineData[0].Equals("DATAROW") == false)
						continue;

					int column = 1;
					Global_ClothesDrawItemInfo itemInfo = new Global_ClothesDrawItemInfo();
					itemInfo.item_index = int.Parse(lineData[column++]);
					// All four columns are parsed before any list changes, so a bad row throws
					// without leaving the lists unequal in length.
					int grade = int.Parse(lineData[column++]);
					int default_level = int.Parse(lineData[column++]);
					int get_rate = int.Parse(lineData[column++]);

					// The first row for an item supplies the stored object. Later rows add to that
					// object's lists, and the new object built for them is dropped.
					if (m_ItemInfoDicMock.ContainsKey(itemInfo.item_index) == false)
					{
						m_ItemInfoDicMock.Add(itemInfo.item_index, itemInfo);
					}

					// Adding to the three lists together keeps them aligned: rows (5, 1, 1, 60)
					// and (5, 2, 1, 40) give item 5 grades [1, 2], levels [1, 1] and rates [60,
					// 40].
					m_ItemInfoDicMock[itemInfo.item_index].list_grade.Add(grade);
					m_ItemInfoDicMock[itemInfo.item_index].list_default_level.Add(default_level);
					m_ItemInfoDicMock[itemInfo.item_index].list_get_rate.Add(get_rate);

				}
			}
			catch (System.Exception exception)
			{
				// Parse failures set LastError with Index + 1 but are not written to the log.
				LastError = string.Format("{0} ({1}번째 줄)", exception.Message, Index + 1);
				return false;
			}

			initialized = true;

			ApplyTable();

			return true;
		}

		/// <summary>
		/// Returns null when no row has this item_index.
		/// </summary>
		public static Global_ClothesDrawItemInfo GetItemInfo(int index)
		{
			Global_ClothesDrawItemInfo info = null;
			if (m_ItemInfoDic.TryGetValue(index, out info))
			{
				return info;
			}
			return null;
		}

		public static Dictionary<int, Global_ClothesDrawItemInfo> GetAllItemInfo()
		{
			// Returns the live dictionary; a held reference keeps pointing at the old table after
			// a reload.
			return m_ItemInfoDic;
		}
	}
}
