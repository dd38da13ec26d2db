namespace JALMETEC_PACKET
{
	/// <summary>
	/// Names the player who recommended the game, from this device.
	/// </summary>
	public class CS_SocialRecommendUser : CSPacket
	{
		public string nickname;
		public string deviceID;
	}
}
