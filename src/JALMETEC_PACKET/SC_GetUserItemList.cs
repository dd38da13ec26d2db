using Shared;
using System.Collections.Generic;

namespace JALMETEC_PACKET
{
	/// <summary>
	/// The items the player owns of the kind asked for.
	/// </summary>
	public class SC_GetUserItemList : SCPacket
	{
		public ErrorInfo error_info = new ErrorInfo();
		public List<ItemInstance> items = new List<ItemInstance>();
		/// <summary>The club skins, with their skills, when the kind asked for is the club skin.</summary>
		public List<Global_ClubSkinItemInstance> club_skins = new List<Global_ClubSkinItemInstance>();
	}
}
