using System.Collections.Generic;
using Shared;

namespace JALMETEC_PACKET
{
	/// <summary>
	/// Reply to the friend list request: the player's friends.
	/// </summary>
	public class SC_GetFriendInfoList : SCPacket
	{
		public ErrorInfo error_info = new ErrorInfo();
		public List<FriendInfo> friendInfoList = new List<FriendInfo>();
	}
}
