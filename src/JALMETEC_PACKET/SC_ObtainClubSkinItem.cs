using Shared;
using System.Collections.Generic;

namespace JALMETEC_PACKET
{
	/// <summary>
	/// The obtained skin.
	/// </summary>
	public class SC_ObtainClubSkinItem : SCPacket
	{
		/// <summary>
		/// error_info and cleared_missions start non-null; club_skin_item has no default.
		/// </summary>
		public ErrorInfo error_info = new ErrorInfo();
		public Global_ClubSkinItemInstance club_skin_item;
		public List<int> cleared_missions = new List<int>();
	}
}
