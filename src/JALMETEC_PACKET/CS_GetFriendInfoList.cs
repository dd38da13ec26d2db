namespace JALMETEC_PACKET
{
	/// <summary>
	/// Asks for the player's friends; it carries no fields of its own.
	/// </summary>
	public class CS_GetFriendInfoList : CSPacket
	{
	}
}
