using System.Collections.Generic;
using Shared;

namespace JALMETEC_PACKET
{
	/// <summary>
	/// The end of a stage game (with the bots' play data, when it is being recorded).
	/// </summary>
	public class CS_EndStageGame : CSPacket
	{
		public int game_idx;
		public List<RoomUserInfo> botData;
	}
}
