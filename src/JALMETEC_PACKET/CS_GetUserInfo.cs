namespace JALMETEC_PACKET
{
	/// <summary>
	/// Asks for the signed-in player's data, which the login keeps before the lobby loads.
	/// </summary>
	public class CS_GetUserInfo : CSPacket
	{
	}
}
