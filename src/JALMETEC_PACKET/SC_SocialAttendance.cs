using Shared;

namespace JALMETEC_PACKET
{
	/// <summary>
	/// The player's attendance: the group (eUserAttendanceType) and the days attended this month.
	/// ERR_SOCIAL_ATTENDANCE_ALREADY_TAKEN when today was already counted.
	/// </summary>
	public class SC_SocialAttendance : SCPacket
	{
		public ErrorInfo error_info = new ErrorInfo();
		public byte userType;
		public byte accruedCnt;

		public SC_SocialAttendance()
		{
		}

		public SC_SocialAttendance(System.Int64 _seq)
		{
			packet_sequence = _seq;
		}
	}
}
