namespace JALMETEC_PACKET
{
	/// <summary>
	/// Asks for today's attendance: the server counts the day once and answers the player's attendance group and count.
	/// </summary>
	public class CS_SocialAttendance : CSPacket
	{
	}
}
