using System.Collections.Generic;
using System;
///////////////////////////////////////////////////////////////////////////////////////
namespace Shared
{
	/// <summary>
	/// The clothes items, keyed by item_index.
	/// </summary>
	public class Global_ClothesItemTable : ThreadSafeSingleton<Global_ClothesItemTable>, IScriptTable
	{
		protected bool initialized = false;
		private readonly string[] sourceName = { "Global_ClothesItem.txt", };

		protected IScriptContext scriptContext;
		private static Dictionary<int, Global_ClothesItemInfo> m_infoDic = new Dictionary<int, Global_ClothesItemInfo>();
		private static Dictionary<int, Global_ClothesItemInfo> m_infoDicMock = new Dictionary<int, Global_ClothesItemInfo>();

		public string LastError { get; set; }
		public string ClassName { get { return this.GetType().ToString(); } }
		public string[] SourceName { get { return sourceName; } }
		public bool IsInitialized() { return initialized; }
		public IScriptContext GetContext() { return scriptContext; }
		public void SetContext(IScriptContext context) { scriptContext = context; }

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
			m_infoDicMock = new Dictionary<int, Global_ClothesItemInfo>();

			string[] lines;
			if (false == GetContext().LoadFile(sourceName, out lines))
			{
				LastError = string.Format("{0} - GetContext().LoadFile() Failed", ClassName);
				GetContext().WriteLog(LastError);
				return false;
			}

			int i = 0;
			try
			{
				string[] sep = { "\r\n", "\n" };
				string[] txts = lines[0].Split(sep, StringSplitOptions.RemoveEmptyEntries);

				for (i = 0; i < txts.Length; ++i)
				{
					string[] token = txts[i].Split('\t');
					if (!token[0].Equals("DATAROW")) continue;
					int j = 1;

					Global_ClothesItemInfo info = new Global_ClothesItemInfo();
					info.item_index = int.Parse(token[j++]);
					info.item_name = token[j++];
					info.attribute = int.Parse(token[j++]);
					info.grade_cd = int.Parse(token[j++]);
					info.power = int.Parse(token[j++]);
					info.mental = int.Parse(token[j++]);
					info.impact = int.Parse(token[j++]);
					info.control = int.Parse(token[j++]);
					if (m_infoDicMock.ContainsKey(info.item_index)) continue;
					m_infoDicMock.Add(info.item_index, info);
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

		public static Dictionary<int, Global_ClothesItemInfo> GetAllItemInfo()
		{
			return m_infoDic;
		}

		/// <summary>
		/// Returns null for an unknown index.
		/// </summary>
		public static Global_ClothesItemInfo GetItemInfo(int index)
		{
			Global_ClothesItemInfo value = null;
			m_infoDic.TryGetValue(index, out value);
			return value;
		}
	}
}
