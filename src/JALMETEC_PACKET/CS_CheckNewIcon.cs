namespace JALMETEC_PACKET
{
	/// <summary>
	/// Asks for the lobby's badge counts: mails waiting and missions completed.
	/// </summary>
	public class CS_CheckNewIcon : CSPacket
	{
	}
}
