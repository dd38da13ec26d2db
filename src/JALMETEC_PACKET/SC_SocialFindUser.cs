using Shared;
using System.Collections.Generic;

namespace JALMETEC_PACKET
{
	/// <summary>
	/// The player found.
	/// </summary>
	public class SC_SocialFindUser : SCPacket
	{
		public ErrorInfo error_info = new ErrorInfo();
		public string nickname;
		public int gameLevel;
	}
}
