using System;
using System.Collections.Generic;

namespace Shared
{
	/// <summary>
	/// The active skills, one row per skill and level.
	/// </summary>
	public class Global_SkillTable : ThreadSafeSingleton<Global_SkillTable>, IScriptTable
	{
		protected bool initialized = false;
		protected IScriptContext scriptContext;
		private readonly string[] sourceName = new string[] { "Global_Skill.txt" };
		private static Dictionary<int, List<Global_SkillInfo>> m_skillDic = new Dictionary<int, List<Global_SkillInfo>>();

		public string LastError { get; set; }
		public string ClassName { get { return GetType().ToString(); } }
		public string[] SourceName { get { return sourceName; } }
		public bool IsInitialized() { return initialized; }
		public IScriptContext GetContext() { return scriptContext; }
		public void SetContext(IScriptContext context) { scriptContext = context; }
		public void ApplyTable() { }

		public bool OnReload()
		{
			initialized = false;
			Dictionary<int, List<Global_SkillInfo>> dic = new Dictionary<int, List<Global_SkillInfo>>();
			string[] filelist = null;
			if (!GetContext().LoadFile(sourceName, out filelist))
			{
				LastError = string.Format("{0} - GetContext().LoadFile() Failed", ClassName);
				GetContext().WriteLog(LastError);
				return false;
			}
			int i = 1;
			try
			{
				string[] lines = filelist[0].Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
				for (i = 1; i < lines.Length; i++)
				{
					string[] split = lines[i].Split('\t');
					if (split[0] != "DATAROW") continue;
					int idx = 1;
					Global_SkillInfo info = new Global_SkillInfo();
					info.skill_index = int.Parse(split[idx++]);
					info.skill_lv = int.Parse(split[idx++]);
					info.condition = int.Parse(split[idx++]);
					info.option_cd = int.Parse(split[idx++]);
					info.option_value = float.Parse(split[idx++], System.Globalization.CultureInfo.InvariantCulture);
					info.skill_icon = split[idx++];
					info.skill_name = split[idx++];
					if (!dic.ContainsKey(info.skill_index))
						dic.Add(info.skill_index, new List<Global_SkillInfo>());
					dic[info.skill_index].Add(info);
				}
			}
			catch (Exception e)
			{
				LastError = string.Format("{0} ({1}번째 줄)", e.Message, i + 1);
				return false;
			}
			m_skillDic = dic;
			initialized = true;
			return initialized;
		}

		/// <summary>The skill's rows by level (level 1 first), or null for an unknown skill.</summary>
		public static List<Global_SkillInfo> GetInfo(int skill_index)
		{
			List<Global_SkillInfo> list;
			return m_skillDic.TryGetValue(skill_index, out list) ? list : null;
		}
	}
}
