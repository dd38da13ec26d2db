using Shared;

namespace JALMETEC_PACKET
{
	/// <summary>
	/// The mails waiting and the missions completed but not yet rewarded.
	/// </summary>
	public class SC_CheckNewIcon : SCPacket
	{
		public ErrorInfo error_info = new ErrorInfo();
		public int mailCount = 0;
		public int missionCompleteCount = 0;
	}
}
