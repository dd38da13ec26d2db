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
		public int exp;
		public int playCount;
		/// <summary>The hash of the genuine package; the security check passes only on it, never on an empty one.</summary>
		public string apkHashCode;
		/// <summary>Why the account is restricted (0: it isn't) and until when.</summary>
		public byte restrictReasonCD;
		public DateTime restrictedExpireTime;
		public List<Shared.NoticeInfo> notices = new List<Shared.NoticeInfo>();
		public List<JALMETEC_PACKET.CS_Test_Mail_Add> mails = new List<JALMETEC_PACKET.CS_Test_Mail_Add>();
		/// <summary>The stage mode: play tokens, stars, the steps cleared, the licences whose all-clear reward was taken,
		/// the skills a stage gives, the bots it is played against, and the last game's number.</summary>
		public int teepeg;
		public int star;
		public List<int> clearedSteps = new List<int>();
		public List<int> allClearRewards = new List<int>();
		public int stageSkillCount;
		public List<int> stageBots = new List<int>();
		public long gameSeq;
		public List<Shared.MissionProgressUserData> progressMissions = new List<Shared.MissionProgressUserData>();
		/// <summary>The attendance group (eUserAttendanceType), the days attended this month and the last one.</summary>
		public byte attendanceUserType;
		public byte attendanceCount;
		public DateTime lastAttendanceDay;
		/// <summary>Missions completed and not yet rewarded.</summary>
		public int missionCompleteCount;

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
