using Shared;
using System.Collections.Generic;

namespace JALMETEC_PACKET
{
	/// <summary>
	/// The accepted friends and how many recommendations the player made (to) and got (from).
	/// </summary>
	public class SC_SocialGetInfo : SCPacket
	{
		public ErrorInfo error_info = new ErrorInfo();
		public List<FriendInfoAccepted> m_acceptedFriendList = new List<FriendInfoAccepted>();
		public int to_reward_count;
		public int from_reward_count;
	}
}
