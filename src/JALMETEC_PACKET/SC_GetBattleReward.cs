using System.Collections.Generic;
using Shared;

namespace JALMETEC_PACKET
{
	/// <summary>
	/// The rewards given for a PVP match and the player's gold after them.
	/// </summary>
	public class SC_GetBattleReward : SCPacket
	{
		public ErrorInfo error_info = new ErrorInfo();
		public List<Global_BattleReward> rewards = new List<Global_BattleReward>();
		public int gold;
	}
}
