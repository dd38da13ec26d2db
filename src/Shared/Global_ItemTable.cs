using System.Collections.Generic;

namespace Shared
{
	/// <summary>
	/// Every item's name and kind keyed by item_index, loaded from Global_Item.txt (item_index,
	/// item_name, item_type_cd after the marker).
	/// </summary>
	public class Global_ItemTable : ThreadSafeSingleton<Global_ItemTable>, IScriptTable
	{
		static Dictionary<int, ItemInfo> m_itemInfoDic = new Dictionary<int, ItemInfo>();
		static Dictionary<int, ItemInfo> m_itemInfoDicMock = new Dictionary<int, ItemInfo>();

		protected bool initialized = false;
		protected IScriptContext scriptContext = null;
		readonly string[] sourceName = new string[] { "Global_Item.txt" };
		public string LastError { get; set; }

		public string ClassName { get { return GetType().ToString(); } }
		public string[] SourceName { get { return sourceName; } }

		public bool IsInitialized() { return initialized; }

		public IScriptContext GetContext() { return scriptContext; }
		public void SetContext(IScriptContext context) { scriptContext = context; }

		public void ApplyTable()
		{
			lock (m_itemInfoDic)
			{
				m_itemInfoDic = m_itemInfoDicMock;
			}
		}

		public bool OnReload()
		{
			initialized = false;
			m_itemInfoDicMock = new Dictionary<int, ItemInfo>();

			string[] datasMain;
			if (GetContext().LoadFile(sourceName, out datasMain) == false)
			{
				LastError = string.Format("{0} - GetContext().LoadFile() Failed", ClassName);
				GetContext().WriteLog(LastError);
				return false;
			}

			int Index = 0;
			try
			{
				string[] delimeter = { "\r\n", "\n" };
				string[] lineDatas = datasMain[0].Split(delimeter, System.StringSplitOptions.RemoveEmptyEntries);
				for (Index = 0; Index < lineDatas.Length; ++Index)
				{
					string[] lineData = lineDatas[Index].Split('\t');
					if (lineData[0].Equals("DATAROW") == false)
						continue;

					int column = 1;
					ItemInfo info = new ItemInfo();
					info.item_index = int.Parse(lineData[column++]);
					info.item_name = lineData[column++];
					info.item_type_cd = int.Parse(lineData[column++]);
					if (m_itemInfoDicMock.ContainsKey(info.item_index))
						continue;
					m_itemInfoDicMock.Add(info.item_index, info);
				}
			}
			catch (System.Exception ex)
			{
				LastError = string.Format("{0} ({1}번째 줄)", ex.Message, Index + 1);
				return false;
			}

			initialized = true;
			ApplyTable();
			return true;
		}

		public static ItemInfo GetItemInfo(int item_index)
		{
			ItemInfo info;
			return m_itemInfoDic.TryGetValue(item_index, out info) ? info : null;
		}
	}
}
