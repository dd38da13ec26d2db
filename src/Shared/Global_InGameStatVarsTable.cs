using System;
using System.Collections.Generic;

namespace Shared
{
	/// <summary>
	/// The weights of the stats in the shot's values, by the bonus type they act on.
	/// </summary>
	public class Global_InGameStatVarsTable : ThreadSafeSingleton<Global_InGameStatVarsTable>, IScriptTable
	{
		protected bool initialized = false;
		protected IScriptContext scriptContext;
		private readonly string[] sourceName = new string[] { "Global_InGameStatVars.txt" };
		private static Dictionary<eEnchantBonusType, InGameStatVars> m_varsDic = new Dictionary<eEnchantBonusType, InGameStatVars>();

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
			Dictionary<eEnchantBonusType, InGameStatVars> dic = new Dictionary<eEnchantBonusType, InGameStatVars>();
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
					InGameStatVars vars = new InGameStatVars();
					vars.type = (eEnchantBonusType)Enum.Parse(typeof(eEnchantBonusType), split[1]);
					vars.inc_value = float.Parse(split[2], System.Globalization.CultureInfo.InvariantCulture);
					vars.dec_value = float.Parse(split[3], System.Globalization.CultureInfo.InvariantCulture);
					dic.Add(vars.type, vars);
				}
			}
			catch (Exception e)
			{
				LastError = string.Format("{0} ({1}번째 줄)", e.Message, i + 1);
				return false;
			}
			m_varsDic = dic;
			initialized = true;
			return initialized;
		}

		public static InGameStatVars GetVars(eEnchantBonusType type)
		{
			InGameStatVars vars;
			return m_varsDic.TryGetValue(type, out vars) ? vars : new InGameStatVars { type = type };
		}
	}
}
