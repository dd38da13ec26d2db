using System;
using System.Collections.Generic;

namespace Shared
{
	/// <summary>
	/// The skills of each club skin, one row per skill (item index, skill index, skill name key);
	/// the rows of one skin are gathered in file order.
	/// </summary>
	public class Global_ClubSkinItemSkillTable : ThreadSafeSingleton<Global_ClubSkinItemSkillTable>, IScriptTable
	{
		protected bool initialized = false;
		protected IScriptContext scriptContext;

		private readonly string[] sourceName = new string[] { "Global_ClubSkinItemSkill.txt" };

		private static Dictionary<int, Global_ClubSkinItemSkillInfo> m_infoDic = new Dictionary<int, Global_ClubSkinItemSkillInfo>();
		private static Dictionary<int, Global_ClubSkinItemSkillInfo> m_infoDicMock = new Dictionary<int, Global_ClubSkinItemSkillInfo>();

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
			m_infoDicMock = new Dictionary<int, Global_ClubSkinItemSkillInfo>();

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

					int item_index = int.Parse(split[1]);
					Global_ClubSkinItemSkillInfo info = null;
					if (!m_infoDicMock.TryGetValue(item_index, out info))
					{
						info = new Global_ClubSkinItemSkillInfo();
						info.item_index = item_index;
						m_infoDicMock.Add(item_index, info);
					}
					info.skill_index.Add(int.Parse(split[2]));
					info.skill_name.Add(split[3]);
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

		/// <summary>
		/// Returns null for a skin with no skills.
		/// </summary>
		public static Global_ClubSkinItemSkillInfo GetInfo(int item_index)
		{
			Global_ClubSkinItemSkillInfo info = null;
			m_infoDic.TryGetValue(item_index, out info);
			return info;
		}
	}
}
