namespace JALMETEC_PACKET
{
	/// <summary>
	/// Looks a player up by nickname.
	/// </summary>
	public class CS_SocialFindUser : CSPacket
	{
		public string nickname;
	}
}
