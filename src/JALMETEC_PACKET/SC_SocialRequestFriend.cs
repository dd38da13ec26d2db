using Shared;
using System.Collections.Generic;

namespace JALMETEC_PACKET
{
	/// <summary>
	/// The result of a friend request or deletion.
	/// </summary>
	public class SC_SocialRequestFriend : SCPacket
	{
		public ErrorInfo error_info = new ErrorInfo();
	}
}
