using System.Collections.Generic;

namespace Shared
{
	/// <summary>
	/// A player of a match as the score rows show him: slot, himself or not, holes played and his shots.
	/// </summary>
	public class PVPUserInfoUI_Item
	{
		public int slotNum;
		public bool self;
		public bool game_clear;
		public bool is_give_up;
		public int playHoleCount;
		public List<SC_UserShotResultNotify> shotResultNotifyQueue = new List<SC_UserShotResultNotify>();
	}
}
