using Shared;

namespace JALMETEC_PACKET
{
	/// <summary>
	/// Asks for a season's friendly match win ranking of one kind; the friends' nicknames are separated by commas.
	/// </summary>
	public class CS_GetFriendlyMatchRank : CSPacket
	{
		public int seasonNum;
		public RankType rankType;
		public string friendsNicknames = string.Empty;
	}
}
