using Shared;
using System.Collections.Generic;

namespace JALMETEC_PACKET
{
	/// <summary>
	/// The player's mails, with the server's clock for their expiry times.
	/// </summary>
	public class SC_MailList : SCPacket
	{
		public ErrorInfo error_info = new ErrorInfo();
		public System.DateTime server_time;
		public List<MailInfo> mails = new List<MailInfo>();
	}
}
