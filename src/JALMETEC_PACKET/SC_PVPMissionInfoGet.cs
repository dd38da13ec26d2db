using System.Collections.Generic;
using Shared;

namespace JALMETEC_PACKET
{
	/// <summary>
	/// The player's PVP daily missions and when they are next refreshed.
	/// </summary>
	public class SC_PVPMissionInfoGet : SCPacket
	{
		public ErrorInfo error_info = new ErrorInfo();
		public List<MissionDailyUserData> missions = new List<MissionDailyUserData>();
		public System.DateTime refresh_datetime;
	}
}
