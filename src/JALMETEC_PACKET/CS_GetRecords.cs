namespace JALMETEC_PACKET
{
	/// <summary>
	/// Asks for the player's PVP match records; it carries no fields of its own.
	/// </summary>
	public class CS_GetRecords : CSPacket
	{
	}
}
