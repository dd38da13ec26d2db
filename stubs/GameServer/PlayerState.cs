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
		int m_teepeg;
		/// <summary>The tee pegs, with those the game counts as refilled so far (Time_Handler): one each TEEPEG_CHARGE_SECONDS
		/// spent short of TEEPEG_MAX.</summary>
		public int teepeg { get { RefillTeepegs(); return m_teepeg; } set { m_teepeg = value; } }
		/// <summary>When the tee peg being refilled started to charge; MinValue while they are full.</summary>
		public DateTime teepegChargeStart = DateTime.MinValue;
		public Shared.GolfTournament golfTournament = new Shared.GolfTournament();
		public int exp;
		public int playCount;
		/// <summary>The hash of the genuine package; the security check passes only on it, never on an empty one.</summary>
		public string apkHashCode;
		/// <summary>Why the account is restricted (0: it isn't) and until when.</summary>
		public byte restrictReasonCD;
		public DateTime restrictedExpireTime;
		public List<Shared.NoticeInfo> notices = new List<Shared.NoticeInfo>();
		public List<Shared.MailInfo> mails = new List<Shared.MailInfo>();
		/// <summary>The stage mode: play tokens, stars, the steps cleared with their cleared missions, the licences whose all-clear reward was taken,
		/// the skills a stage gives, the bots it is played against, and the last game's number.</summary>
		public int star;
		public List<Shared.Global_StageStep> clearedSteps = new List<Shared.Global_StageStep>();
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
		/// <summary>The gems, the items owned (by sequence), and the daily and weekly missions.</summary>
		public List<Shared.ItemInstance> items = new List<Shared.ItemInstance>();
		public List<Shared.MissionDailyUserData> dailyMissions = new List<Shared.MissionDailyUserData>();
		public List<Shared.MissionDailyUserData> weeklyMissions = new List<Shared.MissionDailyUserData>();
		/// <summary>The club skins owned and what the character wears; new items take nextItemSeq.</summary>
		public List<Shared.Global_ClubSkinItemInstance> clubSkins = new List<Shared.Global_ClubSkinItemInstance>();
		public Shared.CharacterInstance character = new Shared.CharacterInstance();
		public Shared.CharacterCustomize customize = new Shared.CharacterCustomize();
		public long nextItemSeq = 1;
		/// <summary>The other players, the nicknames of the player's friends among them, whom the player named as recommender (empty: nobody), how many named the player, and the devices that recommended.</summary>
		public List<SocialUser> users = new List<SocialUser>();
		public List<string> friends = new List<string>();
		public string recommendedNick = string.Empty;
		public int recommendedByCount;
		public List<string> recommendDevices = new List<string>();

		// The session, set at login.
		public long accessToken;
		public int sharedNode;
		public string asy = string.Empty;

		void RefillTeepegs()
		{
			DateTime now = DateTime.Now;
			if (m_teepeg < Time_Handler.TEEPEG_MAX && teepegChargeStart == DateTime.MinValue)
				teepegChargeStart = now;
			while (m_teepeg < Time_Handler.TEEPEG_MAX && (now - teepegChargeStart).TotalSeconds >= Time_Handler.TEEPEG_CHARGE_SECONDS)
			{
				m_teepeg++;
				teepegChargeStart = teepegChargeStart.AddSeconds(Time_Handler.TEEPEG_CHARGE_SECONDS);
			}
			if (m_teepeg >= Time_Handler.TEEPEG_MAX)
				teepegChargeStart = DateTime.MinValue;
		}

		public static PlayerState Load()
		{
			return LitJson.JsonMapper.ToObject<PlayerState>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "Player.json")));
		}
	}
}
