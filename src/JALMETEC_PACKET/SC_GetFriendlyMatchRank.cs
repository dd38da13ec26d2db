using System.Collections.Generic;
using Shared;

namespace JALMETEC_PACKET
{
	/// <summary>
	/// A friendly match win ranking and the player's own place in it.
	/// </summary>
	public class SC_GetFriendlyMatchRank : SCPacket
	{
		public ErrorInfo error_info = new ErrorInfo();
		public Global_FriendlyMatchRankData myRank;
		public List<Global_FriendlyMatchRankData> ranks = new List<Global_FriendlyMatchRankData>();
	}
}
