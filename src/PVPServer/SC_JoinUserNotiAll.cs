using System.Collections.Generic;

namespace PVPServer
{
	/// <summary>
	/// Tells the room of a player who joined.
	/// </summary>
	public class SC_JoinUserNotiAll
	{
		public int m_SlotNum;
		public int m_UserCode;
		public int m_Exp;
		public string m_Nickname = string.Empty;
		public string m_Profile = string.Empty;
		public int m_PrizeMoney;
		public int m_RankGrade;
		public List<int> m_Stats = new List<int>();
		public bool m_IsMaster;
		public List<int> m_Equips = new List<int>();
	}
}
