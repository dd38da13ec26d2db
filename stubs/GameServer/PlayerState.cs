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
		/// <summary>The hash of the genuine package; the security check passes only on it, never on an empty one.</summary>
		public string apkHashCode;
		public List<Shared.NoticeInfo> notices = new List<Shared.NoticeInfo>();
		public List<Shared.MailInfo> mails = new List<Shared.MailInfo>();
		public short cash;
		public short teepeg;
		public List<Shared.ItemInstance> items = new List<Shared.ItemInstance>();
		public List<Shared.MissionDailyUserData> dailyMissions = new List<Shared.MissionDailyUserData>();
		public List<Shared.MissionDailyUserData> weeklyMissions = new List<Shared.MissionDailyUserData>();
		public List<Shared.MissionProgressUserData> progressMissions = new List<Shared.MissionProgressUserData>();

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
