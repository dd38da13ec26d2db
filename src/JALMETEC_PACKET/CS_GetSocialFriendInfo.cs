namespace JALMETEC_PACKET
{
	/// <summary>
	/// Asks the game info of the Facebook friends, their player IDs joined by commas.
	/// </summary>
	public class CS_GetSocialFriendInfo : CSPacket
	{
		public string friendsIDs;
	}
}
