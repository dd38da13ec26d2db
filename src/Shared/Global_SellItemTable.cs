/*
 * Loads the gold each item sells for from one tab-separated file into a staging dictionary. After
 * a full parse, ApplyTable swaps it live for GetSellItemInfo lookups.
 */
using System;
using System.Collections.Generic;

namespace Shared
{
	public class SellItemInfo
	{
		public int itemIndex;
		public int sellGold;
		
		public SellItemInfo()
		{
			itemIndex = 0;
			sellGold = 0;
		}
	}

	public class Global_SellItemTable : ThreadSafeSingleton<Global_SellItemTable>, IScriptTable
	{
		protected bool initialized = false;
		protected IScriptContext scriptContext;

		private readonly string[] sourceName = new string[]
		{
			"Global_SellItem.txt"
		};

		private static Dictionary<int, SellItemInfo> m_sellItemInfoDic = new Dictionary<int, SellItemInfo>();
		private static Dictionary<int, SellItemInfo> m_sellItemInfoDicMock = new Dictionary<int, SellItemInfo>();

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

		public void ApplyTable()
		{
			lock (m_sellItemInfoDic)
			{
				m_sellItemInfoDic = m_sellItemInfoDicMock;
				// Staging gets a fresh dictionary inside the lock, so the next OnReload can fill
				// it without touching the live one.
				m_sellItemInfoDicMock = new Dictionary<int, SellItemInfo>();
			}
		}

		public bool OnReload()
		{
			initialized = false;

			// After a successful ApplyTable, staging is already a new empty dictionary; after a
			// failed reload, this Clear drops the partial rows it still holds.
			m_sellItemInfoDicMock.Clear();

			string[] filelist = null;
			if (!GetContext().LoadFile(sourceName, out filelist))
			{
				LastError = string.Format("{0} - GetContext().LoadFile() Failed", ClassName);
				GetContext().WriteLog(LastError);
				return false;
			}

			int i = 0;

			try
			{
				string[] separator = new string[] { "\r\n", "\n" };
				string[] lines = filelist[0].Split(separator, StringSplitOptions.RemoveEmptyEntries);

				for (i = 0; i < lines.Length; i++)
				{
					string[] split = lines[i].Split('\t');

					if (split[0] != "DATAROW") continue;

					int idx = 1;
					SellItemInfo info = new SellItemInfo();

					info.itemIndex = int.Parse(split[idx++]);
					info.sellGold = int.Parse(split[idx++]);

					// A repeated itemIndex keeps the first row's sellGold, and later rows are
					// skipped without error.
					if (m_sellItemInfoDicMock.ContainsKey(info.itemIndex) == true)
					{
						continue;
					}

					m_sellItemInfoDicMock.Add(info.itemIndex, info);
				}
			}
			catch (Exception e)
			{
				LastError = string.Format("{0} ({1}번째 줄)", e.Message, i + 1);
				return false;
			}

			this.initialized = true;
			this.ApplyTable();

			return initialized;
		}

		public static SellItemInfo GetSellItemInfo(int index)
		{
			SellItemInfo itemInfo = null;

			// Null when the item has no sell entry.
			if (m_sellItemInfoDic.TryGetValue(index, out itemInfo))
			{
				return itemInfo;
			}

			return null;
		}
	}
}
