/*
 * Loads per-grade draw chances for clothes items from one tab-separated file into a staging
 * dictionary keyed by grade code. ApplyTable publishes it as the live table once every row parses.
 * Static getters look up one grade or return the whole live table.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Shared
{
	public class ClothesItemDrawChanceInfo
	{
		/// <summary>
		/// Parsed with byte.Parse, so a value outside 0 to 255 fails the row and with it the
		/// reload.
		/// </summary>
		public byte clothesGradeCD;
		public int drawChance;

		public ClothesItemDrawChanceInfo()
		{
			clothesGradeCD = 0;
			drawChance = 0;
		}
	}

	public class Global_ClothesItemDrawChanceTable : ThreadSafeSingleton<Global_ClothesItemDrawChanceTable>, IScriptTable
	{
		/// <summary>
		/// Live table keyed by grade code and shared by every instance.
		/// </summary>
		static Dictionary<byte, ClothesItemDrawChanceInfo> m_clothesItemDrawChanceInfoDic                = new Dictionary<byte, ClothesItemDrawChanceInfo>();
		/// <summary>
		/// Staging table filled during OnReload.
		/// </summary>
		static Dictionary<byte, ClothesItemDrawChanceInfo> m_clothesItemDrawChanceInfoDicMock  = new Dictionary<byte, ClothesItemDrawChanceInfo>();

		protected bool initialized = false;
		protected IScriptContext scriptContext = null;
		readonly string[] sourceName = new string[] { "Global_ClothesItemDrawChance.txt" };
		public string LastError { get; set; }

		public string ClassName { get { return GetType().ToString(); } }
		public string[] SourceName { get { return sourceName; } }

		public bool IsInitialized() { return initialized; }

		public IScriptContext GetContext() { return scriptContext; }
		public void SetContext(IScriptContext context) { scriptContext = context; }

		public void ApplyTable()
		{
			lock (m_clothesItemDrawChanceInfoDic)
			{
				m_clothesItemDrawChanceInfoDic = m_clothesItemDrawChanceInfoDicMock;
				// A new staging instance is made so the Clear at the start of the next OnReload
				// cannot empty the live table.
				m_clothesItemDrawChanceInfoDicMock = new Dictionary<byte, ClothesItemDrawChanceInfo>();
			}
		}

		public bool OnReload()
		{
			initialized = false;
			// Also discards rows left by a reload that failed partway.
			m_clothesItemDrawChanceInfoDicMock.Clear();
			
			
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
			string[] lineDelemeter   = { "\r\n", "\n" };
			int Index = 0;
			
			try
			{
				// Blank lines are dropped, so error positions count non-empty lines.
				string[] lineDatas = datasMain[0].Split(lineDelemeter, System.StringSplitOptions.RemoveEmptyEntries);
				
				for (Index = 0; Index < lineDatas.Length; ++Index)
				{
					// start '\t'
					char[] delimeterLine = {'\t'};
					string[] lineData = lineDatas[Index].Split(delimeterLine);

					// Lines not marked DATAROW are skipped.
					if( lineData[0].Equals("DATAROW") == false )
						continue;

					int column = 1;
					ClothesItemDrawChanceInfo clothesItemDrawChanceInfo = new ClothesItemDrawChanceInfo();
					clothesItemDrawChanceInfo.clothesGradeCD								= byte.Parse(lineData[column++]);
					clothesItemDrawChanceInfo.drawChance									= int.Parse(lineData[column++]);
					
					// When a grade code repeats, the first row is kept and later rows are ignored.
					if (m_clothesItemDrawChanceInfoDicMock.ContainsKey(clothesItemDrawChanceInfo.clothesGradeCD))
					{
						continue;
					}
					m_clothesItemDrawChanceInfoDicMock.Add(clothesItemDrawChanceInfo.clothesGradeCD, clothesItemDrawChanceInfo);
				}
			}
			catch (System.Exception exception)
			{
				// The error holds the exception text and the 1-based position of the failing line.
				LastError = string.Format( "{0} ({1}번째 줄)", exception.Message, Index + 1);
				return false;
			}
			
			initialized = true;
			
			ApplyTable();
			
			return true;
		}

		/// <summary>
		/// Returns null for a grade with no row.
		/// </summary>
		public static ClothesItemDrawChanceInfo GetClothesItemDrawChanceInfo(byte index)
		{
			ClothesItemDrawChanceInfo info = null;
			if (m_clothesItemDrawChanceInfoDic.TryGetValue(index, out info))
			{
				return info;
			}
			return null;
		}

		public static Dictionary<byte, ClothesItemDrawChanceInfo> GetAllClothesItemDrawChanceInfos()
		{
			// Returns the live dictionary; after a reload, callers still holding it see the old
			// data.
			return m_clothesItemDrawChanceInfoDic;
		}
	}

}
