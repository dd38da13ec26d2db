using System.Collections.Generic;
using Shared;

namespace JALMETEC_PACKET
{
	/// <summary>
	/// The player's friendly match streak: its games (oldest first), the wins in a row now and their reward, and what
	/// winning back a lost streak costs.
	/// </summary>
	public class SC_GetFriendlyMatchInfo : SCPacket
	{
		public ErrorInfo error_info = new ErrorInfo();
		public int curWinGame;
		public int rewardItemIndex;
		public int rewardItemQty;
		public int recoverTrophyCount;
		public byte isFreeRecover;
		public List<FriendlyMatchRecord> friendlyMatchRecord = new List<FriendlyMatchRecord>();
	}
}
