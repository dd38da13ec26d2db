using Shared;

namespace JALMETEC_PACKET
{
	/// <summary>
	/// Reply to a client report.
	/// </summary>
	public class SC_ClientReport : SCPacket
	{
		public ErrorInfo error_info = new ErrorInfo();
	}
}
