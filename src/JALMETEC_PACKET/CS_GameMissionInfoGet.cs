namespace JALMETEC_PACKET
{
	/// <summary>
	/// Requests the player's daily and weekly missions; it carries no fields of its own.
	/// </summary>
	public class CS_GameMissionInfoGet : CSPacket
	{
	}
}
