using Shared;
using System.Collections.Generic;

namespace JALMETEC_PACKET
{
	/// <summary>
	/// The game info of the asked friends who play, in the order of the IDs asked.
	/// </summary>
	public class SC_GetSocialFriendInfo : SCPacket
	{
		public ErrorInfo error_info = new ErrorInfo();
		public List<FriendInfoAccepted> friends = new List<FriendInfoAccepted>();
	}
}
