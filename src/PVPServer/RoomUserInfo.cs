namespace PVPServer
{
	/// <summary>
	/// A player of a game room: a person or a bot.
	/// </summary>
	public class RoomUserInfo
	{
		public string nick;
		public bool bot;
		public int sumshotcount;
		public int sumscore;
		public int slot;
		public string nickname;
		public int slotnum;
		public int ucode;
		public int exp;
		/// <summary>
		/// Strings and lists start empty rather than null; nick and nickname have no default.
		/// </summary>
		public string profile = string.Empty;
		public int prizemoney;
		public int prizegrade;
		public System.Collections.Generic.List<int> status = new System.Collections.Generic.List<int>();
		public bool ready;
		public bool onplay;
		public bool self;
		/// <summary>
		/// Each player's shot results of the game.
		/// </summary>
		public System.Collections.Generic.List<Shared.SC_UserShotResultNotify> shots = new System.Collections.Generic.List<Shared.SC_UserShotResultNotify>();
		public string countryCode = string.Empty;
		public System.Collections.Generic.List<int> equips = new System.Collections.Generic.List<int>();
		public System.Collections.Generic.List<int> clubs = new System.Collections.Generic.List<int>();
		public System.Collections.Generic.List<int> balls = new System.Collections.Generic.List<int>();
		public int usableSkillCount;
	}
}
