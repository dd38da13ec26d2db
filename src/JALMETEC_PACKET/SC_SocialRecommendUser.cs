using Shared;
using System.Collections.Generic;

namespace JALMETEC_PACKET
{
	/// <summary>
	/// The recommendation counters after a recommendation.
	/// </summary>
	public class SC_SocialRecommendUser : SCPacket
	{
		public ErrorInfo error_info = new ErrorInfo();
		public int to_reward_count;
		public int from_reward_count;
	}
}
