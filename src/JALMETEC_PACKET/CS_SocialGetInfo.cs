namespace JALMETEC_PACKET
{
	/// <summary>
	/// Asks the friends list and the recommendation counters.
	/// </summary>
	public class CS_SocialGetInfo : CSPacket
	{
	}
}
