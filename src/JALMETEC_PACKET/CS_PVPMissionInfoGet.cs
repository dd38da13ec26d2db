namespace JALMETEC_PACKET
{
	/// <summary>
	/// Asks for the player's PVP daily missions; it carries no fields of its own.
	/// </summary>
	public class CS_PVPMissionInfoGet : CSPacket
	{
	}
}
