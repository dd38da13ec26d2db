namespace JALMETEC_PACKET
{
	/// <summary>
	/// Ends the friendship with the named player.
	/// </summary>
	public class CS_SocialDeleteFriend : CSPacket
	{
		public string nickname;
	}
}
