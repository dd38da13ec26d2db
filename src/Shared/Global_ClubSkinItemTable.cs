using System;
using System.Collections.Generic;

namespace Shared
{
	/// <summary>
	/// Club skins keyed by item index, in file order; replaced as a whole on reload.
	/// </summary>
	public class Global_ClubSkinItemTable : ThreadSafeSingleton<Global_ClubSkinItemTable>, IScriptTable
	{
		protected bool initialized = false;
		protected IScriptContext scriptContext;

		private readonly string[] sourceName = new string[] { "Global_ClubSkinItem.txt" };

		private static Dictionary<int, Global_ClubSkinItemInfo> m_infoDic = new Dictionary<int, Global_ClubSkinItemInfo>();
		private static Dictionary<int, Global_ClubSkinItemInfo> m_infoDicMock = new Dictionary<int, Global_ClubSkinItemInfo>();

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
				m_infoDic = m_infoDicMock;
			}
		}

		public bool OnReload()
		{
			initialized = false;
			m_infoDicMock = new Dictionary<int, Global_ClubSkinItemInfo>();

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
				string[] lines = filelist[0].Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
				for (i = 0; i < lines.Length; i++)
				{
					string[] split = lines[i].Split('\t');
					if (split[0] != "DATAROW") continue;

					int idx = 1;
					Global_ClubSkinItemInfo info = new Global_ClubSkinItemInfo();
					info.item_index = int.Parse(split[idx++]);
					info.item_name = split[idx++];
					info.condition_for_obtain = split[idx++];
					info.need_star_count = int.Parse(split[idx++]);
					info.equip_gear_score = int.Parse(split[idx++]);
					info.obtain_path = int.Parse(split[idx++]);

					m_infoDicMock.Add(info.item_index, info);
				}
			}
			catch (Exception e)
			{
				LastError = string.Format("{0} ({1}번째 줄)", e.Message, i + 1);
				return false;
			}

			initialized = true;
			ApplyTable();
			return initialized;
		}

		public static Dictionary<int, Global_ClubSkinItemInfo> GetAllInfos()
		{
			return m_infoDic;
		}

		/// <summary>
		/// Returns null for an index with no skin.
		/// </summary>
		public static Global_ClubSkinItemInfo GetInfo(int item_index)
		{
			Global_ClubSkinItemInfo info = null;
			m_infoDic.TryGetValue(item_index, out info);
			return info;
		}
	}
}
