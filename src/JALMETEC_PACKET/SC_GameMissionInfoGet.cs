using Shared;
using System.Collections.Generic;

namespace JALMETEC_PACKET
{
	/// <summary>
	/// The player's daily and weekly missions, with the server's clock and the next reset times.
	/// </summary>
	public class SC_GameMissionInfoGet : SCPacket
	{
		public ErrorInfo error_info = new ErrorInfo();
		public System.DateTime serverTime;
		public System.DateTime dailyRefresh;
		public System.DateTime weeklyRefresh;
		public List<MissionDailyUserData> daily = new List<MissionDailyUserData>();
		public List<MissionDailyUserData> weekly = new List<MissionDailyUserData>();
	}
}
