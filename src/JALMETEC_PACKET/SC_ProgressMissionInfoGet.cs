using Shared;
using System.Collections.Generic;

namespace JALMETEC_PACKET
{
	/// <summary>
	/// The progress missions the player holds.
	/// </summary>
	public class SC_ProgressMissionInfoGet : SCPacket
	{
		public ErrorInfo error_info = new ErrorInfo();
		public List<MissionProgressUserData> m_ProgressMissionList = new List<MissionProgressUserData>();
	}
}
