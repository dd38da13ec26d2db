/*
 * Loads clothes enchant pattern rows from one tab-separated file into a staging dictionary keyed
 * by unique_key. ApplyTable publishes it as the live table once every row parses. Each row gives
 * per-level stat increments and separately stored accumulated values. Lookups go by the key
 * directly, or by a pattern and level combined into a key. A failed reload leaves the previous
 * live table published and initialized false.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Shared
{
	/// <summary>
	/// One file row. The acc_ fields are read from their own columns rather than summed from the
	/// inc_ fields.
	/// </summary>
	public class Global_ClothesItemEnchantPatternInfo
	{
		public int unique_key;							// 고유 인덱스
		public int pattern_index;					//의상 종류 타입
		public int clothes_lv;					// 의상 강화레벨
		public int inc_power;
		public int inc_mental;
		public int inc_impact;
		public int inc_control;
		public int acc_inc_power;
		public int acc_inc_mental;
		public int acc_inc_impact;
		public int acc_inc_control;

		public Global_ClothesItemEnchantPatternInfo()
		{
			unique_key = 0;
			pattern_index = 0;
			clothes_lv = 0;
			inc_power = 0;
			inc_mental = 0;
			inc_impact = 0;
			inc_control = 0;
			acc_inc_power = 0;
			acc_inc_mental = 0;
			acc_inc_impact = 0;
			acc_inc_control = 0;
		}
	}

	public class Global_ClothesItemEnchantPatternTable : ThreadSafeSingleton<Global_ClothesItemEnchantPatternTable>, IScriptTable
	{
		/// <summary>
		/// Live table shared by every instance and read by the static lookups.
		/// </summary>
		static Dictionary<int, Global_ClothesItemEnchantPatternInfo> m_infoDic	= new Dictionary<int, Global_ClothesItemEnchantPatternInfo>();
		/// <summary>
		/// Staging table that each OnReload replaces with a new dictionary.
		/// </summary>
		static Dictionary<int, Global_ClothesItemEnchantPatternInfo> m_infoDicMock	= new Dictionary<int, Global_ClothesItemEnchantPatternInfo>();

		protected bool initialized = false;
		protected IScriptContext scriptContext = null;
		readonly string[] sourceName = new string[] { "Global_ClothesItemEnchantPattern.txt" };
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
				// Only the reference changes; staging keeps the same dictionary until the next
				// OnReload allocates another.
				m_infoDic = m_infoDicMock;
			}
		}

		public bool OnReload()
		{
			initialized = false;
			m_infoDicMock = new Dictionary<int, Global_ClothesItemEnchantPatternInfo>();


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
			string[] lineDelemeter = { "\r\n", "\n" };
			int Index = 0;

			try
			{
				// Blank lines are removed, so Index counts non-empty lines only.
				string[] lineDatas = datasMain[0].Split(lineDelemeter, System.StringSplitOptions.RemoveEmptyEntries);

				for (Index = 0; Index < lineDatas.Length; ++Index)
				{
					// start '\t'
					char[] delimeterLine = { '\t' };
					string[] lineData = lineDatas[Index].Split(delimeterLine);

					// Only lines whose first field is DATAROW hold data.
					if (lineData[0].Equals("DATAROW") == false)
						continue;

					int column = 1;
					Global_ClothesItemEnchantPatternInfo info = new Global_ClothesItemEnchantPatternInfo();
					// The two-argument GetInfo finds a row only when this key equals pattern_index
					// * 100 + clothes_lv. Parsing does not check that the key follows this form.
					info.unique_key																		= int.Parse(lineData[column++]);
					info.pattern_index																	= int.Parse(lineData[column++]);
					info.clothes_lv																		= int.Parse(lineData[column++]);
					info.inc_power																		= int.Parse(lineData[column++]);
					info.inc_mental																		= int.Parse(lineData[column++]);
					info.inc_impact																		= int.Parse(lineData[column++]);
					info.inc_control																	= int.Parse(lineData[column++]);
					info.acc_inc_power																	= int.Parse(lineData[column++]);
					info.acc_inc_mental																	= int.Parse(lineData[column++]);
					info.acc_inc_impact																	= int.Parse(lineData[column++]);
					// All eleven columns must parse as int, or the row throws and the reload
					// fails.
					info.acc_inc_control																= int.Parse(lineData[column++]);

					// Add throws on a repeated unique_key, so the whole reload fails and the live
					// table is kept.
					m_infoDicMock.Add(info.unique_key, info);
				}
			}
			catch (System.Exception exception)
			{
				// The message carries Index + 1, the position of the failing line among non-empty
				// lines.
				LastError = string.Format("{0} ({1}번째 줄)", exception.Message, Index + 1);
				return false;
			}

			initialized = true;

			ApplyTable();

			return true;
		}

		/// <summary>
		/// Looks up the key directly; null when absent.
		/// </summary>
		public static Global_ClothesItemEnchantPatternInfo GetInfo(int index)
		{
			Global_ClothesItemEnchantPatternInfo info = null;
			if (m_infoDic.TryGetValue(index, out info))
			{
				return info;
			}
			return null;
		}

		public static Global_ClothesItemEnchantPatternInfo GetInfo(int patten_Index, int level)
		{
			// Pattern 12 at level 5 gives 12 × 100 + 5 = 1205.
			int index = patten_Index * 100 + level;
			Global_ClothesItemEnchantPatternInfo info = null;
			if (m_infoDic.TryGetValue(index, out info))
			{
				return info;
			}
			return null;
		}

		public static Dictionary<int, Global_ClothesItemEnchantPatternInfo> GetAllInfos()
		{
			// Returns the live dictionary; a held reference keeps the old table after a later
			// reload.
			return m_infoDic;
		}
	}

}
