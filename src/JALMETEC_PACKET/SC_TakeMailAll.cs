using Shared;
using System.Collections.Generic;

namespace JALMETEC_PACKET
{
	/// <summary>
	/// One reward per mail taken, and the missions the claim cleared.
	/// </summary>
	public class SC_TakeMailAll : SCPacket
	{
		public ErrorInfo error_info = new ErrorInfo();
		public List<MailRewardInfo> rewards = new List<MailRewardInfo>();
		public List<int> cleared_missions = new List<int>();
	}
}
