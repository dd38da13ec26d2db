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
		public int userCode;
		public string userNickname = string.Empty;
		public string profileImageUrl = string.Empty;
		public List<int> score = new List<int>();
		public List<int> count = new List<int>();
		public int exp;
		public int prizeMoney;
		public int rank_grade;
		public List<int> stat = new List<int>();
		public bool is_ready;
		public bool is_playing;
		public bool is_master;
		public bool bot;
		public string countryCode = string.Empty;
		public List<int> character_info = new List<int>();
		public List<int> club_item_indics = new List<int>();
		public List<int> ball_item_indics = new List<int>();
		public int m_TotalPlayingTimeSecs;
		public List<SC_UserShotResultNotify> shotResultNotifyQueue = new List<SC_UserShotResultNotify>();
	}
}
