namespace JALMETEC_PACKET
{
	/// <summary>
	/// Requests the player's progress missions; it carries no fields of its own.
	/// </summary>
	public class CS_ProgressMissionInfoGet : CSPacket
	{
	}
}
