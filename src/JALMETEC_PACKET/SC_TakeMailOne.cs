using Shared;
using System.Collections.Generic;

namespace JALMETEC_PACKET
{
	/// <summary>
	/// The item the taken mail held, and the missions the claim cleared.
	/// </summary>
	public class SC_TakeMailOne : SCPacket
	{
		public ErrorInfo error_info = new ErrorInfo();
		public MailItemInfo mailItem = new MailItemInfo();
		public List<int> cleared_missions = new List<int>();
	}
}
