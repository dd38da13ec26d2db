namespace Shared
{
	/// <summary>
	/// A player of a room (or a bot of a training game): his shots and score summed.
	/// </summary>
	public class RoomUserInfo
	{
		public int slot;
		public string nickname;
		public int sumshotcount;
		public int sumscore;
		public int slotnum;
		public int ucode;
		public int exp;
		public string nick = string.Empty;
		public string profile = string.Empty;
		public int prizemoney;
		public int prizegrade;
		public System.Collections.Generic.List<int> status = new System.Collections.Generic.List<int>();
		public bool ready;
		public bool onplay;
		public bool bot;
		public bool self;
		public System.Collections.Generic.List<SC_UserShotResultNotify> shots = new System.Collections.Generic.List<SC_UserShotResultNotify>();
		public string countryCode = string.Empty;
		public System.Collections.Generic.List<int> equips = new System.Collections.Generic.List<int>();
		public System.Collections.Generic.List<int> clubs = new System.Collections.Generic.List<int>();
		public System.Collections.Generic.List<int> balls = new System.Collections.Generic.List<int>();
		public int usableSkillCount;
	}
}
