using System;
using System.Collections.Generic;
using System.Linq;

namespace Shared
{
	/// <summary>
	/// The weights of the stats in the shot's values, by the bonus type they act on.
	/// </summary>
	public class Global_InGameStatVarsTable : DataRowTable<Global_InGameStatVarsTable, InGameStatVars>
	{
		private static Dictionary<eEnchantBonusType, InGameStatVars> m_varsDic = new Dictionary<eEnchantBonusType, InGameStatVars>();

		protected override string FileName { get { return "Global_InGameStatVars.txt"; } }
		protected override InGameStatVars ReadRow(string[] split)
		{
			InGameStatVars vars = new InGameStatVars();
			// The type column holds an enum name or number. Enum.Parse throws on anything else,
			// failing the load.
			vars.type = (eEnchantBonusType)Enum.Parse(typeof(eEnchantBonusType), split[1]);
			vars.inc_value = float.Parse(split[2], System.Globalization.CultureInfo.InvariantCulture);
			vars.dec_value = float.Parse(split[3], System.Globalization.CultureInfo.InvariantCulture);
			return vars;
		}

		protected override object RowKey(InGameStatVars row) { return row.type; }

		public override void ApplyTable()
		{
			// ToDictionary throws if two rows share a type.
			m_varsDic = rows.ToDictionary(vars => vars.type);
		}

		public static InGameStatVars GetVars(eEnchantBonusType type)
		{
			InGameStatVars vars;
			// A missing type gets a fresh InGameStatVars with only type set. Its other fields keep
			// their initial values.
			return m_varsDic.TryGetValue(type, out vars) ? vars : new InGameStatVars { type = type };
		}
	}
}
