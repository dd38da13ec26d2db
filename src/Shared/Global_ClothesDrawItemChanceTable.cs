/*
 * Loads clothes item draw-chance rows from one tab-separated file and groups them by item_index,
 * so each item maps to a list of grade and chance rows in file order. Parsing fills a newly
 * allocated staging dictionary. ApplyTable then makes it the live table read by the static
 * getters. On a load or parse failure the previous live table stays published and initialized
 * stays false.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Shared
{
	/// <summary>
	/// One file row; all three ints default to 0.
	/// </summary>
	public class Global_ClothesDrawItemChanceInfo
	{
		public int item_index;
		public int clothes_grade_cd;
		public int draw_chance;

		public Global_ClothesDrawItemChanceInfo()
		{
			item_index = 0;
			clothes_grade_cd = 0;
			draw_chance = 0;
		}
	}

	public class Global_ClothesDrawItemChanceTable : ThreadSafeSingleton<Global_ClothesDrawItemChanceTable>, IScriptTable
	{
		/// <summary>
		/// Live table shared by every instance and read by the static getters.
		/// </summary>
		static Dictionary<int, List<Global_ClothesDrawItemChanceInfo>> m_ItemInfoDic                = new Dictionary<int, List<Global_ClothesDrawItemChanceInfo>>();
		/// <summary>
		/// Staging table that OnReload replaces with a new instance on each reload.
		/// </summary>
		static Dictionary<int, List<Global_ClothesDrawItemChanceInfo>> m_ItemInfoDicMock  = new Dictionary<int, List<Global_ClothesDrawItemChanceInfo>>();

		protected bool initialized = false;
		protected IScriptContext scriptContext = null;
		readonly string[] sourceName = new string[] { "Global_ClothesDrawItemChance.txt" };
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
				// Only the reference moves; staging still points at the published dictionary until
				// the next OnReload allocates another.
				m_ItemInfoDic = m_ItemInfoDicMock;
			}
		}

		public bool OnReload()
		{
			initialized = false;
			// A fresh instance is filled, so the live dictionary stays untouched until the swap.
			m_ItemInfoDicMock = new Dictionary<int, List<Global_ClothesDrawItemChanceInfo>>();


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
				// Blank lines are dropped, so Index counts non-empty lines only.
				string[] lineDatas = datasMain[0].Split(lineDelemeter, System.StringSplitOptions.RemoveEmptyEntries);

				for (Index = 0; Index < lineDatas.Length; ++Index)
				{
					// start '\t'
					char[] delimeterLine = { '\t' };
					string[] lineData = lineDatas[Index].Split(delimeterLine);

					// Rows without the DATAROW marker in the first field are ignored.
					if (lineData[0].Equals("DATAROW") == false)
						continue;

					int column = 1;
					Global_ClothesDrawItemChanceInfo itemInfo = new Global_ClothesDrawItemChanceInfo();
					itemInfo.item_index = int.Parse(lineData[column++]);
					itemInfo.clothes_grade_cd = int.Parse(lineData[column++]);
					itemInfo.draw_chance = int.Parse(lineData[column++]);

					// Every row for an item is kept: rows (7, gradeA, 30) and (7, gradeB, 70) give
					// item 7 a two-entry list.
					if (m_ItemInfoDicMock.ContainsKey(itemInfo.item_index) == false)
					{
						m_ItemInfoDicMock.Add(itemInfo.item_index, new List<Global_ClothesDrawItemChanceInfo>());
					}
					m_ItemInfoDicMock[itemInfo.item_index].Add(itemInfo);

				}
			}
			catch (System.Exception exception)
			{
				// Parse errors report Index + 1 and, unlike load failures, are not logged.
				LastError = string.Format("{0} ({1}번째 줄)", exception.Message, Index + 1);
				return false;
			}

			initialized = true;

			ApplyTable();

			return true;
		}

		/// <summary>
		/// Returns the live list itself, or null when the item has no rows.
		/// </summary>
		public static List<Global_ClothesDrawItemChanceInfo> GetItemInfo(int index)
		{
			List<Global_ClothesDrawItemChanceInfo> info = null;
			if (m_ItemInfoDic.TryGetValue(index, out info))
			{
				return info;
			}
			return null;
		}

		public static Dictionary<int, List<Global_ClothesDrawItemChanceInfo>> GetAllItemInfo()
		{
			// Returns the live dictionary; after a reload, holders of this reference still see the
			// old one.
			return m_ItemInfoDic;
		}
	}
}
