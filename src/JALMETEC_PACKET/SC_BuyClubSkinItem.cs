using Shared;
using System.Collections.Generic;

namespace JALMETEC_PACKET
{
	/// <summary>
	/// The bought skin and the money left.
	/// </summary>
	public class SC_BuyClubSkinItem : SCPacket
	{
		public ErrorInfo error_info = new ErrorInfo();
		public Global_ClubSkinItemInstance instance;
		public short cash;
		public int game_money;
		public List<int> cleared_missions = new List<int>();
	}
}
