using Shared;
using System.Collections.Generic;

namespace JALMETEC_PACKET
{
	/// <summary>
	/// The character's equipment after the change.
	/// </summary>
	public class SC_PutOnClubSkinItem : SCPacket
	{
		public ErrorInfo error_info = new ErrorInfo();
		public CharacterInstance char_equip_instance;
	}
}
