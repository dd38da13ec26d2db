// Plain stand-in for the game's servers: the one player's state, seeded from Data/Player.json.
using System;
using System.Collections.Generic;
using System.IO;

namespace GameServer
{
	public class PlayerState
	{
		public string playerID;
		public int userCode;
		public string gameNick;
		public int level;
		public bool isGuest;
		public bool compress;
		public int gold;
		public int cash;
		public int teepeg;
		public int exp;
		public int playCount;
		/// <summary>The hash of the genuine package; the security check passes only on it, never on an empty one.</summary>
		public string apkHashCode;
		public List<Shared.NoticeInfo> notices = new List<Shared.NoticeInfo>();
		public List<JALMETEC_PACKET.CS_Test_Mail_Add> mails = new List<JALMETEC_PACKET.CS_Test_Mail_Add>();

		// The session, set at login.
		public long accessToken;
		public int sharedNode;
		public string asy = string.Empty;

		public static PlayerState Load(string file = null)
		{
			file = file ?? Path.Combine(AppContext.BaseDirectory, "Data", "Player.json");
			return LitJson.JsonMapper.ToObject<PlayerState>(File.ReadAllText(file));
		}
	}
}
