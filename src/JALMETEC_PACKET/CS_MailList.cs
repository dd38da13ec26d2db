namespace JALMETEC_PACKET
{
	/// <summary>
	/// Requests the player's mails; it carries no fields of its own.
	/// </summary>
	public class CS_MailList : CSPacket
	{
	}
}
