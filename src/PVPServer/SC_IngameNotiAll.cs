using System.Collections.Generic;

namespace PVPServer
{
	/// <summary>
	/// An operator's notice: a localization key and its parameters.
	/// </summary>
	public class SC_IngameNotiAll
	{
		public IngameNotifyType m_Type;
		public List<string> m_Params = new List<string>();
		public string m_NotiMessageKey = string.Empty;
	}
}
