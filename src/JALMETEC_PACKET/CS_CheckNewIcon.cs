namespace JALMETEC_PACKET
{
	/// <summary>
	/// Asks for the counts behind the new mail and achievement badges; it carries no fields of its own.
	/// </summary>
	public class CS_CheckNewIcon : CSPacket
	{
	}
}
