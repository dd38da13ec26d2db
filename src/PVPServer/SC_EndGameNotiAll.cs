using System.Collections.Generic;
using Shared;

namespace PVPServer
{
	/// <summary>
	/// The game ended: every player's result and the missions this player cleared.
	/// </summary>
	public class SC_EndGameNotiAll
	{
		public List<UserGameResult> m_ListGameResults = new List<UserGameResult>();
		public List<int> m_ClearedMissionIDs = new List<int>();
		public List<int> clearedPVPMission = new List<int>();
		public List<int> clearedDailyMission = new List<int>();
		public List<int> clearedWeeklyMission = new List<int>();
	}
}
