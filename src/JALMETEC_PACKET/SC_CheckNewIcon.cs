using Shared;

namespace JALMETEC_PACKET
{
	/// <summary>
	/// The lobby's badge counts: mails waiting and missions completed and not yet rewarded.
	/// </summary>
	public class SC_CheckNewIcon : SCPacket
	{
		public ErrorInfo error_info = new ErrorInfo();
		public int mailCount;
		public int missionCompleteCount;

		public SC_CheckNewIcon()
		{
		}

		public SC_CheckNewIcon(System.Int64 _seq)
		{
			packet_sequence = _seq;
		}
	}
}
