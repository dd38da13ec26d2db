namespace JALMETEC_PACKET
{
	/// <summary>
	/// Asks for the player's friendly match streak; it carries no fields of its own.
	/// </summary>
	public class CS_GetFriendlyMatchInfo : CSPacket
	{
	}
}
