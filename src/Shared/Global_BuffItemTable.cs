/*
 * Loads buff item rows from one tab-separated text file into a staging dictionary keyed by index,
 * then swaps that dictionary in as the live table that the static getters read. OnReload reads the
 * file through the script context, so SetContext must be called before it. The live table is
 * replaced only when every row parses. A failed reload leaves the previous data readable and
 * initialized false.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

namespace Shared
{
	public class Global_BuffItemTable : ThreadSafeSingleton<Global_BuffItemTable>, IScriptTable
	{
		/// <summary>
		/// Live table read by the static getters; being static, it is shared by every instance of
		/// the class.
		/// </summary>
		static Dictionary<int, BuffItemInfo> m_buffItemInfoDic                = new Dictionary<int, BuffItemInfo>();
		/// <summary>
		/// Staging table that OnReload fills and ApplyTable publishes.
		/// </summary>
		static Dictionary<int, BuffItemInfo> m_buffItemInfoDicMock  = new Dictionary<int, BuffItemInfo>();

		protected bool initialized = false;
		protected IScriptContext scriptContext = null;
		readonly string[] sourceName = new string[] { "Global_BuffItem.txt" };
		public string LastError { get; set; }

		public string ClassName { get { return GetType().ToString(); } }
		public string[] SourceName { get { return sourceName; } }

		public bool IsInitialized() { return initialized; }

		public IScriptContext GetContext() { return scriptContext; }
		public void SetContext(IScriptContext context) { scriptContext = context; }

		public void ApplyTable()
		{
			lock (m_buffItemInfoDic)
			{
				// Publishes by reference, then gives staging a fresh instance so the next
				// reload's Clear leaves the live table untouched.
				m_buffItemInfoDic = m_buffItemInfoDicMock;
				m_buffItemInfoDicMock = new Dictionary<int, BuffItemInfo>();
			}
		}

		public bool OnReload()
		{
			initialized = false;
			m_buffItemInfoDicMock.Clear();
			
			
			string[] datasMain;
			
			if( GetContext().LoadFile(sourceName, out datasMain) == false)
			{
				LastError = string.Format("{0} - GetContext().LoadFile() Failed", ClassName);
				
				GetContext().WriteLog(LastError);
				return false;
			}

			//---------------------------------
			//
			// Processing Main file.
			//
			int Index = 0;
			
			try
			{
				string[] delimeter = { "\r\n", "\n" };
				// The split drops blank lines, so Index counts only non-empty lines, and the line
				// number in an error message is Index + 1 among those.
				string[] lineDatas = datasMain[0].Split(delimeter, System.StringSplitOptions.RemoveEmptyEntries);
				
				for (Index = 0; Index < lineDatas.Length; ++Index)
				{
					// start '\t'
					char[] delimeterLine = {'\t'};
					string[] lineData = lineDatas[Index].Split(delimeterLine);

					// Only lines whose first tab field is exactly DATAROW carry data; header or
					// note lines are skipped.
					if( lineData[0].Equals("DATAROW") == false )
						continue;

					int column = 1;
					BuffItemInfo buffItemInfo = new BuffItemInfo();
					// Columns are read strictly in order from column 1, so a missing field throws
					// and fails the whole reload.
					buffItemInfo.index				= int.Parse(lineData[column++]);
					buffItemInfo.name				= lineData[column++];
					buffItemInfo.name_key			= lineData[column++];
					buffItemInfo.optionCD			= byte.Parse(lineData[column++]);
					// Invariant culture makes a value such as 1.5 parse the same way on any
					// machine locale.
					buffItemInfo.optionValue		= float.Parse(lineData[column++], CultureInfo.InvariantCulture);
					buffItemInfo.imgName			= lineData[column++];
					buffItemInfo.desc_key			= lineData[column++];
					// A 0 maps to false and any other byte value maps to true.
					buffItemInfo.isExposed			= byte.Parse(lineData[column++]) == 0 ? false : true;

					// When an index repeats, the first row is kept and later rows are ignored.
					if (m_buffItemInfoDicMock.ContainsKey(buffItemInfo.index))
					{
						continue;
					}
					m_buffItemInfoDicMock.Add(buffItemInfo.index, buffItemInfo);
				}
			}
			catch (System.Exception exception)
			{
				LastError = string.Format( "{0} ({1}번째 줄)", exception.Message, Index + 1);
				return false;
			}
			
			initialized = true;
			
			ApplyTable();
			
			return initialized;
		}

		/// <summary>
		/// Returns null when no row has this index.
		/// </summary>
		public static BuffItemInfo GetBuffItemInfo(int index)
		{
			BuffItemInfo info = null;
			if (m_buffItemInfoDic.TryGetValue(index, out info))
			{
				return info;
			}
			return null;
		}

		public static Dictionary<int, BuffItemInfo> GetWholeBuffItemInfo()
		{
			// Returns the live dictionary itself; a caller holding it keeps the old table after a
			// later reload swaps in a new one.
			return m_buffItemInfoDic;
		}
	}
}
